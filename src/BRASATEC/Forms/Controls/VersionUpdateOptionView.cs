/*
 * Presents WebUpdateCheckOptions as a single check box that fills the control: checked reads as
 * Automatic, unchecked as Disabled.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A check box for whether the application looks for a newer version on its own.
    /// </summary>
    public class VersionUpdateOptionView : UserControl
    {
        private readonly CheckBox ckAutomatic = new CheckBox();

        public VersionUpdateOptionView()
        {
            ckAutomatic.Text = "Check for a newer version automatically";
            ckAutomatic.Dock = DockStyle.Fill;
            Controls.Add(ckAutomatic);
        }

        /// <summary>
        /// Kept out of the designer's property grid and out of its generated code.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WebUpdateCheckOptions Option
        {
            get { return ckAutomatic.Checked ? WebUpdateCheckOptions.Automatic : WebUpdateCheckOptions.Disabled; }
            // Any value other than Automatic clears the box, so it reads back as Disabled.
            set { ckAutomatic.Checked = value == WebUpdateCheckOptions.Automatic; }
        }
    }
}
