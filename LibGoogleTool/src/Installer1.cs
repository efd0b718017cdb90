using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Linq;

using System.Configuration.Install;
using System.Net;
using System.Net.NetworkInformation;

namespace LibGoogleTool
{
    /// <summary>
    /// Installer
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class Installer1 : System.Configuration.Install.Installer
    {
        #region base
        public Installer1()
        {
            // Creates the components container that Dispose later releases.
            InitializeComponent();
        }

        /// <summary>
        /// Called after instalation based on Setup Project
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // A missing parameter gives null here, so the product check below is false and install
            // does nothing further.
            string productName = Context.Parameters["PRODUCTNAME"];
            string targetDir = Context.Parameters["TARGETDIR"];

            if (productName == "gTaskSync") {

                string localAppDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                string sysalioDir = Path.Combine(localAppDataDir, "SYSALIO_SYSTEMS");
                if (Directory.Exists(sysalioDir)) {
                    
                    var exists3xExecutablePath = false;
                    // Each top-level folder matching the pattern is checked for a child whose name
                    // starts with "3."; finding one in any folder is enough to stop the loop.
                    foreach (string executablePath in Directory.GetDirectories(sysalioDir, "gTaskSync.exe*", System.IO.SearchOption.TopDirectoryOnly)) {
                        if (Directory.GetDirectories(executablePath, "3.*", System.IO.SearchOption.TopDirectoryOnly).Any()) {
                            exists3xExecutablePath = true;
                            break;
                        }
                    }

                    // The settings move runs only when no 3.x folder exists, so once one is
                    // present these files are never touched again.
                    if (!exists3xExecutablePath) {
                        // move v2.0.0.0/user.config in Temp
                        List<FileInfo> configFileInfos = new List<FileInfo>();
                        foreach (string executablePath in Directory.GetDirectories(sysalioDir, "gTaskSync.exe*", System.IO.SearchOption.TopDirectoryOnly)) {
                            var localPath = Directory.GetDirectories(executablePath, "2.0.0.0", System.IO.SearchOption.TopDirectoryOnly).FirstOrDefault();
                            if (localPath != null) {
                                var configPath = Directory.GetFiles(localPath, "user.config").FirstOrDefault();
                                if (configPath != null) {
                                    configFileInfos.Add(new FileInfo(configPath));
                                }
                            }
                        }

                        if (configFileInfos.Count > 0) {
                            // Ascending order by LastWriteTime, then Last, picks the newest: with
                            // files written at 10:00 and 12:00, the 12:00 one is copied.
                            var lastFileInfo = configFileInfos.OrderBy(a => a.LastWriteTime).Last();
                            // File.Copy without overwrite throws if user.config.v2 already exists
                            // in temp, and that exception leaves Install.
                            File.Copy(lastFileInfo.FullName, Path.Combine(Path.GetTempPath(), "user.config.v2"));

                            foreach (var fileInfo in configFileInfos) {
                                // Renaming keeps the old files next to their originals; File.Move
                                // throws if a .back file with that name already exists.
                                File.Move(fileInfo.FullName, fileInfo.FullName + ".back");
                            }                          
                        }                        
                    }
                }
            }
        }
            
        /// <summary>
        /// Called after uninstallation based on Setup Project
        /// </summary>
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            base.Uninstall(savedState);

            String productName = Context.Parameters["PRODUCTNAME"];
            String targetDir = Context.Parameters["TARGETDIR"];

            try {
                // The request is only tried when some network interface is up, and any exception
                // from it is caught and ignored, so uninstall continues.
                if(NetworkInterface.GetIsNetworkAvailable()) {

                    string cgiNameUr = baseUrl + productName + "_accessUninstall.cgi";
                    // EscapeUriString percent-encodes characters such as spaces in the machine and
                    // user names.
                    string parametersUr = "?PCName=" + Uri.EscapeUriString(System.Environment.MachineName) + "&UserName=" + Uri.EscapeUriString(System.Environment.UserName);
                    string urlResUr = cgiNameUr + parametersUr;

                    var clientU = new WebClient();
                    clientU.Credentials = new NetworkCredential("<user>", "<password>");
                    // Opening the response stream sends the request; the body is never read before
                    // it is closed.
                    var streamU = clientU.OpenRead(urlResUr);
                    streamU.Close();
                }
            } catch {
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        #region Statics

        #endregion

        #region Properties

        #endregion

        #region Constants

        /// <summary>
        /// The product name and "_accessUninstall.cgi" are appended to this base to form the
        /// uninstall endpoint.
        /// </summary>
        internal const string baseUrl = "http://serv-vck.updates.example/cgi-bin/";

        #endregion

        #region Service

        #endregion

        #region Events

        #region Control events

        #endregion

        #region Control event handlers

        #endregion

        #region Custom events and methods

        #endregion

        #endregion

        #region Members

        #endregion

    }
}
