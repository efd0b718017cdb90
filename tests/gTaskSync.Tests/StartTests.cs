/*
 * Drives the main form through a first start and a manual sync. Field initializers run before the
 * constructor body: they create fresh data files and connect the Google singleton. The constructor
 * then writes a stored OAuth token response into that same folder and points XDG_DATA_HOME there.
 * Dispose clears XDG_DATA_HOME again. Private fields and methods of frmMain are reached by
 * reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using GTask = Google.Apis.Tasks.v1.Data.Task;

namespace gTaskSync.Tests
{
    public class StartTests : IDisposable
    {
        private string home = Helpers.NewData();
        private Google.Google google = Helpers.Google();

        public StartTests()
        {
            // The file name follows the file data store's pattern of the token response type name
            // plus the user key "user".
            var token = Path.Combine(home, "google-filedatastore", "gTaskSync", "Google.Apis.Auth.OAuth2.Responses.TokenResponse-user");
            Directory.CreateDirectory(Path.GetDirectoryName(token));
            File.WriteAllText(token, "{\"access_token\":\"a\",\"token_type\":\"Bearer\",\"expires_in\":3600,\"refresh_token\":\"r\",\"Issued\":\"2026-01-01T00:00:00Z\",\"IssuedUtc\":\"2026-01-01T00:00:00Z\"}");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        }

        /// <summary>
        /// Reads a private instance field of frmMain; this throws if the field name does not exist.
        /// </summary>
        private static T Field<T>(frmMain form, string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void FirstStartSignsInMakesTheListAndSavesTheOptions()
        {
            // 設定ファイルのない初回起動と同じ既定値から始める (Upgrade が読み直すのでファイルにも保存する)
            foreach (ApplicationSettingsBase settings in new ApplicationSettingsBase[] { LibGoogleTool.Properties.Settings.Default, Properties.Settings.Default }) {
                foreach (SettingsProperty property in settings.Properties) {
                    // A new SettingsPropertyValue gives each property its declared default, which
                    // stands for a settings file that does not exist yet.
                    settings[property.Name] = new SettingsPropertyValue(property).PropertyValue;
                }
                settings.Save();
            }

            Helpers.Answer(() =>
            {
                using (var form = new frmMain()) {
                    // オプション画面が始めた同期タスクだけが動く
                    var task = Field<Task>(form, "taskSync");
                    form.Show();
                    // Showing the form must not replace the sync task it already holds.
                    Assert.Same(task, Field<Task>(form, "taskSync"));
                    form.Close();
                }
            }, null, "OK");

            // The first start has to create the "Outlook Sync" list on Google and save one sync
            // tab for the Outlook Tasks folder. It also clears FirstTime and sets the install date
            // to today.
            Assert.Equal("Outlook Sync", google.GetTaskLabelId("Outlook Sync").Title);
            Assert.Equal(@"\\Outlook\Tasks", Properties.Settings.Default.SyncDetails.Single().OutlookLabel);
            Assert.False(LibGoogleTool.Properties.Settings.Default.FirstTime);
            Assert.Equal(DateTime.Today, LibGoogleTool.Properties.Settings.Default.InstallDate);
        }

        [Fact]
        public void SyncNowSyncsAndEndsWithTheNormalIcon()
        {
            // Not a first start, and inside the trial. No dialogs are answered in this test.
            LibGoogleTool.Properties.Settings.Default.FirstTime = false;
            LibGoogleTool.Properties.Settings.Default.InstallDate = DateTime.Today;
            var list = google.MakeTaskLabel("Work");
            Google.Google.Service.Tasks.Insert(new GTask { Title = "from Google" }, list.Id).Execute();
            Properties.Settings.Default.SyncDetails = new List<SyncDetail> { new SyncDetail { GoogleLabel = "Work", OutlookLabel = @"\\Outlook\Tasks" } };

            using (var form = new frmMain()) {
                form.Show();
                Field<ToolStripMenuItem>(form, "syncToolStripMenuItem").PerformClick();
                // DoEvents runs the pending UI-thread work, so the icon change is visible before
                // the assertion.
                Application.DoEvents();
                // アイコンの変更は UI スレッドで反映される
                var normal = Enum.Parse(typeof(frmMain).GetNestedType("IconType", BindingFlags.NonPublic), "Normal");
                Assert.Same(Field<IDictionary>(form, "dicIcon")[normal], Field<NotifyIcon>(form, "notifyIcon1").Icon);

                // 作ったばかりで本体がまだ動いていない同期タスクも、取り消せば止まる
                Field<CancellationTokenSource>(form, "taskSyncToken").Cancel();
                Field<Task>(form, "taskSync").Wait();
                // createTask returns a task that has not started. Its token is cancelled before
                // Start, and Wait(5000) must still return true within five seconds.
                var task = (Task)typeof(frmMain).GetMethod("createTask", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { 1 });
                Field<CancellationTokenSource>(form, "taskSyncToken").Cancel();
                task.Start();
                Assert.True(task.Wait(5000));
                form.Close();
            }

            // The manual sync made exactly one link for the one Google task and wrote that task
            // into the Outlook file.
            Assert.Single(Properties.Settings.Default.SyncDetails.Single().LinkDataList);
            Assert.Contains("from Google", Helpers.OutlookXml());
        }
    }
}
