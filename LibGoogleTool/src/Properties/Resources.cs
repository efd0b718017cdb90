/*
 * Gives typed access to this library's localized strings and images. A single ResourceManager is
 * created on first use, and every property looks up the key named after it. Each lookup uses
 * Culture, which is null unless set; null means the thread's current UI culture. Several strings
 * are format templates that callers fill through String.Format, so their placeholders have to
 * match the arguments those callers pass.
 */
namespace LibGoogleTool.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first access and reused afterwards; no lock is taken.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LibGoogleTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Applies to all later lookups through every property below, in all threads.
                resourceCulture = value;
            }
        }

        public static string msg_LabelSyncCount {
            get {
                return ResourceManager.GetString("msg_LabelSyncCount", resourceCulture);
            }
        }

        public static string msg_GoogleAuthError {
            get {
                return ResourceManager.GetString("msg_GoogleAuthError", resourceCulture);
            }
        }

        /// <summary>
        /// Filled with the label name as {0} by GoogleLabelNotFoundException. A placeholder above
        /// {0} would make String.Format throw FormatException. The three label and folder messages
        /// below follow the same rule.
        /// </summary>
        public static string msg_GoogleLabelNotFound {
            get {
                return ResourceManager.GetString("msg_GoogleLabelNotFound", resourceCulture);
            }
        }

        public static string msg_GoogleLabelDuplicated {
            get {
                return ResourceManager.GetString("msg_GoogleLabelDuplicated", resourceCulture);
            }
        }

        public static string msg_OutlookLabelNotFound {
            get {
                return ResourceManager.GetString("msg_OutlookLabelNotFound", resourceCulture);
            }
        }

        public static string msg_OutlookLabelDuplicated {
            get {
                return ResourceManager.GetString("msg_OutlookLabelDuplicated", resourceCulture);
            }
        }

        public static string msg_KB2468871 {
            get {
                return ResourceManager.GetString("msg_KB2468871", resourceCulture);
            }
        }

        /// <summary>
        /// Check formats this with the product ID as {0} and the purchase URL as {1}.
        /// </summary>
        public static string msg_LicenseExpired {
            get {
                return ResourceManager.GetString("msg_LicenseExpired", resourceCulture);
            }
        }

        /// <summary>
        /// Formatted with the newer server version as {0} when the update prompt is shown.
        /// </summary>
        public static string msg_NewVersion {
            get {
                return ResourceManager.GetString("msg_NewVersion", resourceCulture);
            }
        }

        public static string msg_LatestVersion {
            get {
                return ResourceManager.GetString("msg_LatestVersion", resourceCulture);
            }
        }

        public static string msg_UpdateServerError {
            get {
                return ResourceManager.GetString("msg_UpdateServerError", resourceCulture);
            }
        }

        public static string msg_NetWait {
            get {
                return ResourceManager.GetString("msg_NetWait", resourceCulture);
            }
        }

        /// <summary>
        /// The about dialog formats this with the assembly version as {0}.
        /// </summary>
        public static string msg_Version {
            get {
                return ResourceManager.GetString("msg_Version", resourceCulture);
            }
        }

        /// <summary>
        /// GetObject returns an object, which is cast to Bitmap; the cast requires the stored
        /// resource to be an image.
        /// </summary>
        public static System.Drawing.Bitmap syncBoth {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("syncBoth", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap syncDown {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("syncDown", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap syncUp {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("syncUp", resourceCulture)));
            }
        }
    }
}
