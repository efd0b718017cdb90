using System;
using System.IO;
using System.Linq;
using Xunit;

namespace gTaskSync.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartSignsInMakesTheListAndSavesTheOptions()
        {
            var home = Helpers.NewData();
            var google = Helpers.Google();
            var token = Path.Combine(home, "google-filedatastore", "gTaskSync", "Google.Apis.Auth.OAuth2.Responses.TokenResponse-user");
            Directory.CreateDirectory(Path.GetDirectoryName(token));
            File.WriteAllText(token, "{\"access_token\":\"a\",\"token_type\":\"Bearer\",\"expires_in\":3600,\"refresh_token\":\"r\",\"Issued\":\"2026-01-01T00:00:00Z\",\"IssuedUtc\":\"2026-01-01T00:00:00Z\"}");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            LibGoogleTool.Properties.Settings.Default.FirstTime = true;
            Properties.Settings.Default.SyncDetails = null;

            try {
                Helpers.Answer(() => new frmMain().Dispose(), null, "OK");
            } finally {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            }

            Assert.Equal("Outlook Sync", google.GetTaskLabelId("Outlook Sync").Title);
            Assert.Equal(@"\\Outlook\Tasks", Properties.Settings.Default.SyncDetails.Single().OutlookLabel);
            Assert.False(LibGoogleTool.Properties.Settings.Default.FirstTime);
            Assert.Equal(DateTime.Today, LibGoogleTool.Properties.Settings.Default.InstallDate);
        }
    }
}
