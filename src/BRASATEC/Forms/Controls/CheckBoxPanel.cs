/*
 * Draws a flat check box and bold text in the header of a GroupPanel and toggles Checked when the
 * header is clicked. The alignment and offset properties only store a value and repaint. The box's
 * place is computed on each paint from them and the current width, and the text gets the header
 * space on one side of the box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alignment = System.Windows.Forms.VisualStyles.ContentAlignment;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A container whose header is a check box: a click on the header toggles Checked. The box
    /// stands where ButtonAlignment puts it (for Center, CheckBoxCenterOffset pixels right of the
    /// middle), and the text is aligned by HeaderTextAlignment in the space beside it.
    /// </summary>
    public class CheckBoxPanel : GroupPanel
    {
        #region Variables

        private bool bChecked;
        private Alignment eButtonAlignment = Alignment.Left;
        private Alignment eTextAlignment = Alignment.Left;
        private int iCenterOffset;

        #endregion
        #region Properties

        [DefaultValue(false)]
        public bool Checked
        {
            get { return bChecked; }
            // Repaints and raises CheckedChanged only on a real change, so setting the same value
            // again is silent.
            set
            {
                if (bChecked != value)
                {
                    bChecked = value;
                    Invalidate();
                    OnCheckedChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler CheckedChanged;

        [DefaultValue(Alignment.Left)]
        public Alignment ButtonAlignment
        {
            get { return eButtonAlignment; }
            set { eButtonAlignment = value; Invalidate(); }
        }

        [DefaultValue(Alignment.Left)]
        public Alignment HeaderTextAlignment
        {
            get { return eTextAlignment; }
            set { eTextAlignment = value; Invalidate(); }
        }

        /// <summary> With ButtonAlignment Center, how far right of the middle the box's centre is. </summary>
        [DefaultValue(0)]
        public int CheckBoxCenterOffset
        {
            get { return iCenterOffset; }
            set { iCenterOffset = value; Invalidate(); }
        }

        public Color HeaderStartColor
        {
            get { return StartColor; }
            set { StartColor = value; }
        }

        public Color HeaderEndColor
        {
            get { return EndColor; }
            set { EndColor = value; }
        }

        protected override bool ShowHelp
        {
            get { return false; }
        }

        private Rectangle CheckBoxRectangle
        {
            get
            {
                // Left puts the box 4 pixels in, and Right ends it at the header content's right
                // edge. Center puts its left edge 6 pixels before the middle plus the offset: a
                // client width of 200 and an offset of 10 give a box from 104 to 117. The 13-pixel
                // box is centred vertically, so a 25-pixel header gives a top of 6.
                int iX = eButtonAlignment == Alignment.Left ? 4 :
                    eButtonAlignment == Alignment.Right ? HeaderContentRight - 13 :
                    ClientSize.Width / 2 + iCenterOffset - 6;
                return new Rectangle(iX, (iHeaderHeight - 13) / 2, 13, 13);
            }
        }

        #endregion
        #region Painting and mouse

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }

        protected override void PaintHeader(Graphics g)
        {
            Rectangle rcBox = CheckBoxRectangle;
            // A disabled panel draws the box inactive and the text in GrayText.
            ButtonState eState = (bChecked ? ButtonState.Checked : ButtonState.Normal) | (Enabled ? 0 : ButtonState.Inactive);
            ControlPaint.DrawCheckBox(g, rcBox, eState | ButtonState.Flat);
            // With the box on the left, the text runs from 4 pixels past it to the content's right
            // edge. Otherwise it runs from 4 to 4 pixels short of the box, so a centred box leaves
            // the text only the space to its left; Math.Max keeps the width from going negative
            // when the box sits near the left edge.
            int iLeft = eButtonAlignment == Alignment.Left ? rcBox.Right + 4 : 4;
            int iRight = eButtonAlignment == Alignment.Left ? HeaderContentRight : rcBox.Left - 4;
            TextFormatFlags eFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis |
                (eTextAlignment == Alignment.Center ? TextFormatFlags.HorizontalCenter :
                eTextAlignment == Alignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
            TextRenderer.DrawText(g, Text, BoldFont, new Rectangle(iLeft, 0, Math.Max(0, iRight - iLeft), iHeaderHeight),
                Enabled ? ForeColor : SystemColors.GrayText, eFlags);
        }

        protected override void OnHeaderClick(Point ptClick)
        {
            // Goes through the property so the repaint and CheckedChanged follow.
            Checked = !Checked;
        }

        #endregion
    }
}
