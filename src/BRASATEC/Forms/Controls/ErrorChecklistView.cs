using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Lists the problems found in a project, one row each: its type with a marker (a red cross
    /// for an error, an orange "!" for a warning, a blue "i" for a note) and its text.
    /// </summary>
    public class ErrorChecklistView : ListView
    {
        public ErrorChecklistView()
        {
            View = View.Details;
            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.None;
            Columns.Add("Type", 80);
            Columns.Add("Text", 400);
            SmallImageList = new ImageList() { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
            // In the order of ErrorQueryType, so the type's number is its image index.
            SmallImageList.Images.Add(MakeMarker(Color.Firebrick, "x"));
            SmallImageList.Images.Add(MakeMarker(Color.DarkOrange, "!"));
            SmallImageList.Images.Add(MakeMarker(Color.RoyalBlue, "i"));
        }

        /// <summary> Replaces the rows with one per problem, in the list's order. </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ErrorQueryList ErrorList
        {
            set
            {
                BeginUpdate();
                Items.Clear();
                foreach (ErrorQueryInfo oError in value ?? new ErrorQueryList())
                {
                    ListViewItem oItem = new ListViewItem(oError.Type.ToString(), (int)oError.Type);
                    oItem.SubItems.Add(oError.Text);
                    Items.Add(oItem);
                }
                EndUpdate();
            }
        }

        protected override void OnClientSizeChanged(System.EventArgs e)
        {
            base.OnClientSizeChanged(e);
            if (Columns.Count > 1)
            {
                Columns[1].Width = System.Math.Max(100, ClientSize.Width - Columns[0].Width - 4);
            }
        }

        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && SmallImageList != null)
            {
                SmallImageList.Dispose();
            }
            base.Dispose(bDisposing);
        }

        private static Bitmap MakeMarker(Color oColor, string strGlyph)
        {
            Bitmap oBitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(oBitmap))
            using (SolidBrush oBrush = new SolidBrush(oColor))
            using (Font oFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.FillEllipse(oBrush, 1, 1, 14, 14);
                TextRenderer.DrawText(g, strGlyph, oFont, new Rectangle(0, 0, 16, 16), Color.White,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            return oBitmap;
        }
    }
}
