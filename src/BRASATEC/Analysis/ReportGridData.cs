using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// One cell of a report with how it is drawn.
    /// </summary>
    public class ReportGridCell
    {
        public object Value { get; internal set; }
        public StringAlignment Alignment { get; internal set; }
        public FontStyle FontStyle { get; internal set; }
        public ReportGridCellStyles CellStyle { get; internal set; }
    }

    /// <summary>
    /// One tab of a report: its title and its rows of cells.
    /// </summary>
    public class ReportGridTab
    {
        internal readonly List<List<ReportGridCell>> lstRows = new List<List<ReportGridCell>> { new List<ReportGridCell>() };

        public string Title { get; internal set; }

        /// <summary>
        /// The rows written; the last is the row being written, empty after a line feed.
        /// </summary>
        public IList<IList<ReportGridCell>> Rows
        {
            get { return lstRows.Select(r => (IList<ReportGridCell>)r.AsReadOnly()).ToList().AsReadOnly(); }
        }
    }

    /// <summary>
    /// A report kept in memory as it is written, so that a window can show it later. A cell
    /// written before any tab opens an untitled one; a skipped cell (Write()) is a cell with a
    /// null value.
    /// </summary>
    public class ReportGridData : IReportGrid
    {
        private readonly List<ReportGridTab> lstTabs = new List<ReportGridTab>();

        public ReadOnlyCollection<ReportGridTab> Tabs
        {
            get { return lstTabs.AsReadOnly(); }
        }

        public int Precision
        {
            get { return 5; }
        }

        public void Clear()
        {
            lstTabs.Clear();
        }

        public void BeginWriting(bool bAddTab, string strTitle = "")
        {
            if (bAddTab)
                AddTab(strTitle);
        }

        public void AddTab(string strTitle = "")
        {
            lstTabs.Add(new ReportGridTab { Title = strTitle });
        }

        public void Write(object obj, StringAlignment alignment = StringAlignment.Near, FontStyle fstyle = FontStyle.Regular, ReportGridCellStyles cstyle = ReportGridCellStyles.Normal)
        {
            if (lstTabs.Count == 0)
                AddTab();
            lstTabs[lstTabs.Count - 1].lstRows.Last().Add(new ReportGridCell { Value = obj, Alignment = alignment, FontStyle = fstyle, CellStyle = cstyle });
        }

        public void Write()
        {
            Write(null);
        }

        public void LineFeed(int iNumRows = 1)
        {
            if (lstTabs.Count == 0)
                AddTab();
            for (int i = 0; i < iNumRows; i++)
                lstTabs[lstTabs.Count - 1].lstRows.Add(new List<ReportGridCell>());
        }

        /// <summary>
        /// The report stays as written.
        /// </summary>
        public void FinishedWriting()
        {
        }
    }
}
