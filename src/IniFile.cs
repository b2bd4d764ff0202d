using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace genericsso
{
    // Reads and writes the keys of the application sections in data.ini
    public class IniFile
    {
        private readonly string path;
        private readonly FileIniDataParser parser = new FileIniDataParser();

        public IniFile(string path)
        {
            this.path = path;
        }

        // Returns "" when the file, the section or the key is absent
        public string Read(string key, string section)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            return parser.ReadFile(path)[section][key] ?? "";
        }

        // Creates the file and the section when they are absent
        public void Write(string key, string value, string section)
        {
            IniData data = File.Exists(path) ? parser.ReadFile(path) : new IniData();
            data[section][key] = value;
            parser.WriteFile(path, data, new UTF8Encoding(false));
        }
    }
}
