/*
 * Tests the update check in WebAccess and the uninstall notice against a local Python stub server.
 * Each instance gets a fresh data directory and starts the server with GTASKSYNC_UPDATE_DATA
 * pointing at it. The default web proxy is routed to the server, so any request goes to the stub
 * whatever its host; Dispose kills the server process. Check writes the version the server
 * reports, then runs the check under Helpers.Answer, which answers message boxes with the given
 * button and returns the texts shown. Tests also read requests.log in the data directory.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using LibGoogleTool;
using Xunit;

namespace gTaskSync.Tests
{
    public class WebAccessTests : IDisposable
    {
        private string data = Helpers.NewData();
        private Process server;

        public WebAccessTests()
        {
            // Picks a port from 18500 to 18899, so separate runs are less likely to share one.
            int port = 18500 + new Random().Next(400);
            var info = new ProcessStartInfo("python3", Path.Combine(Helpers.Root, "stubs", "update-server", "server.py") + " " + port) { UseShellExecute = false };
            info.EnvironmentVariables["GTASKSYNC_UPDATE_DATA"] = data;
            server = Process.Start(info);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            // A fixed wait for the server to start listening; nothing checks that it is ready.
            Thread.Sleep(1500);
        }

        public void Dispose()
        {
            server.Kill();
        }

        private string[] Check(string version, DateTime installDate, string button, out DateTime result)
        {
            File.WriteAllText(Path.Combine(data, "version.txt"), version);
            // The lambda cannot assign the out parameter, so it fills a local that is copied out
            // after Answer returns.
            var ret = DateTime.MinValue;
            var seen = Helpers.Answer(() => ret = WebAccess.UpdateAccessCheckUpdate(WebAccess.MessageFlag.Normal, installDate, "http://download.example/"), null, button);
            result = ret;
            return seen.ToArray();
        }

        [Fact]
        public void NewerAndCurrentVersionsAreTold()
        {
            DateTime result;
            var seen = Check("99.0.0.0", new DateTime(2026, 3, 1), "No", out result);
            Assert.Contains(seen, s => s.Contains("99.0.0.0"));
            seen = Check(AssemblyAccesor.Version.ToString(), new DateTime(2026, 3, 1), "OK", out result);
            Assert.Contains(seen, s => s.Contains(LibGoogleTool.Properties.Resources.msg_LatestVersion));
            // The log proves the check also reported its access to the server.
            Assert.Contains("_accessUpdate.cgi?PCName=", File.ReadAllText(Path.Combine(data, "requests.log")));
        }

        [Fact]
        public void ServerKeepsTheEarlierInstallDate()
        {
            DateTime result;
            // After the first report, a later install date gets the stored earlier date back,
            // while an even earlier one replaces it.
            Check("1.0", new DateTime(2026, 1, 10), "OK", out result);
            Check("1.0", new DateTime(2026, 3, 1), "OK", out result);
            Assert.Equal(new DateTime(2026, 1, 10), result);
            Check("1.0", new DateTime(2025, 12, 1), "OK", out result);
            Assert.Equal(new DateTime(2025, 12, 1), result);
        }

        [Fact]
        public void NoServerGivesTheDateBack()
        {
            // Nothing listens on port 1, so the check fails; it must return the install date it
            // was given and show the server error message.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            DateTime result;
            var seen = Check("1.0", new DateTime(2026, 3, 1), "OK", out result);
            Assert.Equal(new DateTime(2026, 3, 1), result);
            Assert.Contains(seen, s => s.Contains(LibGoogleTool.Properties.Resources.msg_UpdateServerError));
        }

        [Fact]
        public void UninstallSendsTheNotice()
        {
            // The installer gets a fresh InstallContext; PRODUCTNAME is the prefix of the notice
            // path asserted below.
            var installer = new Installer1 { Context = new InstallContext() };
            installer.Context.Parameters["PRODUCTNAME"] = "gTaskSync";
            installer.Uninstall(new Hashtable());
            var log = File.ReadAllText(Path.Combine(data, "requests.log"));
            Assert.Contains("gTaskSync_accessUninstall.cgi?PCName=" + Uri.EscapeUriString(Environment.MachineName) + "&UserName=", log);
        }
    }
}
