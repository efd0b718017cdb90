/*
 * Runs the tray-only main window. The constructor localizes the UI, migrates and upgrades user
 * settings on first run, checks the license, authorizes with Google behind a wait dialog and
 * starts a background update check. Syncing runs on one Task made by createTask, which waits the
 * configured number of minutes in 500 ms steps, syncs every stored SyncDetail, and repeats until
 * cancelled, or stops after one pass when the interval is zero. Each menu handler that touches
 * syncing first cancels the current task through taskSyncToken and waits for it, then makes and
 * starts a new one. The worker changes the tray icon only through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics;
using System.IO;
using log4net;
using System.Reflection;

namespace gTaskSync
{
    /// <summary>
    /// メイン画面クラス.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// One logger for the class, named after frmMain.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// タスクトレイ用タスク.
        /// </summary>
        private Task taskSync;
        /// <summary>
        /// Replaced by every createTask call. The running task reads this field on each
        /// cancellation check rather than keeping its own copy, so callers cancel and wait for the
        /// old task before a new one replaces the source.
        /// </summary>
        private CancellationTokenSource taskSyncToken;

        /// <summary>
        /// タスクトレイ用アイコンタイプ.
        /// </summary>
        private enum IconType
        {
            /// <summary>
            /// Normal is shown while idle, Sync during a sync pass, and Error after a pass that
            /// failed with an unexpected exception.
            /// </summary>
            Normal,
            Sync,
            Error,
        }

        /// <summary>
        /// バージョン情報初回表示 (初回起動) 用フラグ.
        /// </summary>
        private bool versionFirstFlag = LibGoogleTool.Properties.Settings.Default.FirstTime;

        /// <summary>
        /// タスクトレイ用アイコンイメージ.
        /// </summary>
        private Dictionary<IconType, Icon> dicIcon = new Dictionary<IconType, Icon>();

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public frmMain()
        {
            //カレントUIカルチャを設定
            System.Threading.Thread.CurrentThread.CurrentUICulture = LibGoogleTool.clsOs.GetUILocale((LibGoogleTool.eLang)Properties.Settings.Default.cmbLanguage_SelectedIndex);

            // The UI culture is set just above, before this call, so that ApplyResources in
            // InitializeComponent loads the strings for the chosen language.
            InitializeComponent();

            // Each IconType gets exactly one icon here, so the dictionary lookups in Form1_Shown
            // and the sync task always find a key.
            dicIcon.Add(IconType.Normal, Properties.Resources.gTaskSync);
            dicIcon.Add(IconType.Sync, Properties.Resources._041_Sort);
            dicIcon.Add(IconType.Error, Properties.Resources.gTaskSyncError);

            // Set only when this start marks the first run as done, so the Google label is made
            // once.
            bool makeGoogleLabelFlag = false;
            if (LibGoogleTool.Properties.Settings.Default.FirstTime)
            {
                //初回起動時
                var v2FilePath = Directory.GetFiles(Path.GetTempPath(), "user.config.v2").FirstOrDefault();
                // The second check of the same condition is kept apart from the logging one and
                // does the migration.
                if (v2FilePath != null)
                    logger.Info("V2File was detected.");

                if (v2FilePath != null)
                {
                    // Opens the per-user roaming-and-local configuration only to learn where this
                    // user's user.config file lives.
                    Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

                    var newDirPath = Path.GetDirectoryName(config.FilePath);
                    if (Directory.Exists(newDirPath) == false)
                        Directory.CreateDirectory(newDirPath);

                    // Overwrites any user.config already there, then deletes the temp copy so the
                    // migration runs once.
                    File.Copy(v2FilePath, config.FilePath, true);

                    //v2のファイル削除
                    File.Delete(v2FilePath);

                    logger.Info("V2File copy completed.");

                    //設定読み直し
                    Properties.Settings.Default.Reload();
                    // Both settings classes are reloaded so their in-memory values come from the
                    // copied file before Upgrade runs.
                    global::LibGoogleTool.Properties.Settings.Default.Reload();
                }

                // Upgrade pulls values from a previous version's user settings when they exist.
                Properties.Settings.Default.Upgrade();
                LibGoogleTool.Properties.Settings.Default.Upgrade();
                // Checked again because the copied file or Upgrade may already hold FirstTime as
                // false. versionFirstFlag keeps the value read before all this.
                if (LibGoogleTool.Properties.Settings.Default.FirstTime)
                {
                    LibGoogleTool.Properties.Settings.Default.FirstTime = false;
                    LibGoogleTool.Properties.Settings.Default.InstallDate = DateTime.Today;
                    LibGoogleTool.Properties.Settings.Default.Save();

                    makeGoogleLabelFlag = true;
                }
            }

            //KB2468871チェック
            LibGoogleTool.Util.CheckInstalled_KB2468871();

            //ライセンス期限切れチェック
            License license;
            try
            {
                // An expired license ends the process with exit code -1 before any network work.
                license = new License();
                license.Check();
            }
            catch (LibGoogleTool.LicenseExpiredException)
            {
                Environment.Exit(-1);
            }

            // Google work runs inside the wait dialog. Any exception it lets out, including a
            // failed authorization, ends the process with exit code -1.
            using (var waitDialog = new LibGoogleTool.frmNetWait(this.Icon))
            {
                try
                {
                    waitDialog.Execute(() =>
                    {
                        // The same Google instance is later used for the website link.
                        var google = LibGoogleTool.SingletonBase<Google.Google>.GetInstance();

                        //Google認証
                        try
                        {
                            google.Authorize();
                        }
                        catch (Exception)
                        {
                            Environment.Exit(-1);
                        }

                        if (makeGoogleLabelFlag)
                        {
                            //Googleラベル作成(初回起動時)
                            try
                            {
                                // GetTaskLabelId throws GoogleLabelNotFoundException when the
                                // label is missing, and only then is the label made.
                                google.GetTaskLabelId(global::gTaskSync.Properties.Settings.Default.cmbGoogleTaskLabelText);
                            }
                            catch (LibGoogleTool.GoogleLabelNotFoundException)
                            {
                                google.MakeTaskLabel(global::gTaskSync.Properties.Settings.Default.cmbGoogleTaskLabelText);
                            }
                        }
                    });
                }
                catch (Exception)
                {
                    Environment.Exit(-1);
                }
            }

            // PerformClick runs the options handler at once. That handler shows the dialog and
            // starts the first sync task, which is why Form1_Shown checks taskSync for null.
            if ((versionFirstFlag == true) || (Properties.Settings.Default.SyncDetails == null))
            {
                optionToolStripMenuItem.PerformClick();
            }

            //バックグランドでチェックと通知
            Task.Factory.StartNew(() =>
            {
                // The pool thread does not take the culture set on the UI thread, so it is set
                // again for messages shown by the update check.
                System.Threading.Thread.CurrentThread.CurrentUICulture = LibGoogleTool.clsOs.GetUILocale((LibGoogleTool.eLang)Properties.Settings.Default.cmbLanguage_SelectedIndex);
                LibGoogleTool.WebAccess.UpdateAccessCheckUpdate(LibGoogleTool.WebAccess.MessageFlag.BackGround, LibGoogleTool.Properties.Settings.Default.InstallDate, Properties.Resources.url_Download);
            });

        }


        /// <summary>
        /// 初期設定.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Shown(object sender, EventArgs e)
        {
            // The tray icon is shown only once the form is shown, because the form itself stays
            // hidden.
            notifyIcon1.Text = Application.ProductName;
            notifyIcon1.Visible = true;
            notifyIcon1.Icon = dicIcon[IconType.Normal];

            // versionFirstFlag still holds the FirstTime value from before the constructor cleared
            // it, so the balloon appears on first run only.
            if (versionFirstFlag)
            {
                notifyIcon1.ShowBalloonTip(0, Application.ProductName, Properties.Resources.msg_Start, ToolTipIcon.Info);
            }

            // The options dialog opened by the constructor has already started the sync task, and a
            // second one would sync the same details at the same time.
            if (taskSync == null)
            {
                taskSync = createTask(Properties.Settings.Default.numSyncIntervalValue);
                taskSync.Start();
            }
        }

        /// <summary>
        /// Keeps the main window out of the taskbar and gives it zero size. These assignments
        /// replace the base style values rather than adding to them.
        /// </summary>
        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermission(
                 System.Security.Permissions.SecurityAction.LinkDemand,
                 Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                //タスクバーアイコン非表示
                CreateParams cp = base.CreateParams;
                cp.ExStyle = 0x80; // Turn on WS_EX_TOOLWINDOW
                cp.Style = unchecked((int)0x90090000);
                cp.Width = 0;
                cp.Height = 0;

                return cp;
            }
        }

        /// <summary>
        /// 画面ロード完了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_Load(object sender, EventArgs e)
        {
            //スリープ状態からの復帰
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
        }

        /// <summary>
        /// 画面クローズ.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Hidden here so the icon does not stay in the tray after the form closes.
            notifyIcon1.Visible = false;
            // SystemEvents is static and keeps its handlers, so the one added in frmMain_Load is
            // removed here.
            Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
        }

        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            // Only Resume is handled. Other power modes are ignored.
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    //ライセンス期限切れチェック
                    var license = new License();
                    try
                    {
                        license.Check();
                    }
                    catch (LibGoogleTool.LicenseExpiredException)
                    {
                        Environment.Exit(-1);
                    }
                    break;
            }
        }

        /// <summary>
        /// 今すぐ同期.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void syncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //同期処理中断
            if (taskSyncToken != null)
            {
                taskSyncToken.Cancel();
                // This blocks the UI thread until the running task sees the cancel. taskSyncToken
                // stays null until the first task has been made.
                taskSync.Wait();
            }

            //単発同期
            taskSync = createTask(0);
            // An interval of 0 makes one pass with no wait. Wait blocks until that pass ends,
            // which does not deadlock because the task updates the icon only through BeginInvoke.
            taskSync.Start();
            taskSync.Wait();

            //同期処理再作成/起動
            taskSync = createTask(Properties.Settings.Default.numSyncIntervalValue);
            taskSync.Start();
        }

        /// <summary>
        /// GoogleToDoを起動.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lauunchGoogleToDoWebsiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var google = LibGoogleTool.SingletonBase<Google.Google>.GetInstance();
            // Opens the URL from the Google instance with the shell's default handler.
            Process.Start(google.GetUrl());
        }

        /// <summary>
        /// オプション設定.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void optionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //同期処理中断
            if (taskSyncToken != null)
            {
                taskSyncToken.Cancel();
                taskSync.Wait();
            }

            using (frmOption frmOption = new frmOption())
            {
                // Tells the dialog whether this is the first run.
                frmOption.InitFlag = versionFirstFlag;
                frmOption.ShowDialog();
            }

            //同期処理再作成/起動
            taskSync = createTask(Properties.Settings.Default.numSyncIntervalValue);
            // Restarted after the dialog closes so a changed interval takes effect. The new task
            // waits a full interval before its first sync.
            taskSync.Start();
        }

        /// <summary>
        /// アップデートの確認
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The value returned by the check is stored as InstallDate and saved at once.
            LibGoogleTool.Properties.Settings.Default.InstallDate = LibGoogleTool.WebAccess.UpdateAccessCheckUpdate(LibGoogleTool.WebAccess.MessageFlag.Normal, LibGoogleTool.Properties.Settings.Default.InstallDate, Properties.Resources.url_Download);
            LibGoogleTool.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// バージョン情報.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LibGoogleTool.FrmAboutBox aboutBox = new LibGoogleTool.FrmAboutBox(Properties.Resources.url_Homepage);
            aboutBox.ShowDialog();
        }

        /// <summary>
        /// アプリケーションを終了.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Settings are saved before the sync task is stopped.
            Properties.Settings.Default.Save();

            //同期処理中断
            if (taskSyncToken != null)
            {
                taskSyncToken.Cancel();
                taskSync.Wait();
            }

            // Exit closes the form, so frmMain_FormClosed hides the icon and removes the power
            // handler.
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// 同期タスク作成.
        /// </summary>
        /// <param name="waitTime">同期処理間隔(分)</param>
        /// <returns></returns>
        private Task createTask(int waitTime)
        {
            // A fresh source is made each time a task is made, so a source already cancelled by
            // an earlier caller does not stop this task, and a cancel before its body starts does.
            taskSyncToken = new CancellationTokenSource();

            //同期処理
            return new Task(() =>
            {
                try
                {
                    do
                    {
                        // Worked example: waitTime 5 gives 300000 ms, which is 600 sleeps of 500
                        // ms, each preceded by a cancellation check. With waitTime 0 the for loop
                        // is skipped and the do-while ends after one pass.
                        logger.Info(String.Format("Sync wait {0} min.", waitTime));

                        //待ち | 0分の場合は即実行
                        for (int i = waitTime * 60 * 1000; i > 0; i -= 500)
                        {
                            // Cancellation is seen only in this wait loop. A cancel during a sync
                            // pass takes effect at the next wait, and a zero-interval task simply
                            // finishes.
                            taskSyncToken.Token.ThrowIfCancellationRequested();

                            //500ms単位でスリープ (オプション画面を開くと途中で起こされるので怪奇現象を防ぐ為)
                            Thread.Sleep(500);
                        }

                        try
                        {
                            // NotifyIcon belongs to the UI thread, so every icon change is posted
                            // there without blocking this task.
                            this.BeginInvoke(new Action(() => notifyIcon1.Icon = dicIcon[IconType.Sync]));

                            // Only details that synced are kept. A detail whose Google or Outlook
                            // label is missing is left out and so dropped from the saved settings.
                            var syncedDetails = new List<SyncDetail>();
                            foreach (var syncDetail in Properties.Settings.Default.SyncDetails)
                            {
                                try
                                {
                                    syncDetail.Sync();
                                    syncedDetails.Add(syncDetail);
                                }
                                catch (LibGoogleTool.GoogleLabelNotFoundException)
                                {
                                    //何もしない
                                }
                                catch (LibGoogleTool.OtulookLabelNotFoundException)
                                {
                                    //何もしない
                                }
                            }
                            // Reached only if no detail threw any other exception. Otherwise the
                            // saved list stays as it was, and a null SyncDetails also ends up in
                            // the catch below.
                            Properties.Settings.Default.SyncDetails = syncedDetails;
                            Properties.Settings.Default.Save();

                            this.BeginInvoke(new Action(() => notifyIcon1.Icon = dicIcon[IconType.Normal]));
                        }
                        catch (Exception ex)
                        {
                            // The failure is logged and the loop goes on to the next wait, so one
                            // failed pass does not stop periodic syncing.
                            logger.Info(ex.ToString());
                            this.BeginInvoke(new Action(() => notifyIcon1.Icon = dicIcon[IconType.Error]));
                        }

                    } while (waitTime != 0);
                }
                catch (OperationCanceledException)
                {
                    // The icon is reset to Normal in case a previous pass had shown Error.
                    this.BeginInvoke(new Action(() => notifyIcon1.Icon = dicIcon[IconType.Normal]));
                    logger.Info("Sync wait Cancel.");
                }
            });
        }

    }
}
