using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Shows a chosen font by name and size, written in that font, with a button that opens a font
    /// dialog. Its Font is the chosen font, not the one the view itself is drawn in.
    /// </summary>
    public class FontSelectionView : UserControl
    {
        #region Variables

        private readonly Label lblSample = new Label();
        private readonly Button btChange = new Button();
        private Font oFont;

        #endregion
        #region Properties

        /// <summary> The chosen font; until one is set, the view's own font. </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Font Font
        {
            get { return oFont ?? base.Font; }
            set
            {
                oFont = value;
                lblSample.Font = value;
                lblSample.Text = value == null ? string.Empty : string.Format("{0}, {1} pt", value.Name, value.SizeInPoints);
            }
        }

        #endregion
        #region Construction

        public FontSelectionView()
        {
            btChange.Text = "Change...";
            btChange.Width = 75;
            btChange.Dock = DockStyle.Right;
            btChange.Click += BtChange_Click;
            lblSample.Dock = DockStyle.Fill;
            lblSample.AutoEllipsis = true;
            lblSample.TextAlign = ContentAlignment.MiddleLeft;
            lblSample.Padding = new Padding(4, 0, 0, 0);
            Controls.Add(lblSample);
            Controls.Add(btChange);
            Font = base.Font;
        }

        private void BtChange_Click(object sender, EventArgs e)
        {
            using (FontDialog dlg = new FontDialog())
            {
                dlg.Font = Font;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    Font = dlg.Font;
                }
            }
        }

        #endregion
    }
}
