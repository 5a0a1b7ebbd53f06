/*
 * Builds the support window in code. The brand logo sits in an 80-pixel strip on the left, and a
 * read-only text box shows sw.log, read once at construction from the current directory, or a
 * placeholder when that file is absent.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PrisaTor.util;

namespace PrisaTor.view
{
    /// <summary>
    /// Help for the user: the brand's logo and the program's own log, sw.log, to send to support.
    /// </summary>
    public class frmSupport : Form
    {
        private TextBox tbLog = new TextBox();

        public frmSupport()
        {
            Text = "Support";
            Icon = BrandUtil.getIcon();
            ClientSize = new Size(480, 300);
            StartPosition = FormStartPosition.CenterParent;

            PictureBox pbLogo = new PictureBox();
            pbLogo.Image = BrandUtil.getLogo();
            pbLogo.Dock = DockStyle.Left;
            pbLogo.Width = 80;
            pbLogo.SizeMode = PictureBoxSizeMode.CenterImage;

            tbLog.Multiline = true;
            tbLog.ReadOnly = true;
            tbLog.ScrollBars = ScrollBars.Both;
            tbLog.Dock = DockStyle.Fill;
            tbLog.Text = File.Exists("sw.log") ? File.ReadAllText("sw.log") : "no log yet";

            // WinForms docks the last-added control first, so the logo takes its left strip before
            // the text box fills what remains.
            Controls.Add(tbLog);
            Controls.Add(pbLogo);
        }
    }
}
