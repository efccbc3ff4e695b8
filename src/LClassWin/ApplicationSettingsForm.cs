/*
 * Edits the application settings through a fixed dialog. The constructor copies the shell's
 * ApplicationSettings into an ApplicationSettingsView. Only the OK click handler copies the view
 * back, so Cancel, Esc or closing the window leave the stored settings as they were. Both the
 * constructor and the handler fetch the settings object from LClassApp.AppSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application.Licensing;
using LClassWin.Controls;

namespace LClassWin
{
    using LClassApp = BRASATEC.Application.BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>;

    /// <summary>
    /// Edit > Preferences: shows the application settings in an ApplicationSettingsView. OK writes
    /// them back to the settings; Cancel leaves the settings as they were.
    /// </summary>
    public class ApplicationSettingsForm : Form
    {
        private ApplicationSettingsView viewSettings = new ApplicationSettingsView();

        public ApplicationSettingsForm()
        {
            Text = "Preferences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            Button btOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button btCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            // The client area is sized from the view: 8 px margin on each side (16 in all), plus
            // 48 px of height for the button row below it.
            ClientSize = new Size(viewSettings.Width + 16, viewSettings.Height + 48);
            viewSettings.Location = new Point(8, 8);
            // Cancel sits 8 px in from the bottom-right corner, with OK 8 px to its left. The
            // bottom-right anchors keep both buttons in the corner if the size changes.
            btCancel.Location = new Point(ClientSize.Width - btCancel.Width - 8, ClientSize.Height - btCancel.Height - 8);
            btOK.Location = new Point(btCancel.Left - btOK.Width - 8, btCancel.Top);
            // The Click handler runs before the modal loop closes the dialog, so the view still
            // holds the user's edits when they are written.
            btOK.Click += new EventHandler(btOK_Click);
            Controls.AddRange(new Control[] { viewSettings, btOK, btCancel });
            AcceptButton = btOK;
            CancelButton = btCancel;

            // Each per-file option is read with its own string key into the view property of the
            // same kind.
            ApplicationSettings oSettings = LClassApp.AppSettings;
            viewSettings.ProjectFolder = oSettings.ProjectFolder;
            viewSettings.CSV = oSettings.GetFileOption("CSV");
            viewSettings.PROB = oSettings.GetFileOption("PROB");
            viewSettings.INDV = oSettings.GetFileOption("INDV");
            viewSettings.LAY = oSettings.GetFileOption("LAY");
            viewSettings.LCU = oSettings.GetFileOption("LCU");
            viewSettings.ID = oSettings.GetFileOption("ID");
            viewSettings.Pxx = oSettings.GetFileOption("PXX");
            viewSettings.LOG = oSettings.GetFileOption("LOG");
            // Font and the startup and update-check choices are passed through unchanged for the
            // view to display.
            viewSettings.Locale = oSettings.CurrentCulture;
            viewSettings.StartupOption = oSettings.StartupOption;
            viewSettings.UpdateCheckOption = oSettings.UpdateCheckOption;
            viewSettings.DataEditorFont = oSettings.DataEditorFont;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            ApplicationSettings oSettings = LClassApp.AppSettings;
            // Every field is written back even if it is unchanged, so OK always makes the stored
            // values match what the view shows.
            oSettings.ProjectFolder = viewSettings.ProjectFolder;
            oSettings.SetFileOption("CSV", viewSettings.CSV);
            oSettings.SetFileOption("PROB", viewSettings.PROB);
            oSettings.SetFileOption("INDV", viewSettings.INDV);
            oSettings.SetFileOption("LAY", viewSettings.LAY);
            oSettings.SetFileOption("LCU", viewSettings.LCU);
            oSettings.SetFileOption("ID", viewSettings.ID);
            // Each key here is passed to SetFileOption as written and must name the same option
            // that the constructor read.
            oSettings.SetFileOption("Pxx", viewSettings.Pxx);
            oSettings.SetFileOption("LOG", viewSettings.LOG);
            // The picker lists specific cultures only; with none chosen (the running culture is
            // the invariant one) the setting keeps its culture.
            if (viewSettings.Locale != null)
            {
                oSettings.CurrentCulture = viewSettings.Locale;
            }
            // The remaining choices are copied without checks; the view decides what values they
            // can hold.
            oSettings.StartupOption = viewSettings.StartupOption;
            oSettings.UpdateCheckOption = viewSettings.UpdateCheckOption;
            oSettings.DataEditorFont = viewSettings.DataEditorFont;
        }
    }
}
