namespace gTaskSync.Outlook {
    using Microsoft.Office.Interop.Outlook;
using System;
    
    /// <summary>
    /// Maps the client's 4501-01-01 date to DateTime.MinValue when reading, and maps it back when
    /// writing.
    /// </summary>
    internal class Util {
        public static System.DateTime ParseDateTimeForGet(System.DateTime target) {
            return target == initDate ? System.DateTime.MinValue : target;
        }

        public static System.DateTime ParseDateTimeForSet(System.DateTime target) {
            return target == System.DateTime.MinValue ? initDate : target;
        }

        private static System.DateTime initDate = new System.DateTime(4501, 1, 1);
    }
}
