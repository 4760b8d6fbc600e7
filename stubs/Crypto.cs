// Stand-in for the maker's hashing library (Quatevia.Outils.Crypto), which cannot be had here.
// hashIPP is a one-way SHA-256 of the identifier's UTF-8 bytes, written as 64 upper-case hex digits.
using System.Security.Cryptography;
using System.Text;

namespace Quatevia.Outils.Crypto
{
    public static class CryptPMSI
    {
        public static string hashIPP(string ipp)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(ipp)))
                    hex.Append(b.ToString("X2"));
                return hex.ToString();
            }
        }
    }
}
