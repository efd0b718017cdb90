// Stand-in for Microsoft Outlook, reached by CreateObject("Outlook.Application"): one store "\\Outlook"
// kept in an XML file (GTASKSYNC_OUTLOOK_DATA, default <LocalAppData>/gTaskSync-standin/outlook.xml).
// Mono has no COM, so Marshal.ReleaseComObject throws for these items; the Application installs
// (once) a Lib.Harmony prefix that answers 0 for them, leaving the program's code as it is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using HarmonyLib;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn {
    [ComVisible(true), ProgId("Outlook.Application")]
    public class Application : _Application {
        static Application() {
            new Harmony("OutlookStandIn").Patch(AccessTools.Method(typeof(Marshal), nameof(Marshal.ReleaseComObject)),
                new HarmonyMethod(typeof(Application), nameof(Release)));
        }

        static bool Release(object __0, ref int __result) {
            if (!(__0 is Item)) return true;
            __result = 0;
            return false;
        }

        /// <summary>
        /// ItemType is ignored: every created item is a TaskItem bound to the Tasks folder, whereas
        /// Outlook creates an item of the requested type, such as a MailItem for olMailItem.
        /// </summary>
        public object CreateItem(OlItemType ItemType) => new TaskItem { path = Store.Tasks };

        /// <summary>
        /// Type is ignored here, whereas Outlook supports only "MAPI".
        /// </summary>
        public _NameSpace GetNamespace(string Type) => new NameSpace();
    }

    class NameSpace : _NameSpace {
        public Folders Folders => new FolderList(null);

        /// <summary>
        /// Any folder kind other than tasks and deleted items yields the To-Do List here, whereas
        /// Outlook returns the matching default folder, such as the Inbox or Calendar.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders t) => Store.Folder(
            t == OlDefaultFolders.olFolderTasks ? Store.Tasks : t == OlDefaultFolders.olFolderDeletedItems ? Store.Deleted : Store.ToDo);
    }

    class FolderObj : Folder {
        internal FolderObj(string p, OlItemType t) { FolderPath = p; DefaultItemType = t; }
        public string FolderPath { get; }
        public OlItemType DefaultItemType { get; }
        public Folders Folders => new FolderList(FolderPath);
        public Items Items => new ItemList(FolderPath);
    }

    class FolderList : Folders {
        readonly string path;
        internal FolderList(string p) { path = p; }

        public IEnumerator GetEnumerator() {
            var s = Store.Load();
            return ((path == null ? s.Folders : s.Find(path)?.Folders) ?? new List<FolderData>()).Select(f => f.Obj()).GetEnumerator();
        }

        /// <summary>
        /// The Type argument is ignored and the new folder always takes its parent's item type,
        /// whereas Outlook uses Type when given and falls back to the parent's type only when it is
        /// omitted.
        /// </summary>
        public MAPIFolder Add(string Name, object Type) {
            lock (Store.xs) {
                var s = Store.Load();
                var p = s.Find(path);
                var f = new FolderData { Path = path + "\\" + Name, ItemType = p.ItemType };
                if (p.Folders.Any(x => x.Path == f.Path)) throw new COMException("Cannot create the folder.");
                p.Folders.Add(f);
                s.Write();
                return f.Obj();
            }
        }
    }

    class ItemList : Items {
        readonly string path;
        internal ItemList(string p) { path = p; }

        public IEnumerator GetEnumerator() {
            var s = Store.Load();
            if (path != Store.ToDo) return (s.Find(path)?.Items ?? new List<Item>()).GetEnumerator();
            return s.All(Store.Deleted).SelectMany(f => f.Items.Where(i => f.ItemType == OlItemType.olTaskItem
                ? i is TaskItem : i is MailItem m && m.FlagStatus != OlFlagStatus.olNoFlag)).GetEnumerator();
        }
    }

    [XmlRoot("Store")]
    public class Store {
        [XmlElement("Folder")] public List<FolderData> Folders = new List<FolderData>();

        internal static readonly DateTime None = new DateTime(4501, 1, 1);
        internal const string Root = @"\\Outlook", Tasks = Root + @"\Tasks", Deleted = Root + @"\Deleted Items", ToDo = Root + @"\To-Do List";
        internal static readonly XmlSerializer xs = new XmlSerializer(typeof(Store));
        static string file => Environment.GetEnvironmentVariable("GTASKSYNC_OUTLOOK_DATA") ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "gTaskSync-standin", "outlook.xml");

        internal static Store Load() {
            lock (xs) {
                if (!File.Exists(file)) {
                    var root = new FolderData { Path = Root, ItemType = OlItemType.olMailItem };
                    root.Folders.Add(new FolderData { Path = Tasks, ItemType = OlItemType.olTaskItem });
                    root.Folders.Add(new FolderData { Path = Deleted, ItemType = OlItemType.olMailItem });
                    root.Folders.Add(new FolderData { Path = Root + @"\Inbox", ItemType = OlItemType.olMailItem });
                    new Store { Folders = { root } }.Write();
                }
                Store s;
                using (var r = File.OpenRead(file)) s = (Store)xs.Deserialize(r);
                foreach (var f in s.All(null))
                    foreach (var i in f.Items) { i.path = f.Path; i.saved = true; }
                return s;
            }
        }

        internal void Write() {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (var w = XmlWriter.Create(file, new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize }))
                xs.Serialize(w, this);
        }

        internal IEnumerable<FolderData> All(string skip) => Folders.SelectMany(f => f.All(skip));

        internal FolderData Find(string p) => All(null).FirstOrDefault(f => f.Path == p);

        internal static MAPIFolder Folder(string p) => p == ToDo ? new FolderObj(ToDo, OlItemType.olTaskItem) : Load().Find(p)?.Obj();

        // Stores a copy of the item in folder dest, in place of its stored version, and returns the copy.
        internal static Item Put(Item it, string dest) {
            lock (xs) {
                var s = Load();
                if (it.EntryID == null) it.EntryID = "00000000" + Guid.NewGuid().ToString("N").ToUpper();
                foreach (var f in s.All(null)) f.Items.RemoveAll(i => i.EntryID == it.EntryID);
                var c = it.Copy();
                c.path = dest;
                c.saved = true;
                s.Find(dest).Items.Add(c);
                s.Write();
                return c;
            }
        }
    }

    public class FolderData {
        [XmlAttribute] public string Path;
        [XmlAttribute] public OlItemType ItemType;
        [XmlElement("Folder")] public List<FolderData> Folders = new List<FolderData>();
        [XmlElement("Task", typeof(TaskItem)), XmlElement("Mail", typeof(MailItem))] public List<Item> Items = new List<Item>();

        internal IEnumerable<FolderData> All(string skip) =>
            Path == skip ? Enumerable.Empty<FolderData>() : new[] { this }.Concat(Folders.SelectMany(f => f.All(skip)));

        internal FolderObj Obj() => new FolderObj(Path, ItemType);
    }

    public abstract class Item {
        internal bool saved;
        internal string path;
        string subject = "", body = "";

        protected T S<T>(T v) { saved = false; return v; }

        /// <summary>
        /// EntryID and LastModificationTime have public setters here, unlike Outlook, where both
        /// are read-only.
        /// </summary>
        [XmlAttribute] public string EntryID { get; set; }
        [XmlAttribute] public DateTime LastModificationTime { get; set; } = Store.None;
        [XmlAttribute] public string Subject { get => subject; set => subject = S(value ?? ""); }
        public string Body { get => body; set => body = S(value ?? ""); }
        public bool Saved => saved;
        public object Parent => Store.Folder(path);

        internal Item Copy() => (Item)MemberwiseClone();

        public void Save() {
            LastModificationTime = DateTime.Now;
            saved = true;
            Store.Put(this, path);
        }

        /// <summary>
        /// An unsaved item is left as it is, and an item already in Deleted Items is stored there
        /// again, whereas Outlook deletes such an item permanently.
        /// </summary>
        public void Delete() {
            if (EntryID != null) Store.Put(this, Store.Deleted);
        }

        public object Move(MAPIFolder DestFldr) => Store.Put(this, DestFldr.FolderPath);
    }

    public class TaskItem : Item, _TaskItem {
        bool complete;
        DateTime done = Store.None, due = Store.None, start = Store.None;

        [XmlAttribute] public bool Complete {
            get => complete;
            set {
                complete = S(value);
                if (!value) done = Store.None;
                else if (done == Store.None) done = DateTime.Today;
            }
        }
        [XmlAttribute] public DateTime DateCompleted { get => done; set => done = S(value); }
        [XmlAttribute] public DateTime DueDate { get => due; set => due = S(value); }
        [XmlAttribute] public DateTime StartDate { get => start; set => start = S(value); }
    }

    public class MailItem : Item, _MailItem {
        OlFlagStatus flag;
        DateTime done = Store.None, due = Store.None, start = Store.None;

        [XmlAttribute] public OlFlagStatus FlagStatus { get => flag; set => flag = S(value); }
        [XmlAttribute] public DateTime TaskDueDate { get => due; set => due = S(value); }
        [XmlAttribute] public DateTime TaskStartDate { get => start; set => start = S(value); }
        [XmlAttribute] public DateTime TaskCompletedDate { get => done; set => done = S(value); }
    }
}
