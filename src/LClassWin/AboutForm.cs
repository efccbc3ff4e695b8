/*
 * Builds a fixed-size About dialog that is centred on its owner and hidden from the taskbar. It
 * shows the product name, the running product version and the licence type held by the application
 * shell.
 */
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application.Licensing;

namespace LClassWin
{
    using LClassApp = BRASATEC.Application.BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>;

    /// <summary>
    /// Help > About: the product, its version and the licence in force.
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            Text = "About " + new LClassAppInfo().ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);

            // The product name comes from a new LClassAppInfo, and the licence type is read once,
            // when the form is built.
            Label lbInfo = new Label()
            {
                Location = new Point(12, 12),
                Size = new Size(336, 70),
                Text = string.Format("{0}\nVersion {1}\nLicence: {2}", new LClassAppInfo().ProductName, Application.ProductVersion, LClassApp.LicenseInfo.LicenseType)
            };
            Button btOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 95) };
            Controls.AddRange(new Control[] { lbInfo, btOK });
            AcceptButton = btOK;
            // OK serves as both accept and cancel button, so Enter and Esc both close the dialog
            // with DialogResult.OK.
            CancelButton = btOK;
        }
    }
}
