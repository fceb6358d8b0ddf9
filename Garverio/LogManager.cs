using System;
using System.IO;

namespace Garverio.IO {
    /// <summary>
    /// Appends log lines to a file, or writes nothing when the file is not active.
    /// </summary>
    public class LogManager {
        private readonly bool _fileActive;
        private readonly bool _timeStamp;
        private readonly string _filePath;
        private readonly object _lock = new object();

        /// <summary>
        /// Logs to filePath when fileActive, each line prefixed with the date and time when timeStamp.
        /// </summary>
        public LogManager(bool fileActive, bool timeStamp, string filePath) {
            _fileActive = fileActive;
            _timeStamp = timeStamp;
            _filePath = filePath;
        }

        /// <summary>
        /// Appends one line to the log file, creating its folder; safe to call from any thread.
        /// </summary>
        public void Add(string text) {
            if (!_fileActive) {
                return;
            }
            string sLine = _timeStamp ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text : text;
            lock (_lock) {
                string sDir = Path.GetDirectoryName(Path.GetFullPath(_filePath));
                Directory.CreateDirectory(sDir);
                File.AppendAllText(_filePath, sLine + Environment.NewLine);
            }
        }
    }
}
