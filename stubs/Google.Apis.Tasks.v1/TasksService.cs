// Stand-in for the NuGet package Google.Apis.Tasks.v1 and the online Google Tasks service:
// the user's task lists live in one JSON file ($GTASKSYNC_GOOGLE_DATA, default
// <LocalApplicationData>/gTaskSync-standin/google-tasks.json), read on each Execute, written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Google.Apis.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Task = Google.Apis.Tasks.v1.Data.Task;
using TaskList = Google.Apis.Tasks.v1.Data.TaskList;

namespace Google.Apis.Tasks.v1
{
    public class TasksService
    {
        public static class Scope
        {
            public const string Tasks = "https://www.googleapis.com/auth/tasks";
        }

        /// <summary>
        /// The initializer is ignored here: no credentials, application name or HTTP client are
        /// used, and no request reaches the network, unlike the real service, which sends each
        /// request to the Google Tasks web API.
        /// </summary>
        public TasksService(BaseClientService.Initializer initializer) { }

        public TasklistsResource Tasklists { get; } = new TasklistsResource();
        public TasksResource Tasks { get; } = new TasksResource();
    }

    public class Request<T>
    {
        internal Func<T> Run;
        public T Execute() => Run();
    }

    public class TasklistsResource
    {
        static Request<T> R<T>(Func<Store.Db, T> f) => new Request<T> { Run = () => Store.Do(f) };

        public Request<Data.TaskLists> List() => R(db =>
        {
            // When the file holds no lists, this stub creates a "My Tasks" list on the first List
            // call or "@default" lookup and writes it out; in the real service the account's
            // default list already exists.
            Store.Default(db);
            return new Data.TaskLists { Items = db.Lists.Select(Store.Out).ToList() };
        });

        public Request<TaskList> Get(string tasklist) => R(db => Store.Out(Store.List(db, tasklist)));

        public Request<TaskList> Insert(TaskList body) => R(db =>
        {
            var l = new Store.L { Id = Store.NewId(), Title = body.Title };
            db.Lists.Add(l);
            db.Changed = true;
            return Store.Out(l);
        });
    }

    public class TasksResource
    {
        public class ListRequest : Request<Data.Tasks>
        {
            public long? MaxResults { get; set; }
            public bool? ShowCompleted { get; set; }
            public string PageToken { get; set; }
        }

        static Request<T> R<T>(Func<Store.Db, T> f) => new Request<T> { Run = () => Store.Do(f) };

        public ListRequest List(string tasklist)
        {
            var r = new ListRequest();
            r.Run = () => Store.Do(db =>
            {
                var all = Store.List(db, tasklist).Tasks.Where(t => r.ShowCompleted != false || t.Status != "completed").ToList();
                // Page tokens in this stub are plain decimal offsets into the filtered list, so a
                // token not made here makes int.Parse throw; the real service hands out opaque
                // tokens.
                int start = r.PageToken == null ? 0 : int.Parse(r.PageToken);
                int n = (int)Math.Min(r.MaxResults ?? 20, 100);
                var page = all.Skip(start).Take(n).Select(Store.Copy).ToList();
                return new Data.Tasks
                {
                    Items = page.Count > 0 ? page : null,
                    NextPageToken = start + n < all.Count ? (start + n).ToString() : null,
                };
            });
            return r;
        }

        public Request<Task> Get(string tasklist, string task) => R(db => Store.Copy(Store.Find(Store.List(db, tasklist), task)));

        public Request<Task> Insert(Task body, string tasklist) => R(db =>
        {
            var l = Store.List(db, tasklist);
            var t = Store.Stamp(Store.Copy(body));
            t.Id = Store.NewId();
            l.Tasks.Add(t);
            db.Changed = true;
            return Store.Copy(t);
        });

        public Request<Task> Update(Task body, string tasklist, string task) => R(db =>
        {
            var l = Store.List(db, tasklist);
            var t = Store.Stamp(Store.Copy(body));
            t.Id = task;
            l.Tasks[l.Tasks.IndexOf(Store.Find(l, task))] = t;
            db.Changed = true;
            return Store.Copy(t);
        });

        public Request<string> Delete(string tasklist, string task) => R(db =>
        {
            var l = Store.List(db, tasklist);
            l.Tasks.Remove(Store.Find(l, task));
            db.Changed = true;
            return "";
        });
    }

    static class Store
    {
        internal class Db
        {
            public List<L> Lists = new List<L>();
            [JsonIgnore] public bool Changed;
        }

        internal class L : TaskList
        {
            [JsonProperty(Order = 1)] public List<Task> Tasks = new List<Task>();
        }

        static readonly object Gate = new object();
        static readonly JsonSerializerSettings S = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented,
        };

        static string FilePath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GTASKSYNC_GOOGLE_DATA");
                return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "gTaskSync-standin", "google-tasks.json") : p;
            }
        }

        internal static T Do<T>(Func<Db, T> f)
        {
            lock (Gate)
            {
                var path = FilePath;
                var db = (File.Exists(path) ? JsonConvert.DeserializeObject<Db>(File.ReadAllText(path), S) : null) ?? new Db();
                var r = f(db);
                if (db.Changed)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    File.WriteAllText(path, JsonConvert.SerializeObject(db, S));
                }
                return r;
            }
        }

        internal static string NewId() => Guid.NewGuid().ToString("N");

        static GoogleApiException NotFound() =>
            new GoogleApiException("tasks", "Not Found") { HttpStatusCode = HttpStatusCode.NotFound };

        internal static L Default(Db db)
        {
            if (db.Lists.Count == 0)
            {
                db.Lists.Add(new L { Id = NewId(), Title = "My Tasks" });
                db.Changed = true;
            }
            return db.Lists[0];
        }

        internal static L List(Db db, string id) =>
            id == "@default" ? Default(db) : db.Lists.FirstOrDefault(l => l.Id == id) ?? throw NotFound();

        internal static Task Find(L l, string id) => l.Tasks.FirstOrDefault(t => t.Id == id) ?? throw NotFound();

        internal static TaskList Out(L l) => new TaskList { Id = l.Id, Title = l.Title };

        internal static Task Copy(Task t) => JsonConvert.DeserializeObject<Task>(JsonConvert.SerializeObject(t, S), S);

        internal static Task Stamp(Task t)
        {
            t.Updated = DateTime.UtcNow;
            if (t.Status == null) t.Status = "needsAction";
            if (t.Status == "needsAction") t.Completed = null;
            else if (t.Status == "completed" && t.Completed == null) t.Completed = t.Updated;
            return t;
        }
    }
}

namespace Google.Apis.Tasks.v1.Data
{
    public class Task
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Notes { get; set; }
        public string Status { get; set; }
        public DateTime? Completed { get; set; }
        public DateTime? Due { get; set; }
        public DateTime? Updated { get; set; }
    }

    public class TaskList
    {
        public string Id { get; set; }
        public string Title { get; set; }
    }

    public class TaskLists
    {
        public IList<TaskList> Items { get; set; }
    }

    public class Tasks
    {
        public IList<Task> Items { get; set; }
        public string NextPageToken { get; set; }
    }
}
