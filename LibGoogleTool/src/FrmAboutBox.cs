using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace LibGoogleTool
{
    /// <summary>
    /// バージョン情報画面.
    /// </summary>
    public class FrmAboutBox : Form
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Label lblProduct;
        private Label lblVersion;
        private Label lblCopyright;
        private LinkLabel lnkHomepage;
        private Button btnOK;

        public FrmAboutBox(string homepageUrl)
        {
            // Must run first, because it creates the labels that the following lines fill.
            InitializeComponent();
            this.Text = AssemblyAccesor.Product;
            this.lblProduct.Text = AssemblyAccesor.Product;
            this.lblVersion.Text = String.Format(Properties.Resources.msg_Version, AssemblyAccesor.Version);
            this.lblCopyright.Text = AssemblyAccesor.Copyright;
            this.lnkHomepage.Text = homepageUrl;
        }

        private void lnkHomepage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try {
                Process.Start(this.lnkHomepage.Text);
            } catch (Exception ex) {
                logger.Error("Open " + this.lnkHomepage.Text, ex);
            }
        }

        private void InitializeComponent()
        {
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.lblCopyright = new Label();
            this.lnkHomepage = new LinkLabel();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblProduct.Font = new Font(this.Font, FontStyle.Bold);
            this.lblProduct.SetBounds(12, 12, 336, 20);
            this.lblVersion.SetBounds(12, 36, 336, 20);
            this.lblCopyright.SetBounds(12, 60, 336, 20);
            this.lnkHomepage.SetBounds(12, 84, 336, 20);
            this.lnkHomepage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkHomepage_LinkClicked);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.SetBounds(273, 112, 75, 23);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(360, 147);
            this.Controls.AddRange(new Control[] { this.lblProduct, this.lblVersion, this.lblCopyright, this.lnkHomepage, this.btnOK });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
