using System;

namespace CustomerScreen {
    /// <summary>
    /// Entry point of the customer display.
    /// </summary>
    public static class Program {
        /// <summary>
        /// Starts the program.
        /// </summary>
        [STAThread]
        public static void Main() {
            AppCore.AddLog("CustomerScreen " + AppCore.GetProgramVersion() + " started");
        }
    }
}
