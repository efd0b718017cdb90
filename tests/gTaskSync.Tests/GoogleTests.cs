using System;
using System.Linq;
using Google.Apis.Tasks.v1.Data;
using LibGoogleTool;
using Xunit;
using GTask = Google.Apis.Tasks.v1.Data.Task;

namespace gTaskSync.Tests
{
    public class GoogleTests
    {
        private Google.Google google;
        private TaskList list;

        public GoogleTests()
        {
            Helpers.NewData();
            google = Helpers.Google();
            list = google.MakeTaskLabel("Work");
        }

        [Fact]
        public void GetTaskListSkipsEmptyItemsAndFollowsPages()
        {
            for (int i = 0; i < 130; i++) {
                Google.Google.Service.Tasks.Insert(new GTask { Title = "task " + i }, list.Id).Execute();
            }
            // This task has no title, and the assertion expects it to be left out of the result.
            Google.Google.Service.Tasks.Insert(new GTask(), list.Id).Execute();

            var tasks = google.GetTaskList(list);

            Assert.Equal(Enumerable.Range(0, 130).Select(i => "task " + i), tasks.Select(t => t.Subject));
        }

        [Fact]
        public void GetTaskLabelIdThrowsForMissingList()
        {
            Assert.Equal("Work", google.GetTaskLabelId("Work").Title);
            Assert.Throws<GoogleLabelNotFoundException>(() => google.GetTaskLabelId("Home"));
        }

        [Fact]
        public void UpdateInsertsTaskWhoseStoredCopyIsGone()
        {
            var item = Google.TaskEx.CreateItem(new Google.TaskEx(new GTask { Title = "old" }, list), list);
            // Deleting through the service directly leaves the item pointing at a task id that no
            // longer exists in the store.
            Google.Google.Service.Tasks.Delete(list.Id, item.EntryID).Execute();

            item.Subject = "new";
            item.Update();

            Assert.Equal(new[] { "new" }, google.GetTaskList(list).Select(t => t.Subject));
        }

        [Fact]
        public void DatesKeepTheDateOnlyAndMinValueMeansNone()
        {
            // The time part, 15:30 UTC, has to be dropped, so DueDate reads back as midnight of
            // the same day.
            var task = new GTask { Due = new DateTime(2026, 12, 20, 15, 30, 0, DateTimeKind.Utc) };
            var item = new Google.TaskEx(task, list);
            Assert.Equal(new DateTime(2026, 12, 20), item.DueDate);

            // Assigning MinValue must clear the underlying Google fields to null rather than store
            // the year-one date.
            item.DueDate = DateTime.MinValue;
            item.DateCompleted = DateTime.MinValue;
            Assert.Null(task.Due);
            Assert.Null(task.Completed);
            // With no title and both dates cleared, the task counts as empty.
            Assert.True(item.IsEmpty());
        }
    }
}
