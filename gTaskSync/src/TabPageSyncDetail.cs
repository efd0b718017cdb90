/*
 * A tab page that hosts one SyncDetailControl filling its whole area, built from a sync setting
 * plus the available Google task lists and Outlook folders. The tab's caption is the setting's
 * Google label name, and GetData returns whatever the hosted control currently holds.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using gTaskSync.Google;
using Microsoft.Office.Interop.Outlook;
using Task = Google.Apis.Tasks.v1.Data.Task;
using log4net;
using gTaskSync.Properties;
using LibGoogleTool;

namespace gTaskSync
{
//---------------------------------------------
	/// <summary>
	/// 同期設定タブのページ
	/// </summary>
//---------------------------------------------
	class TabPageSyncDetail : TabPage
	{
		public SyncDetailControl SyncCont;

		//---------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="detail">同期設定の条件</param>
		/// <param name="gLabelList">Google側のラベル名リスト</param>
		/// <param name="oFolderList">Outlook側のフォルダ名リスト</param>
		//---------------------------------------------

		public TabPageSyncDetail(SyncDetail detail, List<global::Google.Apis.Tasks.v1.Data.TaskList> gLabelList, List<MAPIFolder> oFolderList)
		{
			// The control receives the setting and both choice lists; this page only places it.
			SyncCont = new SyncDetailControl(detail, gLabelList, oFolderList);
			SyncCont.Dock = DockStyle.Fill;
			this.Controls.Add(SyncCont);
			this.Text = detail.GoogleLabel;
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// タブページに設定されいてる同期設定の条件を返す
		/// </summary>
		/// <returns></returns>
		//---------------------------------------------
		public SyncDetail GetData()
		{
			// Delegates entirely to the hosted control, so the page keeps no copy of the setting.
			return SyncCont.GetData();
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// デザイナ呼出
		/// </summary>
		//---------------------------------------------
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TabPageSyncDetail
			// 
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ResumeLayout(false);

		}
	}//---------------------------------------------
}
