/*
 * Shows a warning box whenever the runtime is older than 4.0.30319.17929 and the registry has no
 * KB2468871 key under the Client Profile updates. Nothing is stored, so every call checks again.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LibGoogleTool
{
    public class Util
    {
        /// <summary>
        /// .NET Framework 4.5 未満で KB2468871 が未インストールなら、その旨を知らせる.
        /// </summary>
        public static void CheckInstalled_KB2468871()
        {
            // Runtime versions at or above this build return without reading the registry.
            if (Environment.Version >= new Version(4, 0, 30319, 17929)) {
                return;
            }
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Updates\Microsoft .NET Framework 4 Client Profile\KB2468871")) {
                if (key == null) {
                    MessageBoxEx.Show(Properties.Resources.msg_KB2468871, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
