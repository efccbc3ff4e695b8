/*
 * A modal dialog with a description, one radio button per option and an OK button. Setting Options
 * rebuilds the radio buttons and resets Choice to 0, and each button's CheckedChanged handler
 * keeps Choice on the checked option's index. The positions of the options and of OK are worked
 * out in OnLoad, once the wrapped description knows its height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Asks the user to pick one of several options. Choice is the 0-based option picked; the
    /// first is picked until the user picks another.
    /// </summary>
    public class ChoiceForm : Form
    {
        /// <summary>
        /// A height of 0 in MaximumSize leaves the height free, so long text wraps at 420 pixels
        /// and the label grows downward.
        /// </summary>
        private Label lbDescription = new Label() { Location = new Point(12, 12), AutoSize = true, MaximumSize = new Size(420, 0) };
        private FlowLayoutPanel pnOptions = new FlowLayoutPanel() { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
        private Button btOK = new Button() { Text = "OK", DialogResult = DialogResult.OK };

        public ChoiceForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(0, 0, 12, 12);
            Controls.AddRange(new Control[] { lbDescription, pnOptions, btOK });
            AcceptButton = btOK;
        }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Description
        {
            get { return lbDescription.Text; }
            set { lbDescription.Text = value; }
        }

        public string[] Options
        {
            set
            {
                pnOptions.Controls.Clear();
                for (int i = 0; i < value.Length; i++)
                {
                    // A copy per pass, so each handler keeps its own index instead of the loop's
                    // final value.
                    int iOption = i;
                    RadioButton rbOption = new RadioButton() { Text = value[i], AutoSize = true, Checked = i == 0 };
                    // Both the button being unchecked and the one being checked raise
                    // CheckedChanged; only the checked one writes Choice.
                    rbOption.CheckedChanged += delegate { if (rbOption.Checked) Choice = iOption; };
                    pnOptions.Controls.Add(rbOption);
                }
                Choice = 0;
            }
        }

        /// <summary>
        /// Setting Choice directly does not check any radio button; only the handlers above tie it
        /// to the display.
        /// </summary>
        public int Choice { get; set; }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Done here rather than in the constructor because the label's Bottom depends on the
            // description set after construction.
            pnOptions.Location = new Point(12, lbDescription.Bottom + 12);
            btOK.Location = new Point(12, pnOptions.Bottom + 12);
        }
    }
}
