using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A container under a header bar. The header shows Text on a gradient from StartColor to
    /// EndColor, a help button that raises HelpRequested and, with ShowClose, a button that
    /// collapses the panel to its header (Closed) and opens it again.
    /// </summary>
    public class GroupPanel : Panel
    {
        #region Variables

        /// <summary> Height of the header bar; the designers place the children below it. </summary>
        protected const int iHeaderHeight = 20;
        private Color oStartColor = SystemColors.Control;
        private Color oEndColor = SystemColors.ControlLightLight;
        private bool bShowClose = true;
        private bool bClosed;
        private int iOpenHeight;
        private Font oBoldFont;

        #endregion
        #region Properties

        public Color StartColor
        {
            get { return oStartColor; }
            set { oStartColor = value; Invalidate(); }
        }

        public Color EndColor
        {
            get { return oEndColor; }
            set { oEndColor = value; Invalidate(); }
        }

        /// <summary> Whether the header has the button that closes and opens the panel. </summary>
        [DefaultValue(true)]
        public bool ShowClose
        {
            get { return bShowClose; }
            set { bShowClose = value; Invalidate(); }
        }

        /// <summary>
        /// Whether the panel is collapsed to its header; opening it gives back the height it had.
        /// </summary>
        [DefaultValue(false)]
        public bool Closed
        {
            get { return bClosed; }
            set
            {
                if (bClosed == value)
                {
                    return;
                }
                if (value)
                {
                    iOpenHeight = Height;
                }
                bClosed = value;
                Height = value ? iHeaderHeight : iOpenHeight;
                Invalidate();
            }
        }

        /// <summary> The header text. </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        /// <summary> Whether the header has a help button. </summary>
        protected virtual bool ShowHelp
        {
            get { return true; }
        }

        protected Font BoldFont
        {
            get { return oBoldFont ?? (oBoldFont = new Font(Font, FontStyle.Bold)); }
        }

        protected Rectangle CloseButtonRectangle
        {
            get { return bShowClose ? new Rectangle(ClientSize.Width - 18, 2, 16, 16) : Rectangle.Empty; }
        }

        protected Rectangle HelpButtonRectangle
        {
            get { return ShowHelp ? new Rectangle(ClientSize.Width - (bShowClose ? 36 : 18), 2, 16, 16) : Rectangle.Empty; }
        }

        /// <summary> Right end of the header space left to the text and other content. </summary>
        protected int HeaderContentRight
        {
            get { return ShowHelp ? HelpButtonRectangle.Left - 2 : bShowClose ? CloseButtonRectangle.Left - 2 : ClientSize.Width - 4; }
        }

        #endregion
        #region Construction

        public GroupPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Padding = new Padding(0, iHeaderHeight, 0, 0);
        }

        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && oBoldFont != null)
            {
                oBoldFont.Dispose();
            }
            base.Dispose(bDisposing);
        }

        #endregion
        #region Painting and mouse

        protected override void OnFontChanged(System.EventArgs e)
        {
            oBoldFont = null;
            base.OnFontChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rcHeader = new Rectangle(0, 0, ClientSize.Width, iHeaderHeight);
            if (rcHeader.Width <= 0)
            {
                return;
            }
            using (LinearGradientBrush oBrush = new LinearGradientBrush(rcHeader, oStartColor, oEndColor, LinearGradientMode.Horizontal))
            {
                e.Graphics.FillRectangle(oBrush, rcHeader);
            }
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, iHeaderHeight - 1, rcHeader.Right, iHeaderHeight - 1);
            PaintHeader(e.Graphics);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (ShowHelp)
            {
                Rectangle rc = HelpButtonRectangle;
                rc.Inflate(-1, -1);
                e.Graphics.DrawEllipse(SystemPens.ControlDarkDark, rc);
                TextRenderer.DrawText(e.Graphics, "?", BoldFont, HelpButtonRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            if (bShowClose)
            {
                // A chevron pointing the way the panel will move: up to close, down to open.
                Rectangle rc = CloseButtonRectangle;
                int iMid = rc.Top + rc.Height / 2, iDy = bClosed ? 2 : -2;
                using (Pen oPen = new Pen(ForeColor, 2))
                {
                    e.Graphics.DrawLines(oPen, new[] { new Point(rc.Left + 4, iMid - iDy), new Point(rc.Left + 8, iMid + iDy), new Point(rc.Left + 12, iMid - iDy) });
                }
            }
        }

        /// <summary> Draws the header's content between its left edge and the buttons. </summary>
        protected virtual void PaintHeader(Graphics g)
        {
            TextRenderer.DrawText(g, Text, BoldFont, new Rectangle(4, 0, HeaderContentRight - 4, iHeaderHeight), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left || e.Y >= iHeaderHeight)
            {
                return;
            }
            if (CloseButtonRectangle.Contains(e.Location))
            {
                Closed = !Closed;
            }
            else if (HelpButtonRectangle.Contains(e.Location))
            {
                OnHelpRequested(new HelpEventArgs(PointToScreen(e.Location)));
            }
            else
            {
                OnHeaderClick(e.Location);
            }
        }

        /// <summary> A click on the header outside its buttons. </summary>
        protected virtual void OnHeaderClick(Point ptClick)
        {
        }

        #endregion
    }
}
