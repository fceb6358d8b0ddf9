/*
 * Splits a message string into a command type, taken from its first character, and parameters
 * separated by character 31.
 */
using System;

namespace CustomerScreen {
    public static class DataParser {
        public static ComType GetComType(string _data) {
            if (_data.Length > 0) {
                return (ComType)Convert.ToInt32(_data[0]);
            }
            else {
                return ComType.Unknown;
            }
        }

        public static string[] GetParams(string _data) {
            if (_data.Length > 1) {
                return _data.Substring(1, _data.Length - 1).Split(Convert.ToChar(31));
            }
            else {
                return (new string[0]);
            }
        }

        /// <summary>
        /// Reparses the whole message on every call; an index past the end yields an empty string.
        /// </summary>
        public static string GetParam(string _data, int paramIndex) {
            string[] sData = DataParser.GetParams(_data);
            if (sData.Length > paramIndex) {
                return sData[paramIndex];
            }
            else {
                return "";
            }
        }
    }
}
