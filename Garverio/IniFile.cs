using System;
using System.Collections.Generic;
using System.IO;

namespace Garverio.Utils {
    /// <summary>
    /// Settings file of Key=Value lines, read when created and rewritten whole on every change.
    /// </summary>
    public class IniFile {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>
        /// Opens the settings file at path; a missing file starts with no values.
        /// </summary>
        public IniFile(string path) {
            _path = path;
            if (File.Exists(path)) {
                foreach (string sLine in File.ReadAllLines(path)) {
                    int iPos = sLine.IndexOf('=');
                    if (iPos > 0) {
                        _values[sLine.Substring(0, iPos).Trim()] = sLine.Substring(iPos + 1).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number stored under key, or defaultValue when it is absent or not a number.
        /// </summary>
        public int GetValue(string key, int defaultValue) {
            string sValue;
            int iValue;
            if (_values.TryGetValue(key, out sValue) && int.TryParse(sValue, out iValue)) {
                return iValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Stores value under key and writes the whole file.
        /// </summary>
        public void SetValue(string key, int value) {
            _values[key] = value.ToString();
            List<string> sLines = new List<string>();
            foreach (KeyValuePair<string, string> pair in _values) {
                sLines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(_path, sLines.ToArray());
        }
    }
}
