using System.IO;

namespace Oblafen.Files.Windows
{
    /// <summary>
    /// Reads values of an INI file ("[Section]" lines, "Key=Value" lines, ';' or '#' comments).
    /// The file is read on each call, so it need not exist when the instance is made.
    /// </summary>
    public class IniFile
    {
        private readonly FileInfo file;

        public IniFile(FileInfo file)
        {
            this.file = file;
        }

        /// <summary>
        /// Section and key compare case-insensitively and the value is trimmed; an empty string
        /// when the file, section or key is missing.
        /// </summary>
        public string Read(string section, string key)
        {
            file.Refresh();
            if (!file.Exists)
            {
                return string.Empty;
            }

            string? currentSection = null;
            foreach (var rawLine in File.ReadLines(file.FullName))
            {
                var line = rawLine.Trim();
                if (line.StartsWith('[') && line.EndsWith(']'))
                {
                    currentSection = line[1..^1].Trim();
                }
                else if (string.Equals(currentSection, section, StringComparison.OrdinalIgnoreCase) && !line.StartsWith(';') && !line.StartsWith('#'))
                {
                    var separator = line.IndexOf('=');
                    if (separator > 0 && string.Equals(line[..separator].Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line[(separator + 1)..].Trim();
                    }
                }
            }

            return string.Empty;
        }
    }
}
