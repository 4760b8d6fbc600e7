// Stand-in for the obfuscator's string runtime (the hidden-string calls of the shipped code).
// It decodes nothing: every id gives the placeholder "s" + id, distinct per id, a valid XML name
// with no format items, and never a text of the program.
namespace cjhpbQFy2hwk8rt40L
{
    public class OM10487T7f9Pf4nvpg
    {
        public static string JxnuuWO9y9(int id)
        {
            return "s" + id;
        }
    }
}

/// <summary>Same id space as the call above: forwards to it.</summary>
public static class StringPool
{
    public static string GetString(int id)
    {
        return cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(id);
    }
}
