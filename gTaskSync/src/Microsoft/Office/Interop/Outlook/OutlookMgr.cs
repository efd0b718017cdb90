/*
 * Declares local COM interop views of the Outlook object model: the enums and interfaces that
 * gTaskSync.Outlook uses to reach the namespace, walk folders, enumerate items, and read or write
 * task and flagged-mail fields. Each interface is matched to its Outlook COM type by its Guid, and
 * each member carries the DispId of its Outlook counterpart. TypeIdentifier marks the types as
 * equivalent to the same-named types of the Outlook interop assembly. Folder, Folders and Items
 * reuse the Guids of MAPIFolder, _Folders and _Items, so a cast between the two types of each pair
 * succeeds.
 */
namespace Microsoft.Office.Interop.Outlook {
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Reflection;

    #pragma warning disable 1591

    /// <summary>
    /// The values cross COM as plain integers, so they must equal Outlook's own numbers and cannot
    /// be renumbered; _MailItem.FlagStatus reads and writes them.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlFlagStatus")]
    public enum OlFlagStatus {
        olNoFlag = 0,
        olFlagComplete = 1,
        olFlagMarked = 2
    }

    /// <summary>
    /// CreateItem returns a plain IDispatch object, which must be cast to the item interface that
    /// matches ItemType; GetNamespace returns the _NameSpace through which every folder is reached.
    /// </summary>
    [Guid("00063001-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface _Application {
        [DispId(266)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateItem([In] OlItemType ItemType);

        [DispId(272)]
        [return: MarshalAs(UnmanagedType.Interface)]
        _NameSpace GetNamespace([In][MarshalAs(UnmanagedType.BStr)] string Type);
    }

    /// <summary>
    /// Only three default folders are declared, and each value is passed unchanged to
    /// GetDefaultFolder, so it must equal Outlook's number for that folder.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlDefaultFolders")]
    public enum OlDefaultFolders {
        olFolderDeletedItems = 3,
        olFolderTasks = 13,
        olFolderToDo = 28
    }

    /// <summary>
    /// The members have no explicit values, so they count up from 0: olMailItem is 0, olTaskItem is
    /// 3 and olDistributionListItem is 7. Inserting or reordering a member shifts every later value
    /// and changes what CreateItem creates and what DefaultItemType comparisons match.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
    public enum OlItemType {
        olMailItem,
        olAppointmentItem,
        olContactItem,
        olTaskItem,
        olJournalItem,
        olNoteItem,
        olPostItem,
        olDistributionListItem
    }

    /// <summary>
    /// The folder walk in Outlook.cs uses DefaultItemType to decide whether a folder holds tasks,
    /// uses FolderPath to spot Deleted Items and to match names in GetTaskFolder, and recurses
    /// through Folders.
    /// </summary>
    [TypeIdentifier]
    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    public interface MAPIFolder {
        OlItemType DefaultItemType {
            [DispId(12550)]
            get;
        }

        Folders Folders {
            [DispId(8451)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        Items Items {
            [DispId(12544)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        string FolderPath {
            [DispId(64120)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    /// <summary>
    /// Folders gives the top-level folders where the recursive folder walk starts.
    /// </summary>
    [TypeIdentifier]
    [Guid("00063002-0000-0000-C000-000000000046")]
    [ComImport]
    public interface _NameSpace {
        Folders Folders {
            [DispId(8451)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(8459)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MAPIFolder GetDefaultFolder([In] OlDefaultFolders FolderType);
    }

    /// <summary>
    /// Body, EntryID, LastModificationTime, Saved, Subject, Delete and Save carry the same DispIds
    /// as on _MailItem, and DueDate, StartDate and DateCompleted share theirs with _MailItem's
    /// TaskDueDate, TaskStartDate and TaskCompletedDate. This lets task items and flagged mail be
    /// handled alike.
    /// </summary>
    [TypeIdentifier]
    [Guid("00063035-0000-0000-C000-000000000046")]
    [ComImport]
    public interface _TaskItem {
        object Parent {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [DispId(61441)]
            get;
        }

        string Body {
            [DispId(37120)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(37120)]
            set;
        }


        string EntryID {
            [DispId(61470)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        DateTime LastModificationTime {
            [DispId(12296)]
            get;
        }

        bool Saved {
            [DispId(61603)]
            get;
        }

        string Subject {
            [DispId(55)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(55)]
            set;
        }

        [DispId(61514)]
        void Delete();

        /// <summary>
        /// The result comes back as a plain IDispatch object rather than as _TaskItem.
        /// </summary>
        [DispId(61492)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Move([In][MarshalAs(UnmanagedType.Interface)] MAPIFolder DestFldr);

        [DispId(61512)]
        void Save();

        bool Complete {
            [DispId(33052)]
            get;
            [param: In]
            [DispId(33052)]
            set;
        }

        DateTime DateCompleted {
            [DispId(33039)]
            get;
            [param: In]
            [DispId(33039)]
            set;
        }

        DateTime DueDate {
            [DispId(33029)]
            get;
            [param: In]
            [DispId(33029)]
            set;
        }

        DateTime StartDate {
            [DispId(33028)]
            get;
            [param: In]
            [DispId(33028)]
            set;
        }
    }

    /// <summary>
    /// Deriving from IEnumerable lets getTaskFolderList walk subfolders with foreach. In Add, Type
    /// is marshalled as a VARIANT, and MakeTaskLabel omits it by passing Missing.Value.
    /// </summary>
    [DefaultMember("Item")]
    [Guid("00063040-0000-0000-c000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface _Folders : IEnumerable {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(95)]
        MAPIFolder Add([In][MarshalAs(UnmanagedType.BStr)] string Name, [Optional][In][MarshalAs(UnmanagedType.Struct)] object Type);
    }

    /// <summary>
    /// This is the type that MAPIFolder.Folders and _NameSpace.Folders return.
    /// </summary>
    [ComImport]
    [Guid("00063040-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Folders : _Folders {
    }

    /// <summary>
    /// Because it shares MAPIFolder's Guid and derives from it, the foreach in getTaskFolderList
    /// can cast each enumerated object to Folder and still pass it wherever MAPIFolder is expected.
    /// </summary>
    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Folder : MAPIFolder {
    }

    /// <summary>
    /// Deriving from IEnumerable lets the items of a folder be walked with foreach.
    /// </summary>
    [DefaultMember("Item")]
    [Guid("00063041-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface _Items : IEnumerable {
    }

    /// <summary>
    /// This is the type of MAPIFolder.Items, which GetTaskList enumerates with foreach.
    /// </summary>
    [ComImport]
    [Guid("00063041-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Items : _Items {
    }

    /// <summary>
    /// This lets mail items found in a task folder be read as tasks. FlagStatus holds one of the
    /// OlFlagStatus values, and the Task* dates hold the schedule.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("00063034-0000-0000-C000-000000000046")]
    public interface _MailItem {

        string Body {
            [DispId(37120)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(37120)]
            set;
        }


        string EntryID {
            [DispId(61470)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        DateTime LastModificationTime {
            [DispId(12296)]
            get;
        }

        bool Saved {
            [DispId(61603)]
            get;
        }

        string Subject {
            [DispId(55)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(55)]
            set;
        }

        [DispId(61514)]
        void Delete();

        [DispId(61512)]
        void Save();


        OlFlagStatus FlagStatus {
            [DispId(4240)]
            get;
            [param: In]
            [DispId(4240)]
            set;
        }
        
        DateTime TaskDueDate {
            [DispId(33029)]
            get;
            [param: In]
            [DispId(33029)]
            set;
        }

        DateTime TaskStartDate {
            [DispId(33028)]
            get;
            [param: In]
            [DispId(33028)]
            set;
        }

        DateTime TaskCompletedDate {
            [DispId(33039)]
            get;
            [param: In]
            [DispId(33039)]
            set;
        }
    }
#pragma warning restore 1591
}
