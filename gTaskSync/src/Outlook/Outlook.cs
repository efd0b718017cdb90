/*
 * Finds Outlook task folders and reads their items into TaskEx lists, working through the
 * inherited oNameSpace field. GetTaskFolderList walks every folder tree recursively, keeps the
 * folders whose default item type is task, skips Deleted Items, and appends the To-Do folder last.
 * GetTaskFolder picks one of these folders by full path, and GetTaskList turns the saved task and
 * mail items of a folder into TaskEx objects.
 */
using log4net;
using LibGoogleTool;
using Microsoft.Office.Interop.Outlook;
using Reflection = System.Reflection;

namespace gTaskSync.Outlook {
    public class Outlook : OutlookBase<Outlook> {
        /// <summary>
        /// Private, so code outside this class cannot create instances with new.
        /// </summary>
        private Outlook(){
        }

        public TaskExList<TaskEx> GetTaskList(MAPIFolder folder) {
            var r = new TaskExList<TaskEx>();
            foreach (var item in folder.Items) {
                // Items that are neither tasks nor mail are skipped, as are items whose Saved is
                // false.
                if (item is _TaskItem taskItem) {
                    if (taskItem.Saved) {
                        var task = new TaskEx(taskItem);
                        r.Add(task);
                    }
                } else if (item is _MailItem mailItem) {
                    if (mailItem.Saved) {
                        var task = new TaskEx(mailItem);
                        r.Add(task);
                    }
                }
            }
            return r;
        }

        public MAPIFolder GetDefaultFolder() {
            return oNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderTasks);
        }

        public MAPIFolder GetDefaultFolderToDo() {
            try {
                return oNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderToDo);
            } catch (System.Exception e) {
                // A failure is logged and then reported to the caller as null, which
                // GetTaskFolderList checks for.
                logger.Error("GetDefaultFolderToDo was error.", e);
            }
            return null;
        }

        public MAPIFolder GetTaskFolder(string name) {
            foreach (var folder in GetTaskFolderList()) {
                // The name must equal the full folder path exactly, not just the display name; if
                // two folders matched, the first in walk order would win, and the To-Do folder
                // comes last.
                if (folder.FolderPath == name) {
                    return folder;
                }
            }
            throw new OtulookLabelNotFoundException(name);
        }

        public MAPIFolder MakeTaskLabel(string name) {
            // Only the last path segment is used, and the folder is always added under the default
            // Tasks folder; a name ending in Tasks\Home creates a folder named Home there,
            // whatever parent the path names.
            return GetDefaultFolder().Folders.Add(System.IO.Path.GetFileName(name), Reflection.Missing.Value);
        }

        public System.Collections.Generic.List<MAPIFolder> GetTaskFolderList() {
            var list = getTaskFolderList(oNameSpace.Folders);
            var toDo = GetDefaultFolderToDo();
            if (toDo != null) {
                list.Add(toDo);
            }
            return list;
        }

        private System.Collections.Generic.List<MAPIFolder> getTaskFolderList(Folders folders) {
            var list = new System.Collections.Generic.List<MAPIFolder>();
            foreach (Folder f in folders) {
                try {
                    // This skips Deleted Items together with everything below it; a folder whose
                    // access throws is dropped along with its whole subtree.
                    if (f.FolderPath != oNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems).FolderPath) {
                        // Each task folder is listed before its subfolders, and non-task folders
                        // are still searched so that task folders nested under them are found.
                        if (f.DefaultItemType == OlItemType.olTaskItem) {
                            list.Add(f);
                            list.AddRange(getTaskFolderList(f.Folders));
                        } else {
                            list.AddRange(getTaskFolderList(f.Folders));
                        }
                    }
                } catch (System.Exception) {
                }
            }
            return list;
        }

        private static readonly ILog logger = LogManager.GetLogger(Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
