using System;
using System.Reflection;
using System.Windows.Forms;

namespace LibGoogleTool
{
    /// <summary>
    /// 製品名をタイトルに持つメッセージボックス.
    /// </summary>
    public class MessageBoxEx
    {
        public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, AssemblyAccesor.Product, buttons, icon);
        }
    }

    /// <summary>
    /// 実行中の製品のアセンブリ情報.
    /// </summary>
    public class AssemblyAccesor
    {
        /// <summary>
        /// GetEntryAssembly returns null in some hosts, such as a designer or a test runner; in
        /// that case this library's own assembly supplies the attributes.
        /// </summary>
        private static Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(AssemblyAccesor).Assembly;

        public static string Product
        {
            get { return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product; }
        }

        public static Version Version
        {
            get { return assembly.GetName().Version; }
        }

        public static string Copyright
        {
            get { return ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute))).Copyright; }
        }
    }
}
