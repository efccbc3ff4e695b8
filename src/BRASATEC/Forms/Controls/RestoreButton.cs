/*
 * Draws a flat button with its text centred, greyed while disabled. The outline is filled with a
 * vertical gradient that turns darker at the bottom while the mouse is over it. OnMouseEnter and
 * OnMouseLeave set the hover flag and repaint. OnPaint builds the outline from four corners
 * through AddCorner. Each corner is an 8-pixel arc, or a single point making a square corner where
 * an adjoining edge is named in ClipAnchor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A flat, owner-drawn "Restore Defaults" button with rounded corners, except on the edges
    /// named in ClipAnchor, which are drawn straight so the button can sit flush against them.
    /// </summary>
    public class RestoreButton : Control
    {
        private AnchorStyles eClipAnchor = AnchorStyles.None;
        private bool bHot;

        public RestoreButton()
        {
            // Double buffering and ResizeRedraw make the whole outline repaint on every resize
            // without flicker. SupportsTransparentBackColor allows a transparent BackColor, so the
            // parent shows past the rounded corners.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Text = "Restore Defaults";
            Cursor = Cursors.Hand;
        }

        /// <summary> The edges drawn straight instead of rounded. </summary>
        [DefaultValue(AnchorStyles.None)]
        public AnchorStyles ClipAnchor
        {
            get { return eClipAnchor; }
            set { eClipAnchor = value; Invalidate(); }
        }

        protected override Size DefaultSize
        {
            get { return new Size(130, 25); }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            bHot = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            bHot = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // One pixel is taken off the width and height so the right and bottom outline lines
            // fall inside the client area; at the default 130x25 the outline spans 0,0 to 129,24.
            Rectangle rc = new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            // At 8 pixels or less in either direction nothing is drawn at all, not even the text.
            if (rc.Width <= 8 || rc.Height <= 8)
            {
                return;
            }
            // Diameter of each corner arc, so each rounded corner has a radius of 4.
            const int d = 8;
            bool bTop = (eClipAnchor & AnchorStyles.Top) != 0, bBottom = (eClipAnchor & AnchorStyles.Bottom) != 0;
            bool bLeft = (eClipAnchor & AnchorStyles.Left) != 0, bRight = (eClipAnchor & AnchorStyles.Right) != 0;
            using (GraphicsPath oPath = new GraphicsPath())
            {
                // Corners are added clockwise from top left, with arc start angles 180, 270, 0 and
                // 90, so each sweep of 90 ends where the next edge begins. A corner is square when
                // either adjoining edge is clipped; ClipAnchor Top squares both top corners.
                AddCorner(oPath, bTop || bLeft, rc.Left, rc.Top, d, 180);
                AddCorner(oPath, bTop || bRight, rc.Right - d, rc.Top, d, 270);
                AddCorner(oPath, bBottom || bRight, rc.Right - d, rc.Bottom - d, d, 0);
                AddCorner(oPath, bBottom || bLeft, rc.Left, rc.Bottom - d, d, 90);
                // Joins the bottom-left corner back to the top-left one, which draws the left
                // edge.
                oPath.CloseFigure();
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (LinearGradientBrush oBrush = new LinearGradientBrush(rc, SystemColors.ControlLightLight,
                    bHot ? SystemColors.ControlDark : SystemColors.Control, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillPath(oBrush, oPath);
                }
                e.Graphics.DrawPath(SystemPens.ControlDark, oPath);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary> Adds one corner of the outline: a quarter arc, or a point where the edge is clipped. </summary>
        private static void AddCorner(GraphicsPath oPath, bool bSquare, int iX, int iY, int d, float fStartAngle)
        {
            if (bSquare)
            {
                // The point is the corner of the arc's d-by-d box that the arc would round off.
                // For example, the top-right corner (270) at iX 121 with rc.Right 129 becomes the
                // point 129,0.
                int iPx = fStartAngle == 180 || fStartAngle == 90 ? iX : iX + d;
                int iPy = fStartAngle == 180 || fStartAngle == 270 ? iY : iY + d;
                // A zero-length line adds just the point; the path joins it to the neighbouring
                // corners with straight edges.
                oPath.AddLine(iPx, iPy, iPx, iPy);
            }
            else
            {
                oPath.AddArc(iX, iY, d, d, fStartAngle, 90);
            }
        }
    }
}
