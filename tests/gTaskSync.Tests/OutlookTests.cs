using System;
using System.IO;
using System.Linq;
using Google.Apis.Tasks.v1.Data;
using LibGoogleTool;
using Xunit;

namespace gTaskSync.Tests
{
    public class OutlookTests
    {
        private dynamic outlook;

        public OutlookTests()
        {
            Helpers.NewData();
            File.WriteAllText(Environment.GetEnvironmentVariable("GTASKSYNC_OUTLOOK_DATA"), @"<Store>
  <Folder Path='\\Outlook' ItemType='olMailItem'>
    <Folder Path='\\Outlook\Tasks' ItemType='olTaskItem'><Task EntryID='T1' Subject='task' StartDate='2026-12-20' /></Folder>
    <Folder Path='\\Outlook\Deleted Items' ItemType='olMailItem'><Folder Path='\\Outlook\Deleted Items\Old' ItemType='olTaskItem' /></Folder>
    <Folder Path='\\Outlook\Inbox' ItemType='olMailItem'><Mail EntryID='M1' Subject='flagged' FlagStatus='olFlagMarked' /><Mail EntryID='M2' Subject='plain' /></Folder>
  </Folder>
</Store>");
            outlook = Helpers.Outlook();
        }

        [Fact]
        public void GetTaskListKeepsTaskAndFlaggedMailItems()
        {
            // The To-Do view keeps the task item and the flagged mail M1, and leaves out the
            // unflagged mail M2.
            var tasks = (TaskExList<Outlook.TaskEx>)outlook.GetTaskList(outlook.GetDefaultFolderToDo());
            Assert.Equal(new[] { "task", "flagged" }, tasks.Select(t => t.Subject));

            // 完了を戻したメールもフラグ付きのまま残る
            var mail = tasks.Last();
            // Marking the mail complete and then undoing it before Update must not drop its flag.
            mail.Complete = true;
            mail.Complete = false;
            mail.Update();
            Assert.Contains("flagged", ((TaskExList<Outlook.TaskEx>)outlook.GetTaskList(outlook.GetDefaultFolderToDo())).Select(t => t.Subject));
        }

        [Fact]
        public void FolderListPutsFoldersBeforeSubfoldersAndToDoLast()
        {
            outlook.MakeTaskLabel("Work");
            // The folders are embedded interop objects, so FolderPath is read through the
            // MAPIFolder interface by reflection.
            var paths = ((System.Collections.IEnumerable)outlook.GetTaskFolderList()).Cast<object>()
                .Select(f => f.GetType().GetInterface("MAPIFolder").GetProperty("FolderPath").GetValue(f));

            // Order is a folder, then its subfolders, with the To-Do view last. The task folder
            // under Deleted Items is never listed, and asking for it throws.
            Assert.Equal(new[] { @"\\Outlook\Tasks", @"\\Outlook\Tasks\Work", @"\\Outlook\To-Do List" }, paths);
            Assert.Throws<OtulookLabelNotFoundException>(() => outlook.GetTaskFolder(@"\\Outlook\Deleted Items\Old"));
        }

        [Fact]
        public void CreateItemLandsInTheTargetFolder()
        {
            var work = outlook.MakeTaskLabel("Work");
            var source = new Google.TaskEx(new Task { Title = "from Google" }, new TaskList());

            // CreateItem is static, so it is invoked with a null target; the target folder is
            // passed as the second argument.
            typeof(Outlook.TaskEx).GetMethod("CreateItem").Invoke(null, new object[] { source, work });

            var tasks = (TaskExList<Outlook.TaskEx>)outlook.GetTaskList(work);
            Assert.Equal(new[] { "from Google" }, tasks.Select(t => t.Subject));
            // The default folder still holds only the original task T1.
            Assert.Single((TaskExList<Outlook.TaskEx>)outlook.GetTaskList(outlook.GetDefaultFolder()));
        }

        [Fact]
        public void EarlierDueDatePullsTheStartDateBack()
        {
            var item = ((TaskExList<Outlook.TaskEx>)outlook.GetTaskList(outlook.GetDefaultFolder())).Single();

            // The new due date is ten days before the stored start date, so the start date has to
            // move back to match it.
            item.DueDate = new DateTime(2026, 12, 10);
            item.Update();

            Assert.Contains("StartDate=\"2026-12-10T00:00:00\"", Helpers.OutlookXml());
        }
    }
}
