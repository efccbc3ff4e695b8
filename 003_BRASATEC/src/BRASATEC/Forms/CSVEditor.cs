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
    public class CSVEditor : Form
    {
        private DataGridView gridData = new DataGridView() { Dock = DockStyle.Fill, BackgroundColor = SystemColors.Window, AllowUserToResizeRows = false };
        private string strDataFile;
        private CultureInfo oCulture;
        private bool bModified;

        public CSVEditor()
        {
            ToolStrip tsCommands = new ToolStrip();
            tsCommands.Items.Add("Save", null, delegate { Save(); });
            Controls.Add(gridData);
            Controls.Add(tsCommands);
            Size = new Size(720, 520);
            gridData.CellValueChanged += delegate { bModified = true; };
            gridData.RowsRemoved += delegate { bModified = true; };
            FormClosing += new FormClosingEventHandler(CSVEditor_FormClosing);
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

        private bool Save()
        {
            try
            {
                File.WriteAllLines(strDataFile, gridData.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => GetCells(r).FormatLine(oCulture)));
                bModified = false;
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, "Could not save the file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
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

        private void CSVEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bModified)
            {
                DialogResult eAnswer = MessageBox.Show(this, string.Format("Save the changes to '{0}'?", strDataFile), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                e.Cancel = eAnswer == DialogResult.Cancel || (eAnswer == DialogResult.Yes && !Save());
            }
        }
    }
}
