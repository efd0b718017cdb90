using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Google.Apis.Services;
using Google.Apis.Tasks.v1;
using LibGoogleTool;
using Xunit;

namespace gTaskSync.Tests
{
    /// <summary>
    /// テストの補助: モーダルダイアログへの応答と、スタンドインのデータファイル.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Resolved once, when the type is first used, from the test binaries' folder.
        /// </summary>
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

        private static string FindRoot(string dir)
        {
            // TrimEnd is needed because GetDirectoryName of a path ending in a slash returns the
            // same folder. The recursion stops only when a folder containing "stubs" is found.
            return Directory.Exists(Path.Combine(dir, "stubs")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        /// <summary>
        /// action の出すモーダルダイアログに、input を入力して buttons を順に押す. 出たダイアログの文言を返す.
        /// buttons より多く出たダイアログは閉じて失敗とする.
        /// </summary>
        public static List<string> Answer(Action action, string input, params string[] buttons)
        {
            var seen = new List<string>();
            // A Forms timer ticks on the thread that pumps messages. While action() sits in
            // ShowDialog, the dialog's own modal loop runs these ticks, so the handler can reach
            // the dialog without a second thread.
            using (var timer = new Timer { Interval = 300 }) {
                timer.Tick += (sender, e) =>
                {
                    // ToList takes a snapshot, because clicking a button or closing a form changes
                    // OpenForms during the loop.
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) {
                        var controls = All(form).ToList();
                        // ボタンのない待ち画面は自分で閉じる
                        if (!controls.OfType<Button>().Any()) {
                            continue;
                        }
                        // Mono の MessageBox は本文をコントロールでなくフィールドに持つ
                        var fields = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(string));
                        // Each tick records one entry per dialog it handles. If the named button
                        // is not found, the dialog stays open and the next tick counts it again,
                        // using up the next button.
                        seen.Add(String.Join("|", controls.Select(c => c.Text).Concat(fields.Select(f => (string)f.GetValue(form)))));
                        // ボタンを使い切った後のダイアログは閉じて、テストを失敗させる
                        if (seen.Count > buttons.Length) {
                            form.Close();
                            continue;
                        }
                        if (input != null) {
                            // Any input goes into the first TextBox, so it is only valid when
                            // every answered dialog has a text box.
                            controls.OfType<TextBox>().First().Text = input;
                        }
                        var button = buttons[seen.Count - 1];
                        controls.OfType<Button>().FirstOrDefault(b => b.Text == button)?.PerformClick();
                    }
                };
                timer.Start();
                // The timer is started first, because action() blocks until its dialog is closed.
                action();
            }
            Assert.True(seen.Count <= buttons.Length, "Unexpected dialog: " + seen.LastOrDefault());
            return seen;
        }

        private static IEnumerable<Control> All(Control control)
        {
            // Lists every nested control depth-first, each parent before its children.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// 両スタンドインのデータファイルを空の新しいものにする.
        /// </summary>
        public static string NewData()
        {
            var dir = Path.Combine(Path.GetTempPath(), "gTaskSyncTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GTASKSYNC_GOOGLE_DATA", Path.Combine(dir, "google-tasks.json"));
            Environment.SetEnvironmentVariable("GTASKSYNC_OUTLOOK_DATA", Path.Combine(dir, "outlook.xml"));
            return dir;
        }

        /// <summary>
        /// スタンドインの Google サービスにつなぐ (サインインは Authorize の代わりに省く).
        /// </summary>
        public static Google.Google Google()
        {
            // The static Service is replaced on every call, and the singleton is then fetched.
            // That singleton can be an instance kept from an earlier test, because GetInstance
            // returns the same object until ClearInstance.
            global::gTaskSync.Google.Google.Service = new TasksService(new BaseClientService.Initializer());
            return SingletonBase<Google.Google>.GetInstance();
        }

        /// <summary>
        /// Outlook スタンドインの上の Outlook. MAPIFolder は埋め込み相互運用型なので dynamic で扱う.
        /// </summary>
        public static dynamic Outlook()
        {
            return SingletonBase<Outlook.Outlook>.GetInstance();
        }

        public static string OutlookXml()
        {
            return File.ReadAllText(Environment.GetEnvironmentVariable("GTASKSYNC_OUTLOOK_DATA"));
        }
    }
}
