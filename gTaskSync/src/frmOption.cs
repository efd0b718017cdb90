/*
 * Lets the user edit sync pairings between a Google task list and an Outlook task folder, one tab
 * each, along with the sync interval and the UI language. Load pulls the saved pairings and fresh
 * lists from the Google and Outlook singletons. OK verifies every tab, rejects a list or folder
 * used twice, then saves everything and closes with DialogResult.OK. Both lists are kept in fields
 * and passed to every tab, so adding a list or folder in one tab reloads them and pushes them to
 * all tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using TLItem = Google.Apis.Tasks.v1.Data.TaskList;

namespace gTaskSync
{
    /// <summary>
    /// オプション画面クラス.
    /// </summary>
    public partial class frmOption : Form
    {
        /// <summary>
        /// 初回起動フラグ (true ならキャンセル不可).
        /// </summary>
        public bool InitFlag { get; set; }

        /// <summary>
        /// Google側のラベルリスト.
        /// </summary>
        private List<TLItem> gLabelList;

        /// <summary>
        /// Outlook側のフォルダリスト.
        /// </summary>
        private List<MAPIFolder> oFolderList;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public frmOption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 画面ロード.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmOption_Load(object sender, EventArgs e)
        {
            // InitFlag has to be set before the form is shown. Hiding Cancel, clearing
            // CancelButton and removing the control box leave OK as the only way to close the
            // form.
            if (InitFlag)
            {
                //初回はキャンセル不可
                btnCancel.Visible = false;
                this.CancelButton = null;
                this.ControlBox = false;
            }

            // NumericUpDown throws ArgumentOutOfRangeException for values outside 1 to 1440, and
            // SelectedIndex throws outside -1 to 2, so stored values must stay in those ranges.
            numSyncInterval.Value = Properties.Settings.Default.numSyncIntervalValue;
            cmbLanguage.SelectedIndex = Properties.Settings.Default.cmbLanguage_SelectedIndex;

            // Must run before addTab, because every tab is built from the two list fields.
            updateList();

            var details = Properties.Settings.Default.SyncDetails;
            if (details == null || details.Count == 0)
            {
                // With nothing saved, one default tab appears. Deleting every tab and pressing OK
                // saves an empty list, and the next load shows this default again.
                details = new List<SyncDetail>() { SyncDetail.GetDefaultData() };
            }
            foreach (var detail in details)
            {
                addTab(detail);
            }
        }

        /// <summary>
        /// Google/Outlook のリストを取得し直す.
        /// </summary>
        private void updateList()
        {
            // Both calls go through GetInstance, so the first call creates the Google and Outlook
            // singletons.
            gLabelList = LibGoogleTool.SingletonBase<Google.Google>.GetInstance().GetTaskLabelList();
            oFolderList = LibGoogleTool.SingletonBase<Outlook.Outlook>.GetInstance().GetTaskFolderList();
        }

        /// <summary>
        /// 同期設定タブを追加.
        /// </summary>
        /// <param name="detail">同期設定</param>
        private void addTab(SyncDetail detail)
        {
            var page = new TabPageSyncDetail(detail, gLabelList, oFolderList);
            // The tab caption follows the Google list chosen in its combo box.
            page.SyncCont.EventDataGoogleLabelChanged += (s, e) => page.Text = ((ComboBox)s).Text;
            page.SyncCont.EventDataGoogleLabelAdd += syncCont_ListAdd;
            // Google and Outlook additions share one handler, which refreshes both lists.
            page.SyncCont.EventDataOutlookFolderAdd += syncCont_ListAdd;
            tabControl1.TabPages.Add(page);
            tabControl1.SelectedTab = page;
        }

        /// <summary>
        /// 各タブの同期設定.
        /// </summary>
        private IEnumerable<TabPageSyncDetail> pages
        {
            get { return tabControl1.TabPages.OfType<TabPageSyncDetail>(); }
        }

        /// <summary>
        /// ラベル/フォルダ追加時に全タブのリストを更新.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void syncCont_ListAdd(object sender, EventArgs e)
        {
            // Every tab is updated, including the one that raised the event, so all combo boxes
            // offer the same choices.
            updateList();
            foreach (var page in pages)
            {
                page.SyncCont.UpdateGoogleLabelDataSource(gLabelList);
                page.SyncCont.UpdateOutlookLabelDataSource(oFolderList);
            }
        }

        /// <summary>
        /// タブ追加.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            addTab(SyncDetail.GetDefaultData());
        }

        /// <summary>
        /// タブ削除.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDel_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab != null)
            {
                // The removal only changes the form; saved settings change only when OK is
                // pressed, so Cancel keeps them.
                tabControl1.TabPages.Remove(tabControl1.SelectedTab);
            }
        }

        /// <summary>
        /// Google再認証.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReAuth_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.msg_ReReAuthentication, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Runs as soon as Yes is chosen, not when OK is pressed, and Cancel does not undo
                // it.
                LibGoogleTool.SingletonBase<Google.Google>.GetInstance().ReAuthorize();
            }
        }

        /// <summary>
        /// OK (検証して保存).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            TabPageSyncDetail errPage = null;
            var gNames = new List<string>();
            var oNames = new List<string>();
            foreach (var page in pages)
            {
                // Verify runs on every tab, even after an earlier one has failed, so each tab
                // shows its own errors.
                bool ok = page.SyncCont.Verify(gLabelList, oFolderList);
                var data = page.GetData();
                //重複チェック
                if (gNames.Contains(data.GoogleLabel))
                {
                    // Only later tabs are flagged. For tabs A, B, C with Google lists X, Y, X,
                    // only C gets the duplicate error, and C becomes errPage if A and B verify.
                    page.SyncCont.SetError(new LibGoogleTool.GoogleLabelDuplicatedException(data.GoogleLabel));
                    ok = false;
                }
                if (oNames.Contains(data.OutlookLabel))
                {
                    page.SyncCont.SetError(new LibGoogleTool.OtulookLabelDuplicatedException(data.OutlookLabel));
                    ok = false;
                }
                // Names are recorded even from failing tabs, so later duplicates of them are still
                // caught.
                gNames.Add(data.GoogleLabel);
                oNames.Add(data.OutlookLabel);
                if (!ok && errPage == null)
                {
                    // Keeps the first failing tab in tab order.
                    errPage = page;
                }
            }
            if (errPage != null)
            {
                // Shows the first failing tab and returns without saving, leaving the form open.
                tabControl1.SelectedTab = errPage;
                return;
            }

            // Tab order becomes the saved order of the pairings.
            Properties.Settings.Default.SyncDetails = pages.Select(i => i.GetData()).ToList();
            Properties.Settings.Default.numSyncIntervalValue = (int)numSyncInterval.Value;
            if (Properties.Settings.Default.cmbLanguage_SelectedIndex != cmbLanguage.SelectedIndex)
            {
                Properties.Settings.Default.cmbLanguage_SelectedIndex = cmbLanguage.SelectedIndex;
                // The notice appears only when the language index actually changed.
                MessageBox.Show(Properties.Resources.msgChangeLanguage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // One Save writes the pairings, the interval and the language together.
            Properties.Settings.Default.Save();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
