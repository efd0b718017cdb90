/*
 * Decides whether the program may run: a stored key equal to the subclass's Pid2Key for this
 * machine's product ID, or a day still inside the trial window, lets Check return. Otherwise the
 * user is asked for a key, which is saved on a match; a mismatch ends in LicenseExpiredException.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.VisualBasic;

namespace LibGoogleTool
{
    /// <summary>
    /// 試用期間とライセンスキーの確認.
    /// </summary>
    public abstract class LicenseBase
    {
        private const string pidChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        private int tryIntervalDate;
        private DateTime installDate;
        private string purchaseUrl;

        protected LicenseBase(int tryIntervalDate, DateTime installDate, string purchaseUrl)
        {
            this.tryIntervalDate = tryIntervalDate;
            this.installDate = installDate;
            this.purchaseUrl = purchaseUrl;
        }

        /// <summary>
        /// プロダクトIDからライセンスキーを求める.
        /// </summary>
        public abstract string Pid2Key(string pid);

        /// <summary>
        /// このマシンとユーザーの 16 文字のプロダクトID.
        /// </summary>
        public string ProductId
        {
            get
            {
                byte[] hash;
                using (var sha = SHA256.Create()) {
                    hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName));
                }
                var pid = new StringBuilder();
                for (int i = 0; i < 16; i++) {
                    pid.Append(pidChars[hash[i] % pidChars.Length]);
                }
                return pid.ToString();
            }
        }

        /// <summary>
        /// 登録済みか試用期間内なら戻る. 期限切れならキーを尋ね、正しくなければ LicenseExpiredException.
        /// </summary>
        public void Check()
        {
            string pid = ProductId;
            if (Properties.Settings.Default.LicenseKey == Pid2Key(pid)) {
                return;
            }
            // The trial ends at midnight of install day plus tryIntervalDate. With 30, day 29
            // after install still returns here, and day 30 reaches the prompt.
            if (DateTime.Today < installDate.Date.AddDays(tryIntervalDate)) {
                return;
            }

            string key = Interaction.InputBox(String.Format(Properties.Resources.msg_LicenseExpired, pid, purchaseUrl), AssemblyAccesor.Product, "", -1, -1);
            // The entry is trimmed before the comparison and stored trimmed, so spaces around a
            // pasted key are accepted. After the save, the first test above matches on later runs.
            if (key.Trim() == Pid2Key(pid)) {
                Properties.Settings.Default.LicenseKey = key.Trim();
                Properties.Settings.Default.Save();
                return;
            }
            throw new LicenseExpiredException();
        }
    }
}
