/*
 * Shared building blocks of the sync. TaskExBase is the common task shape that both the Google and
 * Outlook wrappers implement: Read copies the five synced fields from one side to the other and
 * IsSame compares them. LinkDataList records which Google task is paired with which Outlook item
 * and keeps each id unique on both sides. TaskExList finds a wrapped task by id, and License
 * derives a key string from a product id by substituting each character.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;
using log4net;
using LibGoogleTool;
using Microsoft.Office.Interop.Outlook;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using Google.Apis.Util.Store;
using Google.Apis.Requests;

namespace gTaskSync
{
	#region class LinkDataList

	[Serializable]
	public class LinkDataList : List<LinkData>
	{
		/// <summary>
		/// Both ids are checked before adding, so a task already paired on either side throws
		/// ApplicationException and the list is left unchanged.
		/// </summary>
		public void Add(Google.TaskEx gItem, TaskExBase oItem)
		{
			if (this.Any(a => a.GoogleId == gItem.EntryID))
			{
				throw new System.ApplicationException(String.Format("Duplicate Google item Id = {0}, subject = {1}", gItem.EntryID, gItem.Subject));
			}

			if (this.Any(a => a.OutlookId == oItem.EntryID))
			{
				throw new System.ApplicationException(String.Format("Duplicate Outlook item Id= {0}, subject = {1}", oItem.EntryID, oItem.Subject));
			}

			// With a single LinkData argument this resolves to List<LinkData>.Add, not back to
			// this overload.
			this.Add(new LinkData(gItem, oItem));
		}

		//---------------------------------------------
		/// <summary>
		/// 指定した項目と一致する要素をすべて削除します
		/// </summary>
		//---------------------------------------------
		public void Remove(Google.TaskEx gItem)
		{
			// Removes every pair holding that Google id, not just the first one.
			this.RemoveAll(x => x.GoogleId == gItem.EntryID);
		}

		public void Remove(TaskExBase oItem)
		{
			this.RemoveAll(x => x.OutlookId == oItem.EntryID);
		}

		//---------------------------------------------
		public void Remove(LinkData target)
		{
			// A pair is removed only when both ids match, so a pair that shares just one id is
			// kept.
			this.RemoveAll(x => x.GoogleId == target.GoogleId && x.OutlookId == target.OutlookId);
		}


		//----------------------------------------
		public LinkDataList DeepCopy()
		{
			LinkDataList ret;
			// A serialize and deserialize round trip through memory yields a copy whose LinkData
			// objects are separate from this list's, so edits to one do not show in the other; it
			// requires LinkData to be serializable.
			var formatter = new BinaryFormatter();
			using (var stream = new MemoryStream())
			{
				formatter.Serialize(stream, this);
				stream.Position = 0;
				ret = (LinkDataList)formatter.Deserialize(stream);
			}
			return ret;
		}//----------------------------------------
	}

	#endregion

	#region class License

	public class License : LicenseBase
	{
		/// <summary>
		/// Passed with the install date to LicenseBase as the trial length.
		/// </summary>
		const int TRY_INTERVAL_DATE   = 60;//日
		//---------------------------------------------
		public License() :
			base(TRY_INTERVAL_DATE, LibGoogleTool.Properties.Settings.Default.InstallDate, Properties.Resources.url_Purchase)
		{
		}//---------------------------------------------

		//---------------------------------------------
		public override string Pid2Key(string pid)
		{
			var hash = new Dictionary<char, string> 
			{
				{'A', "T"}, {'B', "D"}, {'C', "J"}, {'D', "8"}, {'E', "B"},
				{'F', "g"}, {'G', "y"}, {'H', "d"}, {'I', "r"}, {'J', "1"},
				{'K', "E"}, {'L', "v"}, {'M', "l"}, {'N', "p"}, {'O', "e"},
				{'P', "V"}, {'Q', "Q"}, {'R', "x"}, {'S', "M"}, {'T', "5"},
				{'U', "t"}, {'V', "Z"}, {'W', "2"}, {'X', "u"}, {'Y', "A"},
				{'Z', "I"}, {'a', "H"}, {'b', "i"}, {'c', "9"}, {'d', "j"},
				{'e', "X"}, {'f', "N"}, {'g', "c"}, {'h', "q"}, {'i', "L"},
				{'j', "w"}, {'k', "6"}, {'l', "f"}, {'m', "z"}, {'n', "k"},
				{'o', "Y"}, {'p', "K"}, {'q', "R"}, {'r', "U"}, {'s', "h"},
				{'t', "W"}, {'u', "S"}, {'v', "C"}, {'w', "3"}, {'x', "n"},
				{'y', "m"}, {'z', "G"}, {'1', "s"}, {'2', "F"}, {'3', "P"},
				{'4', "4"}, {'5', "0"}, {'6', "b"}, {'7', "O"}, {'8', "o"},
				{'9', "a"}, {'0', "7"}
			};

			int cnt = 0;
			string key = "";
			foreach (char c in pid)
			{
				cnt++;
				// Each pid character is replaced through the table; a character missing from it
				// throws KeyNotFoundException.
				key += hash[c];
				// A dash follows every fourth character except the sixteenth, so a 16-character
				// pid yields four groups of four joined by three dashes.
				if (cnt % 4 == 0 && cnt != 16)
				{
					key += "-";
				}
			}

			return key;
		}
	}//---------------------------------------------


	#endregion

	#region TaskExBase

	//---------------------------------------------
	public abstract class TaskExBase : IEntryItem
	{
		public abstract bool Complete { get; set; }
		public abstract DateTime DateCompleted { get; set; }

		public abstract string Subject { get; set; }
		public abstract DateTime DueDate { get; set; }
		public abstract string Body { get; set; }
		public abstract string EntryID { get; }
		public abstract DateTime LastModificationTime { get; }

		//---------------------------------------------
		public abstract void Update();
		public abstract void Delete();
		//---------------------------------------------
		public void Read(TaskExBase oTask)
		{
			// Only the five content fields are copied, not EntryID or modification time, and
			// nothing is saved; callers follow with Update.
			this.Complete = oTask.Complete;
			this.DateCompleted = oTask.DateCompleted;

			this.Subject = oTask.Subject;
			this.DueDate = oTask.DueDate;
			this.Body = oTask.Body;

		}//---------------------------------------------
		public bool IsSame(TaskExBase oTask)
		{
			// Compares the same five fields that Read copies; strings compare by value and dates
			// by exact DateTime equality.
			if (this.Complete == oTask.Complete &&
				this.DateCompleted == oTask.DateCompleted &&
				this.Subject == oTask.Subject &&
				this.DueDate == oTask.DueDate &&
				this.Body == oTask.Body)
			{
				return true;
			}
			return false;
		}//---------------------------------------------

	}

	#endregion

	#region class TaskExList

	//---------------------------------------------
	/// <summary>
	/// タスク項目のリスト
	/// </summary>
	//---------------------------------------------
	public class TaskExList<T> : List<T> where T : TaskExBase
	{
		//---------------------------------------------
		/// <summary>
		/// 指定した EntryID のタスクを返す
		/// </summary>
		/// <param name="entryId"></param>
		/// <returns>見つからなければ null</returns>
		//---------------------------------------------
		public T GetTask(string entryId)
		{
			// Returns the first match, or null when no task has that id.
			return this.Where(a => a.EntryID == entryId).FirstOrDefault();
		}//---------------------------------------------
	}

	#endregion


}
