/*
 * Opens Outlook through COM and its MAPI namespace in the protected constructor, which
 * SingletonBase calls on the first GetInstance. The fields are static per closed type, so
 * ClearInstance followed by GetInstance replaces the connection for everyone who reads them.
 */
using LibGoogleTool;
using Microsoft.Office.Interop.Outlook;

namespace gTaskSync.Outlook {
    /// <summary>
    /// Outlook への接続. インスタンスを作るたびに Outlook.Application を作り直す.
    /// </summary>
    public class OutlookBase<T> : SingletonBase<T> where T : class {
        public static _Application oApp;
        protected static _NameSpace oNameSpace;

        protected OutlookBase() {
            oApp = (_Application)Microsoft.VisualBasic.Interaction.CreateObject("Outlook.Application");
            oNameSpace = oApp.GetNamespace("MAPI");
        }

        /// <summary>
        /// Outlook が応答しなくなっていれば false.
        /// </summary>
        public bool IsActive() {
            try {
                // Any COM failure, such as Outlook having been closed, is caught and reported as
                // false.
                return oNameSpace.Folders != null;
            } catch (System.Exception) {
                return false;
            }
        }
    }
}
