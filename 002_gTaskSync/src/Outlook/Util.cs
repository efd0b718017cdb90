namespace gTaskSync.Outlook {
    using Microsoft.Office.Interop.Outlook;
using System;
    
    /// <summary>
    /// Maps the client's 4501-01-01 date to DateTime(0) when reading, and maps it back when
    /// writing.
    /// </summary>
    internal class Util {
        public static System.DateTime ParseDateTimeForGet(System.DateTime target) {
            return target == initDate ? new System.DateTime(0) : target;
        }

        public static System.DateTime ParseDateTimeForSet(System.DateTime target) {
            return target == new System.DateTime(0) ? initDate : target;
        }

        private static System.DateTime initDate = new System.DateTime(4501, 1, 1);
    }
}
