/*
 * Adapts an Outlook item to the common task shape so the sync can read and write it like a Google
 * task. A wrapper holds either a task item or a mail item, depending on which constructor was
 * used. Every property and operation tests for the task item first and otherwise uses the mail's
 * task flag fields. Dates pass through Util's get and set conversions, and changes stay in the COM
 * object until Update saves them. CreateItem builds a new task item from another task, saves it
 * and moves it into the target folder, and Dispose releases the COM object it holds.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using gTaskSync;
using Google.Apis.Tasks.v1.Data;
using log4net;
using LibGoogleTool;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace gTaskSync.Outlook
{
	//---------------------------------------------
	/// <summary>
	/// Outlook側のタスク項目
	/// </summary>
	//---------------------------------------------
	public class TaskEx : TaskExBase, IDisposable
	{
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Each constructor sets only one of these two fields, and each member tests itemTask
		/// first.
		/// </summary>
		private _TaskItem itemTask;
		private _MailItem itemMail;

		//---------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="myItem"></param>
		//---------------------------------------------
		public TaskEx(_TaskItem myItem)
		{
			itemTask = myItem;
		}//---------------------------------------------

		//---------------------------------------------
		public TaskEx(_MailItem myItem)
		{
			itemMail = myItem;
		}//---------------------------------------------

		//---------------------------------------------
		public override bool Complete
		{
			get
			{
				if (itemTask != null)
				{
					return itemTask.Complete;
				}
				else
				{
					// Only the complete flag counts as done; a mail that is only marked reads as
					// not complete.
					if (itemMail.FlagStatus == OlFlagStatus.olFlagComplete)
						return true;
					else
						return false;
				}
			}
			set
			{
				if (itemTask != null)
				{
					itemTask.Complete = value;
				}
				else
				{
					// Clearing completion leaves the mail flagged as marked instead of removing
					// the flag.
					if(value)
						itemMail.FlagStatus = OlFlagStatus.olFlagComplete;
					else
						itemMail.FlagStatus = OlFlagStatus.olFlagMarked;
				}
			}
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 完了日時
		/// </summary>
		//---------------------------------------------
		public override DateTime DateCompleted
		{
			get
			{
				if (itemTask != null)
				{
					return Util.ParseDateTimeForGet(itemTask.DateCompleted);
				}
				else
				{
					return Util.ParseDateTimeForGet(itemMail.TaskCompletedDate);
				}
			}
			set
			{
				if (itemTask != null)
				{
					itemTask.DateCompleted = Util.ParseDateTimeForSet(value);
				}
				else
				{
					itemMail.TaskCompletedDate = Util.ParseDateTimeForSet(value);
				}
			}
		}//---------------------------------------------
			


		//---------------------------------------------
		/// <summary>
		/// 件名
		/// </summary>
		//---------------------------------------------
		public override string Subject
		{
			get
			{
				if (itemTask != null)
				{
					return itemTask.Subject;
				}
				else
				{
					return itemMail.Subject;
				}
			}
			set
			{
				if (itemTask != null)
				{
					itemTask.Subject = value;
				}
				else
				{
					itemMail.Subject = value;
				}
			}
		}//---------------------------------------------

		//---------------------------------------------
		public override DateTime DueDate
		{
			get
			{
				if (itemTask != null)
				{
					return Util.ParseDateTimeForGet(itemTask.DueDate);
				}
				else
				{
					return Util.ParseDateTimeForGet(itemMail.TaskDueDate);
				}
			}
			set
			{
				if (itemTask != null)
				{
					DateTime dt = Util.ParseDateTimeForSet(value);

					// セットしようとしているDueDateが、itemTaskのStartDateより過去の場合は、itemTaskのStartDateの値を変更する。
					if (itemTask.StartDate > dt)
					{
						itemTask.StartDate = dt;
					}

					itemTask.DueDate = dt;
				}
				else
				{
					DateTime dt = Util.ParseDateTimeForSet(value);

					// セットしようとしているDueDateが、itemMailのTaskStartDateより過去の場合は、itemMailのTaskStartDateの値を変更する。
					if (itemMail.TaskStartDate > dt)
					{
						// Same rule for the mail's task start and due dates.
						itemMail.TaskStartDate = dt;
					}

					itemMail.TaskDueDate = dt;
				}
			}
		}//---------------------------------------------
			
		//---------------------------------------------
		/// <summary>
		/// メモ本文
		/// </summary>
		//---------------------------------------------
		public override string Body
		{
			get
			{
				if (itemTask != null)
				{
					return itemTask.Body;
				}
				else
				{
					return itemMail.Body;
				}
			}
			set
			{
				if (itemTask != null)
				{
					itemTask.Body = value;
				}
				else
				{
					itemMail.Body = value;
				}
			}
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// EntryId
		/// </summary>
		//---------------------------------------------
		public override string EntryID
		{
			get
			{
				if (itemTask != null)
				{
					return itemTask.EntryID;
				}
				else
				{
					return itemMail.EntryID;
				}
			}
		}//---------------------------------------------

		//---------------------------------------------
		public override DateTime LastModificationTime
		{
			get
			{
				if (itemTask != null)
				{
					return Util.ParseDateTimeForGet(itemTask.LastModificationTime);
				}
				else
				{
					return Util.ParseDateTimeForGet(itemMail.LastModificationTime);
				}
			}
		}//---------------------------------------------

		//---------------------------------------------
		public override void Update()
		{

			// Save failures are logged and swallowed, so the caller cannot tell whether the change
			// reached Outlook.
			try
			{
				if (itemTask != null)
				{
					itemTask.Save();
				}
				else
				{
					itemMail.Save();
				}
			}
			catch (Exception e)
			{
				logger.Error(String.Format("Update fail Outlook item {0}", this.Subject), e);
			}
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 与えられたフォルダにこのタスクを移動する
		/// </summary>
		/// <param name="folder"></param>
		//---------------------------------------------
		public void Move(MAPIFolder folder)
		{
			// Mail items are never moved.
			if (itemTask != null)
			{
			    // Move returns the item in its new folder; keeping that object makes later saves
			    // and reads act on the moved item.
			    itemTask = (_TaskItem)itemTask.Move(folder);
			}
		}//---------------------------------------------

		//---------------------------------------------
		public override void Delete()
		{
			if (itemTask != null)
			{
				itemTask.Delete();	
			}
			else
			{
				itemMail.Delete();
			}
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// Item を作成し、指定した項目の内容で登録する
		/// </summary>
		/// <param name="target">元の項目</param>
		/// <param name="taskFolder">登録するフォルダ</param>
		/// <returns></returns>
		//---------------------------------------------
		public static TaskEx CreateItem(TaskExBase target, MAPIFolder taskFolder)
		{
			// The new task item is created in Outlook's default place and saved by the Update
			// below before its folder is checked.
			var taskItem = (_TaskItem)OutlookBase<Outlook>.oApp.CreateItem(OlItemType.olTaskItem);
			TaskEx item = new TaskEx(taskItem);
			item.Read(target);
			item.Update();

			// No move happens when the saved item already sits in the target folder, compared by
			// FolderPath.
			if(((MAPIFolder)taskItem.Parent).FolderPath != taskFolder.FolderPath){
				Outlook outlook = SingletonBase<Outlook>.GetInstance();
				var folderToDo = outlook.GetDefaultFolderToDo();
			
			    // The To-Do folder is also skipped; when Outlook reports no To-Do folder, a move
			    // happens whenever the target differs from the item's folder.
			    if (folderToDo == null || taskFolder.FolderPath != folderToDo.FolderPath)
			    {
			        item.Move(taskFolder);
			    }
			}
			
			return item;
		}//---------------------------------------------

		public void Dispose()
		{
			// Releases the wrapped COM object and nulls the field, so a second Dispose does
			// nothing, and members used after this throw a null reference.
			if (itemTask != null)
			{
				Marshal.ReleaseComObject(itemTask);
				itemTask = null;
			}
			if (itemMail != null)
			{
				Marshal.ReleaseComObject(itemMail);
				itemMail = null;
			}
		}
	}//---------------------------------------------
}
