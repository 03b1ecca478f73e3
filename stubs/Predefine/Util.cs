// Stand-in for the host platform's Predefine.Utilities: an ini file read and written for real,
// and JToken.ToDecimal.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Predefine.Utilities
{
    public static class Util
    {
        public static string ReadValue(string section, string key, string file, string defaultValue)
        {
            if (!File.Exists(file))
            {
                return defaultValue;
            }
            string current = null;
            foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2);
                }
                else if (current == section && KeyOf(line) == key)
                {
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return defaultValue;
        }

        public static void WriteString(string section, string key, string value, string file, string encoding)
        {
            Encoding enc = Encoding.GetEncoding(encoding);
            List<string> lines = File.Exists(file) ? File.ReadAllLines(file, enc).ToList() : new List<string>();
            int at = lines.FindIndex(l => l.Trim() == "[" + section + "]");
            if (at < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int end = at + 1;
                while (end < lines.Count && !lines[end].Trim().StartsWith("[") && KeyOf(lines[end].Trim()) != key)
                {
                    end++;
                }
                if (end < lines.Count && KeyOf(lines[end].Trim()) == key)
                {
                    lines[end] = key + "=" + value;
                }
                else
                {
                    lines.Insert(end, key + "=" + value);
                }
            }
            File.WriteAllLines(file, lines, enc);
        }

        /// <summary>
        /// A missing token (null) gives 0.
        /// </summary>
        public static decimal ToDecimal(this JToken token)
        {
            return token == null || token.Type == JTokenType.Null ? 0 : token.Value<decimal>();
        }

        private static string KeyOf(string line)
        {
            int eq = line.IndexOf('=');
            return eq > 0 ? line.Substring(0, eq).Trim() : null;
        }
    }
}
