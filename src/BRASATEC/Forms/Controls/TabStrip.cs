/*
 * Shows a row of owner-drawn tabs over a content area, with one TabStripItem per tab, and keeps
 * only the selected item visible. Adding an item through Items makes it a child of the strip. The
 * item is selected if nothing is selected yet and hidden otherwise, and then the strip asks for
 * layout and repaint. OnLayout measures each title in the bold font to build lstTabRects and sizes
 * every item to the area under the tabs. OnPaint draws from those rectangles and OnMouseDown
 * hit-tests them, so both depend on layout having run after the items changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A row of owner-drawn tabs, one per item, over the area where the selected item is shown.
    /// A click on a tab selects its item; the first item added is selected.
    /// </summary>
    public class TabStrip : Control, ISupportInitialize
    {
        #region Item collection

        /// <summary> The pages of a strip; adding one makes it a child of the strip. </summary>
        public class TabStripItemCollection : Collection<TabStripItem>
        {
            /// <summary>
            /// The strip whose child controls, selection and layout this collection updates.
            /// </summary>
            private readonly TabStrip oOwner;

            internal TabStripItemCollection(TabStrip oOwner)
            {
                this.oOwner = oOwner;
            }

            public void AddRange(TabStripItem[] aItems)
            {
                foreach (TabStripItem oItem in aItems)
                {
                    Add(oItem);
                }
            }

            /// <summary>
            /// Collection&lt;T&gt; routes Add, Insert and AddRange through here. The base insert
            /// must come first, because the SelectedItem setter ignores any item that oItems does
            /// not yet contain.
            /// </summary>
            protected override void InsertItem(int iIndex, TabStripItem oItem)
            {
                base.InsertItem(iIndex, oItem);
                oOwner.Controls.Add(oItem);
                // Only the first item added is selected; every later item starts hidden, so just
                // one page shows.
                if (oOwner.SelectedItem == null)
                {
                    oOwner.SelectedItem = oItem;
                }
                else
                {
                    oItem.Visible = false;
                }
                // Layout gives the new item a tab rectangle and sizes it to the page area.
                oOwner.PerformLayout();
                oOwner.Invalidate();
            }
        }

        #endregion
        #region Variables

        private readonly TabStripItemCollection oItems;
        /// <summary>
        /// One rectangle per item, in the same order as oItems, so index i here is the tab of
        /// oItems[i]; OnLayout rebuilds it.
        /// </summary>
        private readonly List<Rectangle> lstTabRects = new List<Rectangle>();
        private TabStripItem oSelected;
        private Color oTabBackColor = SystemColors.Control;
        private Font oBoldFont;

        #endregion
        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TabStripItemCollection Items
        {
            get { return oItems; }
        }

        /// <summary> The item shown; setting it hides the others. </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TabStripItem SelectedItem
        {
            get { return oSelected; }
            set
            {
                // Re-selecting the current item or an item not in the collection does nothing;
                // null is accepted and hides every item.
                if (value == oSelected || (value != null && !oItems.Contains(value)))
                {
                    return;
                }
                oSelected = value;
                foreach (TabStripItem oItem in oItems)
                {
                    oItem.Visible = oItem == value;
                }
                Invalidate();
            }
        }

        /// <summary> The colour behind the tabs. </summary>
        public Color TabBackColor
        {
            get { return oTabBackColor; }
            set { oTabBackColor = value; Invalidate(); }
        }

        private Font BoldFont
        {
            // Made on first use from the current Font; OnFontChanged clears it so the next use
            // rebuilds it.
            get { return oBoldFont ?? (oBoldFont = new Font(Font, FontStyle.Bold)); }
        }

        private int TabHeight
        {
            // For example, a font 13 pixels high gives a 21-pixel tab row, and the pages start at
            // y = 21.
            get { return Font.Height + 8; }
        }

        #endregion
        #region Construction

        public TabStrip()
        {
            oItems = new TabStripItemCollection(this);
            // User painting with double buffering avoids flicker, and ResizeRedraw repaints the
            // whole strip on every resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public void BeginInit()
        {
        }

        /// <summary>
        /// Lays out once after designer initialization so the tabs match the items added during it.
        /// </summary>
        public void EndInit()
        {
            PerformLayout();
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
        #region Layout, painting and mouse

        protected override void OnFontChanged(EventArgs e)
        {
            // Dropping the cached bold font makes widths and painting follow the new font.
            oBoldFont = null;
            base.OnFontChanged(e);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            lstTabRects.Clear();
            // Tabs start 2 pixels in, each as wide as its bold title plus 16. Titles measuring 40
            // and 60 give tabs at x = 2 (width 56) and x = 58 (width 76).
            int iX = 2;
            foreach (TabStripItem oItem in oItems)
            {
                int iWidth = TextRenderer.MeasureText(oItem.Title, BoldFont).Width + 16;
                lstTabRects.Add(new Rectangle(iX, 2, iWidth, TabHeight - 2));
                iX += iWidth;
                // Every item gets the same bounds, one pixel inside the border below the tab row;
                // Math.Max keeps sizes at zero when the strip is smaller than that.
                oItem.SetBounds(1, TabHeight, Math.Max(0, ClientSize.Width - 2), Math.Max(0, ClientSize.Height - TabHeight - 1));
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            using (SolidBrush oBrush = new SolidBrush(oTabBackColor))
            {
                g.FillRectangle(oBrush, ClientRectangle);
            }
            g.DrawRectangle(SystemPens.ControlDark, 0, TabHeight - 1, ClientSize.Width - 1, ClientSize.Height - TabHeight);
            // Both counts bound the loop because the rectangles can lag behind the items until the
            // next layout.
            for (int i = 0; i < lstTabRects.Count && i < oItems.Count; i++)
            {
                Rectangle rc = lstTabRects[i];
                bool bSelected = oItems[i] == oSelected;
                // The selected tab takes its page's BackColor so it matches the page; the other
                // tabs are slightly darker than TabBackColor.
                Color oFill = bSelected ? oItems[i].BackColor : ControlPaint.Dark(oTabBackColor, 0.02f);
                using (SolidBrush oBrush = new SolidBrush(oFill))
                {
                    // The selected tab is filled one pixel lower than the others so that it runs
                    // into the page below.
                    g.FillRectangle(oBrush, rc.X, rc.Y, rc.Width, rc.Height + (bSelected ? 1 : 0));
                }
                // Only the left, top and right edges are drawn, so a tab stays open toward the
                // page.
                g.DrawLines(SystemPens.ControlDark, new[] { new Point(rc.Left, rc.Bottom), new Point(rc.Left, rc.Top), new Point(rc.Right, rc.Top), new Point(rc.Right, rc.Bottom) });
                TextRenderer.DrawText(g, oItems[i].Title, bSelected ? BoldFont : Font, rc,
                    Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Returns -1 when the click misses every tab; the count check also covers rectangles
            // that lag behind the items.
            int iIndex = lstTabRects.FindIndex(rc => rc.Contains(e.Location));
            if (e.Button == MouseButtons.Left && iIndex >= 0 && iIndex < oItems.Count)
            {
                SelectedItem = oItems[iIndex];
            }
        }

        #endregion
    }
}
