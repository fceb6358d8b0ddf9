/*
 * Holds app-wide state in static fields that are built on first use of the class: the settings
 * file beside the executable, a log manager, a UDP server whose port comes from those settings,
 * and a resource manager for images. The field initializers run top to bottom, so the settings
 * exist before the server reads its port, and the log manager exists before the resource manager
 * can log a failure. The path helpers derive every file location from the executable's folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Garverio.Utils;
using Garverio.IO;
using Garverio.Sockets;

using Garverio.CustomerScreen.Properties;


namespace CustomerScreen {
    public static class AppCore {
        /// <summary>
        /// Declaration order matters: InitComServer reads this file, and the catch blocks of later
        /// initializers use LogManager, so reordering these fields would leave one of them null
        /// when it is used.
        /// </summary>
        public static IniFile SettingsFile = InitSettingsFile();
        public static LogManager LogManager = InitLogManager();
        public static UDPServer ComServer = InitComServer();
        public static ComponentResourceManager ResourceManager = InitResourceManager();
        public static Screen CurrentScreen;

        public static void AddLog(string sText) {
            LogManager.Add(sText);
        }

        /// <summary>
        /// Returns null after logging when the lookup or the cast to Image throws, so callers must
        /// handle a null image.
        /// </summary>
        public static Image GetResourceImage(string imageName) {
            try {
                return (Image)(AppCore.ResourceManager.GetObject(imageName));
            }
            catch (Exception exc) {
                LogManager.Add("AppCore.GetResourceImage: " + exc.Message);
                return null;
            }
        }

        private static ComponentResourceManager InitResourceManager() {
            try {
                return new ComponentResourceManager(typeof(Resources));
            }
            catch (Exception exc) {
                LogManager.Add("AppCore.createResourceManager: " + exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Falls back to DEF_LOCAL_PORT (21927) when the settings have no LocalPort.
        /// </summary>
        private static int GetServerPort() {
            return AppCore.SettingsFile.GetValue(
                "LocalPort",
                Constants.DEF_LOCAL_PORT);
        }

        private static UDPServer InitComServer() {
            return new UDPServer(GetServerPort(), false);
        }

        /// <summary>
        /// When settings.txt is missing beside the executable, seeds a new IniFile with defaults
        /// for the port, screen index, log flag and LimitMouseArea (1); an existing file is opened
        /// as it is.
        /// </summary>
        private static IniFile InitSettingsFile() {
            bool bFileExist = File.Exists(GetSettingsFilePath());
            if (!bFileExist) {
                IniFile sFile = new IniFile(GetSettingsFilePath());
                sFile.SetValue("LocalPort", Constants.DEF_LOCAL_PORT);
                sFile.SetValue("ScreenIndex", Constants.DEF_SCREEN_INDEX);
                sFile.SetValue("LogFileActive", Constants.DEF_LOG_ACTIVE);
                sFile.SetValue("LimitMouseArea", 1);
                return sFile;
            }
            else {
                return new IniFile(GetSettingsFilePath());
            }
        }

        private static LogManager InitLogManager() {
            return new Garverio.IO.LogManager(false, false, "");
        }

        /// <summary>
        /// Fourteen digits running from year down to second, so names sort in time order; two calls
        /// within the same second give the same name.
        /// </summary>
        private static string GetLogFileName() {
            return DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
        }

        private static string GetLogDirName() {
            return "Log";
        }

        /// <summary>
        /// Any failure is rethrown as a plain Exception whose message starts with "Error. ".
        /// </summary>
        public static string GetExeDir() {
            try {
                string sDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                if (Environment.OSVersion.Platform != PlatformID.WinCE) {
                    // CodeBase is a URI, so its directory starts with "file:\" on Windows and
                    // "file:" on Unix; dropping those 6 or 5 characters leaves a plain path such
                    // as C:\App or /opt/App.
                    sDir = sDir.Substring(Environment.OSVersion.Platform == PlatformID.Unix ? 5 : 6);
                }
                return sDir;
            }
            catch (Exception ex) { throw new Exception("Error. " + ex.Message); }
        }

        public static string GetExeDirPath() {
            return AppCore.GetExeDir() + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Builds a fresh timestamped name on each call, so calls made a second apart return
        /// different paths.
        /// </summary>
        public static string GetLogFilePath() {
            return AppCore.GetExeDirPath()
                + AppCore.GetLogDirName()
                + Path.DirectorySeparatorChar
                + AppCore.GetLogFileName();
        }

        private static string GetSettingsFileName() {
            return "settings.txt";
        }

        public static string GetSettingsFilePath() {
            return (AppCore.GetExeDirPath() + AppCore.GetSettingsFileName());
        }

        public static string GetProgramVersion() {
            try {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception exc) {
                LogManager.Add("AppCore.GetProgramVersion: " + exc.Message);
                return "";
            }
        }
    }
}
