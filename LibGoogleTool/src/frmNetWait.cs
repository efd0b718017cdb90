/*
 * Shows a small modal wait window while an action runs on a thread-pool task, then closes the
 * window and rethrows any failure on the calling thread.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LibGoogleTool
{
    /// <summary>
    /// 通信中の待ち画面.
    /// </summary>
    public class frmNetWait : Form
    {
        private Label lblMessage;

        public frmNetWait(Icon icon)
        {
            InitializeComponent();
            this.Icon = icon;
            this.Text = AssemblyAccesor.Product;
        }

        /// <summary>
        /// 画面を表示したまま action を別スレッドで実行し、終わったら閉じる. action の例外は呼出元に投げ直す.
        /// </summary>
        public void Execute(Action action)
        {
            Exception error = null;
            // The task starts only on Shown, so the window handle already exists when the
            // continuation later calls BeginInvoke from a pool thread.
            this.Shown += (sender, e) => Task.Factory.StartNew(action).ContinueWith(t =>
            {
                if (t.Exception != null) {
                    // Unwraps the AggregateException and keeps its first inner exception.
                    error = t.Exception.InnerException;
                }
                // Close has to run on the UI thread; closing the window ends ShowDialog below.
                this.BeginInvoke(new Action(this.Close));
            });
            this.ShowDialog();
            if (error != null) {
                // Capture keeps the action's original stack trace when the exception is rethrown.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.SuspendLayout();
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.Text = Properties.Resources.msg_NetWait;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.ClientSize = new Size(260, 70);
            this.ControlBox = false;
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
