/*
 * Exercises SyncDetail.Sync between a stubbed Google task store and a file-backed Outlook store.
 * The constructor resets the data with Helpers.NewData, adds one task to a new "Work" Google list,
 * and writes an Outlook store XML to the path in GTASKSYNC_OUTLOOK_DATA that holds one task. It
 * then builds a SyncDetail that pairs that list with the Outlook Tasks folder path. Each test
 * calls Sync and reads both sides back through the same google and outlook objects. xUnit builds a
 * new instance for every test, so every test starts from these two separate tasks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Google.Apis.Tasks.v1.Data;
using LibGoogleTool;
using LibGoogleTool.DB;
using Xunit;
using GTask = Google.Apis.Tasks.v1.Data.Task;

namespace gTaskSync.Tests
{
    public class SyncTests
    {
        private Google.Google google;
        /// <summary>
        /// Declared dynamic, so member calls on it bind at run time; OutlookTasks casts the
        /// returned list to its concrete type.
        /// </summary>
        private dynamic outlook;
        private TaskList list;
        private SyncDetail detail;

        public SyncTests()
        {
            Helpers.NewData();
            google = Helpers.Google();
            outlook = Helpers.Outlook();
            list = google.MakeTaskLabel("Work");
            Google.Google.Service.Tasks.Insert(new GTask { Title = "from Google", Notes = "g" }, list.Id).Execute();
            // Replaces the whole Outlook store, so before any Sync each side holds only its own
            // task.
            File.WriteAllText(Environment.GetEnvironmentVariable("GTASKSYNC_OUTLOOK_DATA"), @"<Store><Folder Path='\\Outlook' ItemType='olMailItem'>
  <Folder Path='\\Outlook\Tasks' ItemType='olTaskItem'><Task EntryID='O1' Subject='from Outlook' LastModificationTime='2026-12-01T00:00:00'><Body>o</Body></Task></Folder>
  <Folder Path='\\Outlook\Deleted Items' ItemType='olMailItem' />
</Folder></Store>");
            detail = new SyncDetail { GoogleLabel = "Work", OutlookLabel = @"\\Outlook\Tasks" };
        }

        private string[] GoogleSubjects()
        {
            // Subjects are sorted so that assertions do not depend on the order the store returns
            // tasks in.
            return google.GetTaskList(list).Select(t => t.Subject).OrderBy(s => s).ToArray();
        }

        private TaskExList<Outlook.TaskEx> OutlookTasks()
        {
            return (TaskExList<Outlook.TaskEx>)outlook.GetTaskList(outlook.GetDefaultFolder());
        }

        private string[] OutlookSubjects()
        {
            return OutlookTasks().Select(t => t.Subject).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void TwoWayAddsChangesAndDeletesOnBothSides()
        {
            // The first two-way Sync copies each side's task to the other, so both sides hold two
            // tasks and two Google–Outlook links exist.
            detail.Sync();
            Assert.Equal(new[] { "from Google", "from Outlook" }, GoogleSubjects());
            Assert.Equal(new[] { "from Google", "from Outlook" }, OutlookSubjects());
            Assert.Equal(2, detail.LinkDataList.Count);

            // Both stores are captured before a second Sync with no edits; the file contents must
            // stay identical, so a repeat Sync writes nothing.
            var googleFile = File.ReadAllText(Environment.GetEnvironmentVariable("GTASKSYNC_GOOGLE_DATA"));
            var outlookFile = Helpers.OutlookXml();
            detail.Sync();
            Assert.Equal(googleFile, File.ReadAllText(Environment.GetEnvironmentVariable("GTASKSYNC_GOOGLE_DATA")));
            Assert.Equal(outlookFile, Helpers.OutlookXml());

            // Edits the Outlook copy of the Google task; the next Sync must carry the new subject
            // and the completed flag back to Google.
            var changed = OutlookTasks().First(t => t.Subject == "from Google");
            changed.Subject = "changed in Outlook";
            changed.Complete = true;
            changed.Update();
            detail.Sync();
            var gItem = google.GetTaskList(list).Single(t => t.Subject == "changed in Outlook");
            Assert.True(gItem.Complete);

            // A task deleted on Google must also be removed from Outlook, and its link dropped,
            // leaving one link.
            gItem.Delete();
            detail.Sync();
            Assert.Equal(new[] { "from Outlook" }, OutlookSubjects());
            Assert.Single(detail.LinkDataList);
        }

        [Fact]
        public void OutlookToGoogleOnlyMakesGoogleFollow()
        {
            // With Outlook as the only source, the Google-only task is removed rather than copied
            // down.
            detail.SyncWay = SyncWays.OnlyUpOutlook;
            detail.Sync();
            Assert.Equal(new[] { "from Outlook" }, GoogleSubjects());
            Assert.Equal(new[] { "from Outlook" }, OutlookSubjects());
        }

        [Fact]
        public void GoogleToOutlookOnlyMakesOutlookFollow()
        {
            detail.SyncWay = SyncWays.OnlyDownGoogle;
            detail.Sync();
            Assert.Equal(new[] { "from Google" }, GoogleSubjects());
            Assert.Equal(new[] { "from Google" }, OutlookSubjects());
        }

        [Fact]
        public void OlderLinkTableIsTakenOverOnce()
        {
            // Writes a link table in the older format: an XML-serialized dictionary from Google id
            // to Outlook id, stored one directory above UserAppDataPath.
            var file = Path.Combine(Application.UserAppDataPath, "..", "Setting.xml");
            var table = new SerializableDictionary<string, string> { { "g1", "o1" } };
            using (var stream = File.Create(file)) {
                new System.Xml.Serialization.XmlSerializer(table.GetType()).Serialize(stream, table);
            }

            // Load takes the old links over, deletes the file, and returns null on a later call
            // because the file no longer exists.
            var links = LinkTableOld.Load();

            Assert.Equal("o1", links.Single(l => l.GoogleId == "g1").OutlookId);
            Assert.False(File.Exists(file));
            Assert.Null(LinkTableOld.Load());
        }
    }
}
