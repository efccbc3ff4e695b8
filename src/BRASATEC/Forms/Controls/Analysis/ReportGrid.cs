/*
 * Collects report cells written through IReportGrid into an in-memory model, one Sheet per tab,
 * and turns that model into grids or into an Excel workbook only on request. Write and LineFeed
 * move a shared row/column cursor (iRow, iCol) over oCurrent, the sheet being written, and each
 * Write marks its sheet dirty. FinishedWriting then rebuilds the grid of every dirty sheet from
 * its rows, and SaveExcel reads the same rows to build the workbook. Row and column indices in the
 * model are 0-based, while grid row numbers and Excel cells start at 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Analysis;
using ClosedXML.Excel;

namespace BRASATEC.Forms.Controls.Analysis
{
    /// <summary>
    /// A report of one or more tabs of cells, written through <see cref="IReportGrid"/> row by row
    /// and shown, once writing finishes, as one grid per tab; SaveExcel writes it as an .xlsx
    /// workbook with one worksheet per tab. Numbers show Precision decimals (whole numbers none);
    /// cell style Bold makes a cell bold, RightBorder draws a line on its right, and Tab marks a
    /// heading cell, shown shaded.
    /// </summary>
    public class ReportGrid : UserControl, IReportGrid
    {
        #region Model

        /// <summary> One tab: its rows of cells, a null cell being one skipped, and its grid. </summary>
        private class Sheet
        {
            /// <summary>
            /// Tab caption, also the base of the worksheet name in SaveExcel.
            /// </summary>
            public string strTitle;
            /// <summary>
            /// Rows may differ in length; a row only reaches as far as its last written cell.
            /// </summary>
            public List<List<ReportGridCell>> lstRows = new List<List<ReportGridCell>>();
            public TabPage oPage;
            public DataGridView oGrid;
            /// <summary>
            /// Set by Write and cleared by Fill, so FinishedWriting skips sheets with nothing new.
            /// </summary>
            public bool bDirty;
        }

        #endregion
        #region Variables

        private readonly TabControl tabSheets = new TabControl();
        private readonly List<Sheet> lstSheets = new List<Sheet>();
        /// <summary>
        /// Fonts made from the control's font, one per style, shared by every cell and disposed
        /// with the control.
        /// </summary>
        private readonly Dictionary<FontStyle, Font> dictFonts = new Dictionary<FontStyle, Font>();
        /// <summary>
        /// Null until the first AddTab, and again after Clear; Write then creates a tab itself.
        /// </summary>
        private Sheet oCurrent;
        /// <summary>
        /// Cursor of the next Write: the 0-based row and column in oCurrent.
        /// </summary>
        private int iRow;
        private int iCol;
        private bool bShowRowHeader = true;

        #endregion
        #region Properties

        /// <summary> Number of decimals shown and saved for numbers that are not whole. </summary>
        [DefaultValue(5)]
        public int Precision { get; set; } = 5;

        /// <summary> Whether each grid shows its row numbers. </summary>
        [DefaultValue(true)]
        public bool ShowRowHeader
        {
            get { return bShowRowHeader; }
            // Grids created later pick the value up in CreateGrid; this loop applies it to grids
            // that already exist.
            set
            {
                bShowRowHeader = value;
                foreach (Sheet oSheet in lstSheets)
                {
                    oSheet.oGrid.RowHeadersVisible = value;
                }
            }
        }

        public int TabCount
        {
            get { return lstSheets.Count; }
        }

        #endregion
        #region Construction

        public ReportGrid()
        {
            tabSheets.Dock = DockStyle.Fill;
            Controls.Add(tabSheets);
        }

        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                foreach (Font oFont in dictFonts.Values)
                {
                    oFont.Dispose();
                }
                dictFonts.Clear();
            }
            base.Dispose(bDisposing);
        }

        #endregion
        #region IReportGrid

        /// <summary>
        /// Disposing each page also disposes its grid. The cursor is left as it is, but the next
        /// AddTab resets it.
        /// </summary>
        public void Clear()
        {
            foreach (Sheet oSheet in lstSheets)
            {
                tabSheets.TabPages.Remove(oSheet.oPage);
                oSheet.oPage.Dispose();
            }
            lstSheets.Clear();
            oCurrent = null;
        }

        /// <summary> Starts writing, on a new tab when asked; otherwise the next AddTab or Write makes one. </summary>
        public void BeginWriting(bool bAddTab, string strTitle = "")
        {
            if (bAddTab)
            {
                AddTab(strTitle);
            }
        }

        /// <summary> Adds a tab and goes on writing at its first cell; an empty title gives "Sheet n". </summary>
        public void AddTab(string strTitle = "")
        {
            Sheet oSheet = new Sheet();
            // Numbered by the tab count, so with two tabs an untitled third one is called
            // "Sheet3".
            oSheet.strTitle = string.IsNullOrEmpty(strTitle) ? "Sheet" + (lstSheets.Count + 1) : strTitle;
            oSheet.oGrid = CreateGrid(oSheet);
            oSheet.oPage = new TabPage(oSheet.strTitle);
            oSheet.oPage.Controls.Add(oSheet.oGrid);
            tabSheets.TabPages.Add(oSheet.oPage);
            lstSheets.Add(oSheet);
            oCurrent = oSheet;
            iRow = iCol = 0;
        }

        public void Write(object obj, StringAlignment alignment = StringAlignment.Near, FontStyle fstyle = FontStyle.Regular,
            ReportGridCellStyles cstyle = ReportGridCellStyles.Normal)
        {
            if (oCurrent == null)
            {
                AddTab();
            }
            // Rows skipped by LineFeed are added empty, so a LineFeed(2) leaves one empty row
            // between the written ones.
            while (oCurrent.lstRows.Count <= iRow)
            {
                oCurrent.lstRows.Add(new List<ReportGridCell>());
            }
            List<ReportGridCell> lstRow = oCurrent.lstRows[iRow];
            // Columns skipped by the argumentless Write are padded with null cells, which Fill and
            // SaveExcel leave blank.
            while (lstRow.Count < iCol)
            {
                lstRow.Add(null);
            }
            lstRow.Add(new ReportGridCell() { Value = obj, Alignment = alignment, FontStyle = fstyle, CellStyle = cstyle });
            iCol++;
            oCurrent.bDirty = true;
        }

        /// <summary>
        /// Skips one cell, leaving it blank.
        /// </summary>
        public void Write()
        {
            iCol++;
        }

        public void LineFeed(int iNumRows = 1)
        {
            // Negative counts move nothing; only the column returns to 0.
            iRow += Math.Max(0, iNumRows);
            iCol = 0;
        }

        /// <summary> Shows what was written since the last call. </summary>
        public void FinishedWriting()
        {
            // Fill clears bDirty, so calling this again without new writes changes nothing.
            foreach (Sheet oSheet in lstSheets.Where(s => s.bDirty))
            {
                Fill(oSheet);
            }
        }

        #endregion
        #region Tabs

        /// <summary> Moves the tab at iFrom so that it stands at iTo. </summary>
        public void MoveTab(int iFrom, int iTo)
        {
            Sheet oSheet = lstSheets[iFrom];
            lstSheets.RemoveAt(iFrom);
            lstSheets.Insert(iTo, oSheet);
            // The pages are laid anew rather than inserted: Mono's TabControl keeps showing the
            // page that was selected before an insert.
            tabSheets.TabPages.Clear();
            // The tab pages take the list's new order, keeping both in step.
            tabSheets.TabPages.AddRange(lstSheets.Select(s => s.oPage).ToArray());
        }

        public void SetActiveSheet(int iIndex)
        {
            tabSheets.SelectedIndex = iIndex;
        }

        #endregion
        #region Display

        private DataGridView CreateGrid(Sheet oSheet)
        {
            DataGridView oGrid = new DataGridView();
            oGrid.Dock = DockStyle.Fill;
            oGrid.ReadOnly = true;
            oGrid.AllowUserToAddRows = false;
            oGrid.AllowUserToDeleteRows = false;
            oGrid.AllowUserToResizeRows = false;
            oGrid.BorderStyle = BorderStyle.None;
            oGrid.BackgroundColor = SystemColors.Window;
            oGrid.GridColor = SystemColors.ControlLight;
            oGrid.RowHeadersVisible = bShowRowHeader;
            // The handler captures its own sheet, so border painting reads that sheet's model
            // rather than the grid's cells.
            oGrid.CellPainting += (sender, e) => PaintRightBorder(oSheet, e);
            return oGrid;
        }

        private void Fill(Sheet oSheet)
        {
            DataGridView oGrid = oSheet.oGrid;
            // Cleared before rebuilding, so the sheet counts as shown even while the rows are
            // still being written to the grid.
            oSheet.bDirty = false;
            oGrid.Rows.Clear();
            // The grid needs at least one column before RowCount can be set, so an empty sheet
            // still gets one column; otherwise the longest row sets the width.
            oGrid.ColumnCount = Math.Max(1, oSheet.lstRows.Count == 0 ? 0 : oSheet.lstRows.Max(r => r.Count));
            foreach (DataGridViewColumn oColumn in oGrid.Columns)
            {
                oColumn.HeaderText = ColumnName(oColumn.Index);
                oColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            oGrid.RowCount = oSheet.lstRows.Count;
            for (int r = 0; r < oSheet.lstRows.Count; r++)
            {
                // Row headers show 1-based numbers, whatever the grid would show by default.
                oGrid.Rows[r].HeaderCell.Value = (r + 1).ToString(CultureInfo.CurrentCulture);
                for (int c = 0; c < oSheet.lstRows[r].Count; c++)
                {
                    ReportGridCell oCell = oSheet.lstRows[r][c];
                    if (oCell == null)
                    {
                        continue;
                    }
                    DataGridViewCell oGridCell = oGrid[c, r];
                    oGridCell.Value = FormatValue(oCell.Value);
                    oGridCell.Style.Font = GetFont(CellFont(oCell));
                    // StringAlignment maps Near to left, Center to center and Far to right, all
                    // vertically centred.
                    oGridCell.Style.Alignment = oCell.Alignment == StringAlignment.Far ? DataGridViewContentAlignment.MiddleRight :
                        oCell.Alignment == StringAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
                    if ((oCell.CellStyle & ReportGridCellStyles.Tab) != 0)
                    {
                        oGridCell.Style.BackColor = SystemColors.Control;
                    }
                }
            }
            oGrid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            oGrid.ClearSelection();
        }

        private void PaintRightBorder(Sheet oSheet, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells arrive with index -1, and cells beyond a row's written length have no
            // model cell.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= oSheet.lstRows.Count || e.ColumnIndex >= oSheet.lstRows[e.RowIndex].Count)
            {
                return;
            }
            ReportGridCell oCell = oSheet.lstRows[e.RowIndex][e.ColumnIndex];
            if (oCell != null && (oCell.CellStyle & ReportGridCellStyles.RightBorder) != 0)
            {
                // The cell is painted in full first and the line drawn over its right edge;
                // Handled stops the grid from painting over it again.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                e.Graphics.DrawLine(SystemPens.ControlText, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                e.Handled = true;
            }
        }

        private Font GetFont(FontStyle eStyle)
        {
            Font oFont;
            if (!dictFonts.TryGetValue(eStyle, out oFont))
            {
                // The new font is built on the control's current Font and kept, so each style is
                // created once.
                oFont = new Font(Font, eStyle);
                dictFonts[eStyle] = oFont;
            }
            return oFont;
        }

        private string FormatValue(object oValue)
        {
            // Only non-whole numbers use Precision: with Precision 5, 0.5 shows "0.50000", while
            // the int 3 shows "3".
            return IsFraction(oValue) ? Convert.ToDouble(oValue).ToString("F" + Precision, CultureInfo.CurrentCulture) :
                Convert.ToString(oValue, CultureInfo.CurrentCulture);
        }

        /// <summary> Excel's name of a column: A..Z, AA, AB... </summary>
        private static string ColumnName(int iIndex)
        {
            string strName = string.Empty;
            // Bijective base 26: index 27 gives i = 28, whose last letter is 'B' ((28-1)%26 = 1);
            // then i = 27/26 = 1 gives 'A', so the result is "AB".
            for (int i = iIndex + 1; i > 0; i = (i - 1) / 26)
            {
                strName = (char)('A' + (i - 1) % 26) + strName;
            }
            return strName;
        }

        private static bool IsNumber(object oValue)
        {
            // Only the built-in numeric types count; numbers held as strings are written as text.
            return oValue is double || oValue is float || oValue is decimal || IsInteger(oValue);
        }

        private static bool IsInteger(object oValue)
        {
            return oValue is int || oValue is long || oValue is short || oValue is byte || oValue is uint || oValue is ulong || oValue is ushort || oValue is sbyte;
        }

        private static bool IsFraction(object oValue)
        {
            // Floating and decimal types count as fractions even when they hold a whole value, so
            // 2.0 shows "2.00000" with Precision 5.
            return IsNumber(oValue) && !IsInteger(oValue);
        }

        #endregion
        #region Excel

        /// <summary>
        /// Writes the report to an .xlsx workbook, one worksheet per tab in tab order, numbers as
        /// numbers (fractions formatted with Precision decimals) and the cells' styles.
        /// </summary>
        public void SaveExcel(string strPath)
        {
            using (XLWorkbook oBook = new XLWorkbook())
            {
                foreach (Sheet oSheet in lstSheets)
                {
                    IXLWorksheet oWorksheet = oBook.Worksheets.Add(SheetName(oBook, oSheet.strTitle));
                    for (int r = 0; r < oSheet.lstRows.Count; r++)
                    {
                        for (int c = 0; c < oSheet.lstRows[r].Count; c++)
                        {
                            ReportGridCell oCell = oSheet.lstRows[r][c];
                            if (oCell != null && oCell.Value != null)
                            {
                                // Model indices are 0-based, while ClosedXML cells start at row 1
                                // and column 1.
                                WriteCell(oWorksheet.Cell(r + 1, c + 1), oCell);
                            }
                        }
                    }
                    // Widths are set after all cells are written, so they fit the widest content.
                    oWorksheet.Columns().AdjustToContents();
                }
                // A workbook must hold at least one worksheet to be saved, so an empty report
                // yields a single empty sheet.
                if (lstSheets.Count == 0)
                {
                    oBook.Worksheets.Add("Sheet1");
                }
                oBook.SaveAs(strPath);
            }
        }

        /// <summary> The cell's font style, made bold by cell style Bold too. </summary>
        private static FontStyle CellFont(ReportGridCell oCell)
        {
            // Cell style Bold adds to the font style instead of replacing it, so Italic plus Bold
            // gives bold italic.
            return oCell.FontStyle | ((oCell.CellStyle & ReportGridCellStyles.Bold) != 0 ? FontStyle.Bold : FontStyle.Regular);
        }

        private void WriteCell(IXLCell oXLCell, ReportGridCell oCell)
        {
            if (IsNumber(oCell.Value))
            {
                // Every number is stored as a double, so Excel can calculate with it; only
                // fractions get a number format.
                oXLCell.Value = Convert.ToDouble(oCell.Value, CultureInfo.InvariantCulture);
                if (IsFraction(oCell.Value))
                {
                    // Precision 3 gives "0.000"; Precision 0 gives "0", which shows whole values.
                    oXLCell.Style.NumberFormat.Format = Precision > 0 ? "0." + new string('0', Precision) : "0";
                }
            }
            else
            {
                oXLCell.Value = Convert.ToString(oCell.Value, CultureInfo.CurrentCulture);
            }
            FontStyle eFont = CellFont(oCell);
            oXLCell.Style.Font.Bold = (eFont & FontStyle.Bold) != 0;
            oXLCell.Style.Font.Italic = (eFont & FontStyle.Italic) != 0;
            oXLCell.Style.Font.Strikethrough = (eFont & FontStyle.Strikeout) != 0;
            if ((eFont & FontStyle.Underline) != 0)
            {
                // Only set when asked, leaving ClosedXML's default underline untouched otherwise.
                oXLCell.Style.Font.Underline = XLFontUnderlineValues.Single;
            }
            oXLCell.Style.Alignment.Horizontal = oCell.Alignment == StringAlignment.Far ? XLAlignmentHorizontalValues.Right :
                oCell.Alignment == StringAlignment.Center ? XLAlignmentHorizontalValues.Center : XLAlignmentHorizontalValues.Left;
            if ((oCell.CellStyle & ReportGridCellStyles.RightBorder) != 0)
            {
                oXLCell.Style.Border.RightBorder = XLBorderStyleValues.Thin;
            }
            if ((oCell.CellStyle & ReportGridCellStyles.Tab) != 0)
            {
                oXLCell.Style.Fill.BackgroundColor = XLColor.LightGray;
            }
        }

        /// <summary>
        /// A worksheet name Excel accepts: without []:*?/\, at most 31 characters, not yet used
        /// in the workbook.
        /// </summary>
        private static string SheetName(XLWorkbook oBook, string strTitle)
        {
            // Each forbidden character becomes '_', so "Mean: a/b" turns into "Mean_ a_b".
            // Apostrophes and spaces are then trimmed from both ends.
            string strBase = new string(strTitle.Select(ch => "[]:*?/\\".IndexOf(ch) >= 0 ? '_' : ch).ToArray()).Trim('\'', ' ');
            if (strBase.Length == 0)
            {
                strBase = "Sheet";
            }
            string strName = strBase.Length > 31 ? strBase.Substring(0, 31) : strBase;
            // The first duplicate gets " (2)", the next " (3)", until the name is unused in this
            // workbook.
            for (int i = 2; oBook.Worksheets.Contains(strName); i++)
            {
                string strSuffix = " (" + i + ")";
                // The base is shortened so that base plus suffix stays within 31: a 31-character
                // base with " (2)" keeps 27 characters.
                strName = (strBase.Length + strSuffix.Length > 31 ? strBase.Substring(0, 31 - strSuffix.Length) : strBase) + strSuffix;
            }
            return strName;
        }

        #endregion
    }
}
