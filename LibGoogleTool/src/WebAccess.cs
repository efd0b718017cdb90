/*
 * Reports the machine, user, version and install date to the update server, then reads a
 * plain-text reply: line one is the newest version and line two an install date in yyyyMMdd. The
 * method returns the earlier of the passed date and the server date, and offers to open the
 * download page when a newer version exists. BackGround suppresses the error and up-to-date boxes
 * but still asks about a newer version.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace LibGoogleTool
{
    /// <summary>
    /// 更新サーバーへのアクセス.
    /// </summary>
    public class WebAccess
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum MessageFlag
        {
            Normal,
            BackGround,
        }

        /// <summary>
        /// 最新バージョンを確認し、新しければダウンロードページを開くか尋ねる.
        /// </summary>
        /// <returns>サーバーの記録したインストール日と installDate の早い方</returns>
        public static DateTime UpdateAccessCheckUpdate(MessageFlag flag, DateTime installDate, string url_Download)
        {
            var ret = installDate;
            string[] lines;
            try {
                string cgiName = Installer1.baseUrl + AssemblyAccesor.Product + "_accessUpdate.cgi";
                string parameters = "?PCName=" + Uri.EscapeUriString(Environment.MachineName) + "&UserName=" + Uri.EscapeUriString(Environment.UserName)
                    + "&Version=" + Uri.EscapeUriString(AssemblyAccesor.Version.ToString()) + "&InstallDate=" + installDate.ToString("yyyyMMdd");
                using (var client = new WebClient()) {
                    // Splitting on both CR and LF with empty entries removed accepts CRLF or LF
                    // replies, and the indexes below count only non-blank lines.
                    lines = client.DownloadString(cgiName + parameters).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                }
            } catch (Exception e) {
                logger.Error("UpdateAccessCheckUpdate", e);
                if (flag == MessageFlag.Normal) {
                    MessageBoxEx.Show(Properties.Resources.msg_UpdateServerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // On any network or server failure, the install date comes back unchanged.
                return ret;
            }

            DateTime serverDate;
            // A server date earlier than installDate replaces it. An equal or later date, or a
            // missing or unparsable line, leaves it as passed.
            if (lines.Length > 1 && DateTime.TryParseExact(lines[1].Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out serverDate) && serverDate < installDate) {
                ret = serverDate;
            }

            Version newest;
            // Versions compare field by field, so 1.10.0 counts as newer than 1.9.0. A missing or
            // unparsable first line falls through to the else branch, as if no update existed.
            if (lines.Length > 0 && Version.TryParse(lines[0].Trim(), out newest) && newest > AssemblyAccesor.Version) {
                logger.Info(String.Format("New version {0}", newest));
                if (MessageBoxEx.Show(String.Format(Properties.Resources.msg_NewVersion, newest), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes) {
                    try {
                        Process.Start(url_Download);
                    } catch (Exception e) {
                        // A failure to open the download page is only logged.
                        logger.Error("Open " + url_Download, e);
                    }
                }
            } else if (flag == MessageFlag.Normal) {
                MessageBoxEx.Show(Properties.Resources.msg_LatestVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ret;
        }
    }
}
