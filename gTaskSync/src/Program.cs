/*
 * Starts the program: loads log4net settings from the application configuration, sets up visual
 * styles, and runs frmMain until it closes.
 */
using System;
using System.Windows.Forms;

namespace gTaskSync
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Logging is configured before any window opens, so startup messages are written under
            // these settings.
            log4net.Config.XmlConfigurator.Configure();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
