// Stand-in for the maker's INI library (Quatevia.Pmsi.Commun.Ini), which cannot be had here.
// Only the members the programs call; the INI reading and writing is handed on to the served
// package ini-parser-netstandard.
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace Quatevia.Pmsi.Commun.Ini
{
    /// <summary>One INI file: read a key, or add or replace one key and keep the rest.</summary>
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        /// <summary>The key's value, "" when the file, the section or the key is absent.</summary>
        public string Lit(string section, string key)
        {
            if (!File.Exists(path))
                return "";
            KeyDataCollection keys = new FileIniDataParser().ReadFile(path, Encoding.UTF8)[section];
            return keys == null ? "" : keys[key] ?? "";
        }

        public void Ecrit(string section, string key, string value)
        {
            FileIniDataParser parser = new FileIniDataParser();
            IniData data = File.Exists(path) ? parser.ReadFile(path, Encoding.UTF8) : new IniData();
            data.Sections.AddSection(section);
            data[section][key] = value;
            parser.WriteFile(path, data, Encoding.UTF8);
        }
    }

    public static class GestionIni
    {
        /// <summary>Application-wide settings files.</summary>
        public static class Appli
        {
            public static string Lit(string file, string section, string key)
            {
                return new IniFile(file).Lit(section, key);
            }
        }
    }
}
