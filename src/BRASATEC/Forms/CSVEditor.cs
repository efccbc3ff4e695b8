using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data.IO;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Views and edits a CSV file in a grid, one row a line and one column a cell; Save writes it
    /// back in the culture it was read in. Closing with unsaved changes asks whether to save them.
    /// </summary>
    public class CSVEditor : DataFileEditor
    {
        private DataGridView gridData = new DataGridView() { BackgroundColor = SystemColors.Window, AllowUserToResizeRows = false };
        private CultureInfo oCulture;

        public CSVEditor()
        {
            AddEditor(gridData);
            gridData.CellValueChanged += delegate { bModified = true; };
            gridData.RowsRemoved += delegate { bModified = true; };
        }

        /// <summary>
        /// Reads the file into the grid, cells split by the culture's list separator (see CSVFile).
        /// The status shows the progress; false when the user cancels there. A file that cannot be
        /// read throws IOException.
        /// </summary>
        public bool LoadFile(string strFile, CultureInfo culture, IStatus status)
        {
            string[] astrLines = File.ReadAllLines(strFile);
            List<string[]> lstRows = new List<string[]>();
            status.Begin();
            status.SetParameters(0, astrLines.Length, 1);
            try
            {
                foreach (string strLine in astrLines)
                {
                    if (lstRows.Count % 500 == 0 && status.CheckForCancel())
                    {
                        return false;
                    }
                    lstRows.Add(CSVFile.SplitLine(strLine, culture));
                    status.IncrementPosition(null);
                }
            }
            finally
            {
                status.End();
            }

            gridData.Rows.Clear();
            gridData.ColumnCount = Math.Max(1, lstRows.Count == 0 ? 0 : lstRows.Max(r => r.Length));
            foreach (DataGridViewColumn oColumn in gridData.Columns)
            {
                oColumn.HeaderText = (oColumn.Index + 1).ToString(culture);
                oColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (string[] astrRow in lstRows)
            {
                gridData.Rows[gridData.Rows.Add(astrRow)].Tag = astrRow.Length;
            }
            strDataFile = strFile;
            oCulture = culture;
            Text = Path.GetFileName(strFile);
            bModified = false;
            return true;
        }

        protected override void WriteFile()
        {
            File.WriteAllLines(strDataFile, gridData.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => GetCells(r).FormatLine(oCulture)));
        }

        /// <summary>
        /// The cells of a row as the file holds them: as many as the line had when read, or up to
        /// the last one filled in.
        /// </summary>
        private List<string> GetCells(DataGridViewRow oRow)
        {
            List<string> lstCells = oRow.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, oCulture)).ToList();
            int iCount = Math.Max(oRow.Tag is int ? (int)oRow.Tag : 0, lstCells.FindLastIndex(s => s.Length > 0) + 1);
            return lstCells.Take(iCount).ToList();
        }
    }
}
