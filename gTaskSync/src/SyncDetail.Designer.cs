using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LibGoogleTool;
using System.Diagnostics;
using log4net;
using System.Reflection;
using LibGoogleTool.DB;
using gTaskSync.Google;
using gTaskSync.Outlook;

using TLItem = Google.Apis.Tasks.v1.Data.TaskList;

namespace gTaskSync
{
    public class SyncDetailControl : UserControl
    {
        public event EventHandler EventDataGoogleLabelChanged;
        public event EventHandler EventDataGoogleLabelAdd;
        public event EventHandler EventDataOutlookFolderAdd;

        private LinkDataList linkDataList;
        private System.ComponentModel.IContainer components;

        private gTaskSync.Google.Google google = LibGoogleTool.SingletonBase<gTaskSync.Google.Google>.GetInstance();
        private gTaskSync.Outlook.Outlook outlook = LibGoogleTool.SingletonBase<gTaskSync.Outlook.Outlook>.GetInstance();

        public SyncDetailControl(SyncDetail syncDetail, List<TLItem> gLabelList, List<Microsoft.Office.Interop.Outlook.MAPIFolder> oFolderList)
        {
            InitializeComponent();

            UpdateGoogleLabelDataSource(gLabelList);
            UpdateOutlookLabelDataSource(oFolderList);

            cmbGoogleLabel.Text = syncDetail.GoogleLabel;
            cmbSyncWay.SelectedIndex = (int)syncDetail.SyncWay;
            cmbOutlookLabel.Text = syncDetail.OutlookLabel;
            this.linkDataList = syncDetail.LinkDataList;

            this.lblSyncCount.Text = string.Format(LibGoogleTool.Properties.Resources.msg_LabelSyncCount,
                syncDetail.LinkDataList.Count);
        }

        public void UpdateGoogleLabelDataSource(List<TLItem> gLabelList)
        {
            List<string> labelList = new List<string>();

            foreach (var label in gLabelList)
            {
                labelList.Add(label.Title);
            }
            {
                string x = cmbGoogleLabel.Text;
                cmbGoogleLabel.DataSource = labelList;
                cmbGoogleLabel.SelectedItem = x;
            }
        }

        public void UpdateOutlookLabelDataSource(List<Microsoft.Office.Interop.Outlook.MAPIFolder> oFolderList)
        {
            List<string> labelList = new List<string>();

            foreach (var label in oFolderList)
            {
                labelList.Add(label.FolderPath);
            }
            {
                string x = this.cmbOutlookLabel.Text;
                this.cmbOutlookLabel.DataSource = labelList;
                this.cmbOutlookLabel.SelectedItem = x;
            }
        }

        public SyncDetail GetData()
        {
            return new SyncDetail() 
            {
                GoogleLabel = this.cmbGoogleLabel.Text,
                SyncWay = (SyncWays)cmbSyncWay.SelectedIndex,
                OutlookLabel = this.cmbOutlookLabel.Text,
                LinkDataList = this.linkDataList,
            };
        }

        public bool Verify(List<TLItem> gLabelList, List<Microsoft.Office.Interop.Outlook.MAPIFolder> oFolderList)
        {
            var data = GetData();
            try
            {
                data.Verify(gLabelList, oFolderList);
            }
            catch (Exception ex)
            {
                this.SetError(ex);
                return false;
            }
            return true;
        }

        public void SetError(Exception exception)
        {
            try
            {
                throw exception;
            }
            catch (GoogleLabelNotFoundException ex)
            {
                this.errorProvider1.SetIconPadding(this.cmbGoogleLabel, -40);
                this.errorProvider1.SetError(this.cmbGoogleLabel, ex.Message);
            }
            catch (GoogleLabelDuplicatedException ex)
            {
                this.errorProvider1.SetIconPadding(this.cmbGoogleLabel, -40);
                this.errorProvider1.SetError(this.cmbGoogleLabel, ex.Message);
            }
            catch (OtulookLabelNotFoundException ex)
            {
                this.errorProvider1.SetIconPadding(this.cmbOutlookLabel, -40);
                this.errorProvider1.SetError(this.cmbOutlookLabel, ex.Message);
            }
            catch (OtulookLabelDuplicatedException ex)
            {
                this.errorProvider1.SetIconPadding(this.cmbOutlookLabel, -40);
                this.errorProvider1.SetError(this.cmbOutlookLabel, ex.Message);
            }
        }

        #region イベント
        private void cmbSyncWay_SelectedIndexChanged(object sender, EventArgs e)
        {
            SyncWays index = (SyncWays)cmbSyncWay.SelectedIndex;

            switch (index)
            {
                case SyncWays.TowWay:
                    this.toolTip1.SetToolTip(cmbSyncWay, Properties.Resources.detail_2way);
                    this.picWay.Image = LibGoogleTool.Properties.Resources.syncBoth;
                    break;
                case SyncWays.OnlyUpOutlook:
                    this.toolTip1.SetToolTip(cmbSyncWay, Properties.Resources.detail_1wayO2G);
                    this.picWay.Image = LibGoogleTool.Properties.Resources.syncUp;
                    break;
                case SyncWays.OnlyDownGoogle:
                    this.toolTip1.SetToolTip(cmbSyncWay, Properties.Resources.detail_1wayG2O);
                    this.picWay.Image = LibGoogleTool.Properties.Resources.syncDown;
                    break;
            }
        }

        private void cmbGoogleLabel_TextChanged(object sender, EventArgs e)
        {
            this.errorProvider1.SetError(sender as Control, null);
            this.toolTip2.SetToolTip(sender as Control, (sender as ComboBox).Text);
            if (EventDataGoogleLabelChanged != null)
            {
                EventDataGoogleLabelChanged(sender, EventArgs.Empty);
            }
        }

        private void cmbOutlookLabel_TextChanged(object sender, EventArgs e)
        {
            this.errorProvider1.SetError(sender as Control, null);
            this.toolTip2.SetToolTip(sender as Control, (sender as ComboBox).Text);
        }

        private void btnAddGoogleLabel_Click(object sender, EventArgs e)
        {
            var newLabel = Microsoft.VisualBasic.Interaction.InputBox(
                gTaskSync.Properties.Resources.msg_CreateGoogleCalendarLabel, Application.ProductName, "", -1, -1);

            if (!string.IsNullOrEmpty(newLabel))
            {
                var c = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    google.MakeTaskLabel(newLabel);
                    if (EventDataGoogleLabelAdd != null)
                    {
                        EventDataGoogleLabelAdd(sender, EventArgs.Empty);
                    }
                    this.cmbGoogleLabel.SelectedItem = newLabel;
                }
                finally
                {
                    Cursor.Current = c;
                }
            }
        }

        private void btnAddOutlookLabel_Click(object sender, EventArgs e)
        {
            var newLabel = Microsoft.VisualBasic.Interaction.InputBox(
                gTaskSync.Properties.Resources.msg_CreateOutlookCalendarFolder, Application.ProductName, "", -1, -1);

            if (!string.IsNullOrEmpty(newLabel))
            {
                var c = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    var folder = outlook.MakeTaskLabel(newLabel);
                    if (EventDataOutlookFolderAdd != null)
                    {
                        EventDataOutlookFolderAdd(sender, EventArgs.Empty);
                    }
                    this.cmbOutlookLabel.SelectedItem = folder.FolderPath;
                }
                finally
                {
                    Cursor.Current = c;
                }
            }
        }
        #endregion

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncDetailControl));
            this.lblSyncWay = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbSyncWay = new System.Windows.Forms.ComboBox();
            this.picWay = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.cmbOutlookLabel = new System.Windows.Forms.ComboBox();
            this.cmbGoogleLabel = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnAddGoogleLabel = new System.Windows.Forms.Button();
            this.btnAddOutlookLabel = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.lblSyncCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picWay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSyncWay
            // 
            resources.ApplyResources(this.lblSyncWay, "lblSyncWay");
            this.lblSyncWay.Name = "lblSyncWay";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cmbSyncWay
            // 
            resources.ApplyResources(this.cmbSyncWay, "cmbSyncWay");
            this.cmbSyncWay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSyncWay.FormattingEnabled = true;
            this.cmbSyncWay.Items.AddRange(new object[] {
            resources.GetString("cmbSyncWay.Items"),
            resources.GetString("cmbSyncWay.Items1"),
            resources.GetString("cmbSyncWay.Items2")});
            this.cmbSyncWay.Name = "cmbSyncWay";
            this.cmbSyncWay.SelectedIndexChanged += new System.EventHandler(this.cmbSyncWay_SelectedIndexChanged);
            // 
            // picWay
            // 
            resources.ApplyResources(this.picWay, "picWay");
            this.picWay.Name = "picWay";
            this.picWay.TabStop = false;
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // cmbOutlookLabel
            // 
            resources.ApplyResources(this.cmbOutlookLabel, "cmbOutlookLabel");
            this.cmbOutlookLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutlookLabel.FormattingEnabled = true;
            this.cmbOutlookLabel.Name = "cmbOutlookLabel";
            this.cmbOutlookLabel.TextChanged += new System.EventHandler(this.cmbOutlookLabel_TextChanged);
            // 
            // cmbGoogleLabel
            // 
            resources.ApplyResources(this.cmbGoogleLabel, "cmbGoogleLabel");
            this.cmbGoogleLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGoogleLabel.FormattingEnabled = true;
            this.cmbGoogleLabel.Name = "cmbGoogleLabel";
            this.cmbGoogleLabel.TextChanged += new System.EventHandler(this.cmbGoogleLabel_TextChanged);
            // 
            // btnAddGoogleLabel
            // 
            resources.ApplyResources(this.btnAddGoogleLabel, "btnAddGoogleLabel");
            this.btnAddGoogleLabel.Name = "btnAddGoogleLabel";
            this.btnAddGoogleLabel.UseVisualStyleBackColor = true;
            this.btnAddGoogleLabel.Click += new System.EventHandler(this.btnAddGoogleLabel_Click);
            // 
            // btnAddOutlookLabel
            // 
            resources.ApplyResources(this.btnAddOutlookLabel, "btnAddOutlookLabel");
            this.btnAddOutlookLabel.Name = "btnAddOutlookLabel";
            this.btnAddOutlookLabel.UseVisualStyleBackColor = true;
            this.btnAddOutlookLabel.Click += new System.EventHandler(this.btnAddOutlookLabel_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // lblSyncCount
            // 
            resources.ApplyResources(this.lblSyncCount, "lblSyncCount");
            this.lblSyncCount.Name = "lblSyncCount";
            // 
            // SyncDetailControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSyncCount);
            this.Controls.Add(this.btnAddOutlookLabel);
            this.Controls.Add(this.btnAddGoogleLabel);
            this.Controls.Add(this.lblSyncWay);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbSyncWay);
            this.Controls.Add(this.picWay);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.cmbOutlookLabel);
            this.Controls.Add(this.cmbGoogleLabel);
            this.Name = "SyncDetailControl";
            ((System.ComponentModel.ISupportInitialize)(this.picWay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label lblSyncWay;
        private Label label7;
        private Label label6;
        private ComboBox cmbSyncWay;
        private PictureBox picWay;
        private PictureBox pictureBox5;
        private PictureBox pictureBox4;
        private ComboBox cmbOutlookLabel;
        private ComboBox cmbGoogleLabel;
        private ToolTip toolTip1;
        private ErrorProvider errorProvider1;
        private Button btnAddOutlookLabel;
        private Button btnAddGoogleLabel;
        private ToolTip toolTip2;
        private Label lblSyncCount;
    }

    public class SyncDetail
    {
        public string GoogleLabel { get; set; }
        public SyncWays SyncWay { get; set; }
        public string OutlookLabel { get; set; }
        public LinkDataList LinkDataList { get; set; }

        public SyncDetail()
        {
            this.LinkDataList = new LinkDataList();
        }

        public void Verify(List<TLItem> gLabelList, List<Microsoft.Office.Interop.Outlook.MAPIFolder> oFolderList)
        {
            if (gLabelList.Any(i=> i.Title == GoogleLabel) == false || string.IsNullOrEmpty(GoogleLabel))
            {
                throw new GoogleLabelNotFoundException(GoogleLabel);
            }
            var outlook = SingletonBase<gTaskSync.Outlook.Outlook>.GetInstance();
            if (oFolderList.Any(i=> i.FolderPath == OutlookLabel) == false || string.IsNullOrEmpty(OutlookLabel))
            {
                throw new OtulookLabelNotFoundException(OutlookLabel);
            }
        }

        public static SyncDetail GetDefaultData()
        {
            var google = SingletonBase<gTaskSync.Google.Google>.GetInstance();
            var outlook = LibGoogleTool.SingletonBase<gTaskSync.Outlook.Outlook>.GetInstance();
            SyncDetail syncDetail = new SyncDetail();

            try
            {
                google.GetTaskLabelId(Properties.Settings.Default.cmbGoogleTaskLabelText);
                syncDetail.GoogleLabel = Properties.Settings.Default.cmbGoogleTaskLabelText;
            }
            catch (GoogleLabelNotFoundException)
            {
                syncDetail.GoogleLabel = google.GetDefaultTaskLabel().Title;
            }
            syncDetail.OutlookLabel = outlook.GetDefaultFolder().FolderPath;
            syncDetail.SyncWay = SyncWays.TowWay;
            syncDetail.LinkDataList = new LinkDataList();

            //旧バージョンのリストを引き継ぐ
            var linkLine = LinkTableOld.Load();
            if (linkLine != null)
            {
                syncDetail.LinkDataList = linkLine;
            }

            return syncDetail;
        }

        static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void Sync()
        {
            logger.Info(string.Format("Sync start, G:{0}, O:{1}", this.GoogleLabel, this.OutlookLabel));

            var outlook = LibGoogleTool.SingletonBase<gTaskSync.Outlook.Outlook>.GetInstance();
            if (!outlook.IsActive())
            {
                LibGoogleTool.SingletonBase<gTaskSync.Outlook.Outlook>.ClearInstance();
                outlook = LibGoogleTool.SingletonBase<gTaskSync.Outlook.Outlook>.GetInstance();
            }

            var google = LibGoogleTool.SingletonBase<gTaskSync.Google.Google>.GetInstance();
            var gLabel = google.GetTaskLabelId(this.GoogleLabel);
            var gItems = google.GetTaskList(gLabel);
            var oFolder = outlook.GetTaskFolder(this.OutlookLabel);
            var oItems = outlook.GetTaskList(oFolder);

            logger.Info(string.Format("Get item, G:{0}, O:{1}", gItems.Count(), oItems.Count()));

            logger.Info("Sync Start (LinkDataList)");

            //勘合データベースの作成
            var linkDataList = this.LinkDataList.DeepCopy();

            foreach (var linkData in linkDataList)
            {
                //Google側、Oufloow側でデータの追加があったかどうかの確認
                this.LinkDataList.Remove(linkData);
                var g = gItems.GetTask(linkData.GoogleId);
                var o = oItems.GetTask(linkData.OutlookId);
                if (g == null && o == null)
                {
                    //削除するので何もしない
                }
                else if (g != null && o != null)
                {
                    if (g.IsSame(o) == false)
                    {
                        switch (this.SyncWay)
                        {
                            case SyncWays.TowWay:
                                if (g.LastModificationTime >= o.LastModificationTime)
                                {
                                    logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", g.Subject, "Update Outlook"));
                                    o.Read(g);
                                    o.Update();
                                }
                                else
                                {
                                    logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", g.Subject, "Update Google"));
                                    g.Read(o);
                                    g.Update();
                                }
                                break;
                            case SyncWays.OnlyUpOutlook:
                                logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", g.Subject, "Update Google"));
                                g.Read(o);
                                g.Update();
                                break;
                            case SyncWays.OnlyDownGoogle:
                                logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", g.Subject, "Update Outlook"));
                                o.Read(g);
                                o.Update();
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", g.Subject, "No Change"));
                    }

                    //更新の確認が終わったのでリストから消す
                    gItems.RemoveAll(x => x.EntryID == g.EntryID);
                    oItems.RemoveAll(x => x.EntryID == o.EntryID);
                    this.LinkDataList.Add(g, o);
                }
                else if (g != null && o == null)
                {
                    switch (this.SyncWay)
                    {
                        case SyncWays.TowWay:
                        case SyncWays.OnlyUpOutlook:
                            logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", g.Subject, "Delete Google"));
                            gItems.RemoveAll(x => x.EntryID == g.EntryID);
                            this.LinkDataList.Remove(g);
                            g.Delete();
                            break;
                        case SyncWays.OnlyDownGoogle:
                            logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", g.Subject, "Add Outlook"));
                            o = gTaskSync.Outlook.TaskEx.CreateItem(g, oFolder);
                            this.LinkDataList.Add(g, o);
                            gItems.RemoveAll(x => x.EntryID == g.EntryID);
                            break;
                        default:
                            break;
                    }

                }
                else if (g == null && o != null)
                {
                    switch (this.SyncWay)
                    {
                        case SyncWays.TowWay:
                        case SyncWays.OnlyDownGoogle:
                            logger.Info(string.Format("OutlookEvent:{0}, Action:{1}", o.Subject, "Delete Outlook"));
                            oItems.RemoveAll(x => x.EntryID == o.EntryID);
                            this.LinkDataList.Remove(o);
                            o.Delete();
                            break;
                        case SyncWays.OnlyUpOutlook:
                            logger.Info(string.Format("OutlookEvent:{0}, Action:{1}", o.Subject, "Add Google"));
                            g = gTaskSync.Google.TaskEx.CreateItem(o, gLabel);

                            this.LinkDataList.Add(g, o);
                            oItems.RemoveAll(x => x.EntryID == o.EntryID);
                            break;
                        default:
                            break;
                    }
                }
                if (o != null)
                {
                    o.Dispose();
                }
            }

            logger.Info("Sync Start (Google)");

            //残ったGoogle項目の追加を行う
            foreach (var x in gItems)
            {
                switch (this.SyncWay)
                {
                    case SyncWays.TowWay:
                    case SyncWays.OnlyDownGoogle:
                        logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", x.Subject, "Add Outlook"));
                        var oItemx = gTaskSync.Outlook.TaskEx.CreateItem(x, oFolder);
                        this.LinkDataList.Add(x, oItemx);
                        oItemx.Dispose();
                        break;
                    case SyncWays.OnlyUpOutlook:
                        logger.Info(string.Format("GoogleEvent:{0}, Action:{1}", x.Subject, "Delete Google"));
                        this.LinkDataList.Remove(x);
                        x.Delete();
                        break;
                    default:
                        break;
                }
            }

            logger.Info("Sync Start (Outlook)");

            //残ったOutlook項目の追加を行う
            foreach (var y in oItems)
            {
                switch (this.SyncWay)
                {
                    case SyncWays.TowWay:
                    case SyncWays.OnlyUpOutlook:
                        logger.Info(string.Format("OutlookEvent:{0}, Action:{1}", y.Subject, "Add Google"));
                        var gItemy = gTaskSync.Google.TaskEx.CreateItem(y, gLabel);
                        this.LinkDataList.Add(gItemy, y);
                        break;
                    case SyncWays.OnlyDownGoogle:
                        logger.Info(string.Format("OutlookEvent:{0}, Action:{1}", y.Subject, "Delete Outlook"));
                        this.LinkDataList.Remove(y);
                        y.Delete();
                        break;
                    default:
                        break;
                }

                y.Dispose();
            }

            Trace.WriteLine(GC.GetTotalMemory(false));
            GC.Collect();
            Trace.WriteLine(GC.GetTotalMemory(false));

            logger.Info("Sync finish");
        }
    }
}
