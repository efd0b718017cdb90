/*
 * Migrates the older XML link table, a string dictionary of id pairs kept in Setting.xml, into a
 * LinkDataList. Each key and value becomes one LinkData. The file is then deleted, with any
 * failure ignored, and null is returned when no such file exists.
 */
using System;
using System.IO;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using Google.Apis.Util.Store;
using log4net;
using LibGoogleTool;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace gTaskSync
{
	#region class LinkTableOld

	[Serializable]
	public class LinkTableOld
	{
		/// <summary>
		/// Resolves to the folder one level above the user's application data path.
		/// </summary>
		static string xmlFileName = Path.Combine(Application.UserAppDataPath, "..", "Setting.xml");

		public static LinkDataList Load()
		{
			//設定ファイル読み込み
			if (File.Exists(xmlFileName))
			{

				//旧テーブル(GoogleIDとOutlookID)
				var newTable = new LinkDataList();

				var tableXml = new XmlSerializer(typeof(SerializableDictionary<string, string>));

				SerializableDictionary<string, string> tableOld;
				using (var fs = new FileStream(xmlFileName, FileMode.Open))
				{
					tableOld = (SerializableDictionary<string, string>)tableXml.Deserialize(fs);
				}

				foreach (var item in tableOld)
				{
					// 旧テーブルを新テーブルに追加する
					newTable.Add(new LinkData(item.Key,item.Value));
				}

				// XMLファイルは削除する
                try
                {
                    File.Delete(xmlFileName);
                }
                catch (Exception)
                {
                }

				return newTable;
			}
			return null;
		}
	}

	#endregion
}
