/*
 * Bridges Google Tasks entries to the sync's common task shape and wraps the Tasks API calls the
 * sync needs. TaskEx holds one API task object plus the task list it belongs to. It maps status,
 * dates, title and notes onto TaskExBase properties and writes changes back through insert, update
 * or delete calls. Google derives from SingletonBase and has a private constructor. Its Authorize
 * or ReAuthorize must run first, because they fill the static Service that every API call here
 * goes through. Task lists are fetched, found by title or created, and each list's tasks are read
 * page by page into TaskEx objects, skipping blank ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using LibGoogleTool;
using gTaskSync;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using Google.Apis.Util.Store;
using System.Threading;
using System.Xml.Serialization;
using Google.Apis.Requests;
using System.Threading.Tasks;

namespace gTaskSync.Google
{
	#region class TaskEx

	//---------------------------------------------
	/// <summary>
	/// Google側のタスク項目
	/// </summary>
	//---------------------------------------------
	public class TaskEx : TaskExBase
	{
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The wrapped API object that every property reads or writes directly, so changes stay
		/// local until Update sends them; the insert path in Update replaces it with the object the
		/// server returns.
		/// </summary>
		private global::Google.Apis.Tasks.v1.Data.Task item;
		/// <summary>
		/// Supplies the list id for every Get, Insert, Update and Delete call made for this task.
		/// </summary>
		private TaskList taskList;

		//---------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="myItem">タスク項目</param>
		/// <param name="myTaskList">所属するタスクラベル</param>
		//---------------------------------------------
		public TaskEx(global::Google.Apis.Tasks.v1.Data.Task myItem, TaskList myTaskList)
		{
			item = myItem;
			taskList = myTaskList;
		}//---------------------------------------------

		//---------------------------------------------
		public override bool Complete
		{
			get
			{
				// Any other status, including null, reads as not complete.
				if (item.Status == "completed")
				{
					return true;
				}
				return false;
			}
			set
			{
				if (value)
				{
					item.Status = "completed";
				}
				else
				{
					// False maps to the API's open state, so un-completing a task reopens it on
					// the Google side.
					item.Status = "needsAction";
				}
			}
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 完了日
		/// </summary>
		//---------------------------------------------
		public override DateTime DateCompleted
		{
			get
			{
				if (item.Completed.HasValue)
				{
					// Only the date part is returned, so a completion stamped at 14:30 reads back
					// as midnight of that day; MinValue stands for no completion date, matching
					// the setter.
					return item.Completed.Value.Date;
				}
				return DateTime.MinValue;
			}
			set
			{
				if (value == DateTime.MinValue)
				{
					item.Completed = null;
				}
				else
				{
					// SpecifyKind only relabels the value as UTC without shifting its clock time,
					// so the calendar value sent is the one that was given.
					item.Completed = DateTime.SpecifyKind(value, DateTimeKind.Utc);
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
				return item.Title;
			}
			set
			{
				item.Title = value;
			}
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 期限
		/// </summary>
		//---------------------------------------------
		public override DateTime DueDate
		{
			get
			{
				if (item.Due.HasValue)
				{
					// Time of day is dropped here too, so due dates compare by day only.
					return item.Due.Value.Date;
				}
				return DateTime.MinValue;
			}
			set
			{
				if (value == DateTime.MinValue)
				{
					// MinValue is the shared marker for no due date, so it clears the field
					// instead of sending a real date.
					item.Due = null;
				}
				else
				{
					item.Due = DateTime.SpecifyKind(value, DateTimeKind.Utc);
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
				return item.Notes;
			}
			set
			{
				item.Notes = value;
			}
		}//---------------------------------------------

		//---------------------------------------------
		public override string EntryID
		{
			get
			{
				// Null or empty until the task has been inserted; Update relies on that to choose
				// insert.
				return item.Id;
			}
		}//---------------------------------------------

		//---------------------------------------------
		public override DateTime LastModificationTime
		{
			get
			{
				// The server's update stamp, shifted to the machine's local time.
				return item.Updated.Value.ToLocalTime();
			}
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// Google に登録済みなら更新し、未登録なら新規登録する
		/// </summary>
		//---------------------------------------------
		public override void Update()
		{
			bool insertFlag = false;

			// A task never sent to Google has no id, as with one built by CreateItem, so it goes
			// straight to insert without the existence check.
			if (String.IsNullOrEmpty(EntryID))
			{
				insertFlag = true;
			}
			else
			{
				try
				{
					// Only a Get answered with Not Found is taken to mean the stored task is gone,
					// so the item is inserted again under a new id; after any other failure the
					// update is tried below.
					Google.Service.Tasks.Get(taskList.Id, EntryID).Execute();
				}
				catch (Exception e)
				{
					// A non-API exception yields null here, which is not equal to NotFound, so
					// insertFlag stays false.
					insertFlag = (e as global::Google.GoogleApiException)?.HttpStatusCode == System.Net.HttpStatusCode.NotFound;
				}
			}

			try
			{
				if (insertFlag)
				{
					// The returned task replaces the local one, so EntryID and Updated now hold
					// the server's values, which callers read after CreateItem.
					item = Google.Service.Tasks.Insert(item, taskList.Id).Execute();
				}
				else
				{
					Google.Service.Tasks.Update(item, taskList.Id, EntryID).Execute();
				}
			}
			catch (Exception e)
			{
				// Insert and update failures are logged and swallowed, so callers get no signal; a
				// failed insert leaves EntryID empty.
				logger.Error(String.Format("Update fail Google item {0}", this.Subject), e);
			}
		}//---------------------------------------------

		//---------------------------------------------
		public override void Delete()
		{
			// Unlike Update, API errors here are not caught and reach the caller.
			Google.Service.Tasks.Delete(taskList.Id, EntryID).Execute();
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 全項目が空かどうか
		/// </summary>
		/// <returns>空ならtrue</returns>
		//---------------------------------------------
		public bool IsEmpty()
		{
			// Blank only when all five synced fields are unset; GetTaskList uses this to drop such
			// entries from a fetched list.
			if (this.Complete == false &&
				this.DateCompleted == DateTime.MinValue &&
				String.IsNullOrEmpty(this.Subject) &&
				this.DueDate == DateTime.MinValue &&
				String.IsNullOrEmpty(this.Body))
			{
				return true;
			}
			return false;
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// Item を作成し、指定した項目の内容で登録する
		/// </summary>
		/// <param name="target">元の項目</param>
		/// <param name="taskList">登録するタスクラベル</param>
		/// <returns></returns>
		//---------------------------------------------
		public static TaskEx CreateItem(TaskExBase target, TaskList taskList)
		{
			// A fresh API task has no id, so the Update below takes the insert path, and the
			// returned TaskEx carries the new server id unless that insert failed.
			var newTask = new global::Google.Apis.Tasks.v1.Data.Task();
			TaskEx item = new TaskEx(newTask, taskList);
			// Copies the five content fields from the other side into the new API object before it
			// is sent.
			item.Read(target);
			item.Update();

			return item;
		}//---------------------------------------------
	}

	#endregion

	#region class Google

	public class Google : SingletonBase<Google>
	{
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	
		/// <summary>
		/// Set by authorizeSub and used by TaskEx as well as this class; it stays null until
		/// Authorize or ReAuthorize succeeds, so any API call before that throws a null reference.
		/// </summary>
		public static TasksService Service;
			

		//---------------------------------------------
		private Google()
		{
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 認証を行いGoogle Apps にアクセスできるようにする
		/// </summary>
		//---------------------------------------------
		public void Authorize()
		{
			logger.Info(String.Format("Authorize"));

			// False keeps any stored token, so an already authorized user is not asked again.
			authorizeSub(false);

		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 認証を行いGoogle Apps にアクセスできるようにする
		/// </summary>
		//---------------------------------------------
		public void ReAuthorize()
		{
			logger.Info(String.Format("ReAuthorize"));

			// True wipes the stored token first, so the user has to consent again in the browser.
			authorizeSub(true);

		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 認証を行いGoogle Appsにアクセスできるようにする
		/// </summary>
		/// <param name="clearFlag">クリアするならtrue</param>
		//---------------------------------------------
		private void authorizeSub(bool clearFlag)
		{
			UserCredential credDesktop;

			// Repeats until authorization succeeds or the user presses Cancel; on Cancel the
			// exception is rethrown and Service keeps its earlier value.
			while (true)
			{
				try {

					var buf = Properties.Resources.client_secrets;
					// The embedded client secret resource is written to a temporary file so it can
					// be read back as a stream for GoogleClientSecrets.Load.
					var name = System.IO.Path.GetTempFileName();
					System.IO.File.WriteAllBytes(name, buf);

					using (var stream = new FileStream(name, FileMode.Open, FileAccess.Read))
					{
						// Tokens live in a file data store named "gTaskSync", the same name passed
						// to AuthorizeAsync below, so clearing this store removes the token that
						// call would otherwise reuse.
						var dataStore = new FileDataStore("gTaskSync");
						if (clearFlag)
						{
							dataStore.ClearAsync().Wait();
						}

						var secrets = GoogleClientSecrets.Load(stream).Secrets;
						// .Result blocks until the authorization flow ends, and any failure
						// arrives wrapped in an AggregateException.
						credDesktop = GoogleWebAuthorizationBroker.AuthorizeAsync(
							secrets,	
							new[] { TasksService.Scope.Tasks},
							"user",
							CancellationToken.None,
							new FileDataStore("gTaskSync")
							).Result;
					}
					break;
				}catch(Exception e){
					logger.Error("authorizeSub",e);
					// Unwraps the AggregateException from .Wait() or .Result so the dialog shows
					// the underlying message.
					if(e is System.AggregateException){
						e = e.InnerException;
					}

					var dlgResult = MessageBox.Show(e.Message, LibGoogleTool.AssemblyAccesor.Product, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);		                                    
					// Retry goes round the loop again; Cancel shows a second error message and
					// rethrows the unwrapped exception.
					if(dlgResult == System.Windows.Forms.DialogResult.Cancel){
						MessageBoxEx.Show(LibGoogleTool.Properties.Resources.msg_GoogleAuthError, MessageBoxButtons.OK, MessageBoxIcon.Error);
						throw e;
					}

				}
			}

			// Reached only through the break after a successful authorization, so credDesktop is
			// always assigned here.
			Service = new TasksService(new BaseClientService.Initializer()
			{
				HttpClientInitializer = credDesktop,
				ApplicationName = "gTaskSync",
			});

		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// 指定したラベルをGoogleから取得する
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		//---------------------------------------------
		public TaskList GetTaskLabelId(string name)
		{
			// The first list whose title matches exactly is returned, so with duplicate titles the
			// one the API lists first wins.
			foreach (var label in GetTaskLabelList())
			{
				if (label.Title == name)
				{
					return label;
				}
			}

			throw new GoogleLabelNotFoundException(name);
		}//---------------------------------------------
			

		//---------------------------------------------
		/// <summary>
		/// 既定のタスクのラベルを取得する
		/// </summary>
		/// <returns>既定のタスク</returns>
		//---------------------------------------------
		public TaskList GetDefaultTaskLabel()
		{
			// "@default" is the Tasks API alias for the user's default task list.
			return Service.Tasklists.Get("@default").Execute();
		}//---------------------------------------------
			
		//---------------------------------------------
		/// <summary>
		/// 新規にタスクラベルを生成して返す
		/// </summary>
		/// <param name="name">タスクラベル名					</param>
		/// <returns></returns>
		//---------------------------------------------
		public TaskList MakeTaskLabel(string name)
		{
			var label = new TaskList();
			label.Title = name;

			// Returns the server-created list with its id; titles are not checked, so an existing
			// name produces a second list with that title.
			return Service.Tasklists.Insert(label).Execute();
		}

		//---------------------------------------------
		/// <summary>
		/// 全タスクラベルを列挙する
		/// </summary>
		/// <returns>全タスクラベルのリスト</returns>
		//---------------------------------------------
		public List<TaskList> GetTaskLabelList()
		{
            var lst = new List<TaskList>();
			// A single request with no page token, so only the lists on the first result page are
			// returned.
			foreach (var item in Service.Tasklists.List().Execute().Items)
			{
                lst.Add(item);
			}
            return lst;
		}//---------------------------------------------
			
		//---------------------------------------------
		/// <summary>
		/// 指定したラベルからタスク項目を取得する
		/// </summary>
		/// <param name="taskList"></param>
		/// <returns></returns>
		//---------------------------------------------
		public TaskExList<TaskEx> GetTaskList(TaskList taskList)
		{
			var ret = new TaskExList<TaskEx>();

			var query = Service.Tasks.List(taskList.Id);
			// The first page asks for up to 100 tasks.
			query.MaxResults = 100;
			// Completed tasks are included so their completion state can be synced.
			query.ShowCompleted = true;

			var feed = query.Execute();

			while (true)
			{
				// A page with no items ends the read, as does a page without a next-page token
				// below.
				if (feed.Items == null)
				{
					break;
				}

				foreach (var entry in feed.Items)
				{
					var item = new TaskEx(entry, taskList);

					// Blank tasks are left out of the result, so they are never linked or synced.
					if (item.IsEmpty())
					{
						continue;
					}

					ret.Add(item);
				}

				// No next-page token means this was the last page.
				if (String.IsNullOrEmpty(feed.NextPageToken))
				{
					break;
				}

				query.MaxResults = long.MaxValue;
				// The token from the page just read selects the next page for the following
				// Execute.
				query.PageToken = feed.NextPageToken;

                query.ShowCompleted = true;
				feed = query.Execute();
			}

			logger.InfoFormat("Get tasks({0}) from Google ", ret.Count);

			return ret;
		}//---------------------------------------------

		//---------------------------------------------
		/// <summary>
		/// Googleのログインページ画面URLを返す
		/// </summary>
		/// <returns>Googleのログインページ画面URL</returns>
		//---------------------------------------------
		public string GetUrl()
		{
			return "https://mail.google.com/tasks/canvas";
		}//---------------------------------------------

	}

	#endregion

}
