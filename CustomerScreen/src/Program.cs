using System;
using System.Windows.Forms;

using Garverio.IO;

namespace CustomerScreen {
    /// <summary>
    /// Entry point of the customer display.
    /// </summary>
    public static class Program {
        /// <summary>
        /// Opens the log file when LogFileActive is 1, then runs the main window.
        /// </summary>
        [STAThread]
        public static void Main() {
            if (AppCore.SettingsFile.GetValue("LogFileActive", Constants.DEF_LOG_ACTIVE) == 1) {
                AppCore.LogManager = new LogManager(true, true, AppCore.GetLogFilePath());
            }
            AppCore.AddLog("CustomerScreen " + AppCore.GetProgramVersion() + " started");
            Application.Run(new MainForm());
        }
    }
}
