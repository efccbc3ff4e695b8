using System;
using System.Drawing;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// How a report cell is drawn; values combine.
    /// </summary>
    [Flags]
    public enum ReportGridCellStyles
    {
        None = 0,
        Normal = None,
        Tab = 1,
        Bold = 2,
        RightBorder = 4
    }

    /// <summary>
    /// A report written cell by cell, row by row, on one or more tabs.
    /// </summary>
    public interface IReportGrid
    {
        /// <summary>
        /// Number of decimals shown for numbers.
        /// </summary>
        int Precision { get; }

        void Clear();

        void BeginWriting(bool bAddTab, string strTitle = "");

        void AddTab(string strTitle = "");

        void Write(object obj, StringAlignment alignment = StringAlignment.Near, FontStyle fstyle = FontStyle.Regular, ReportGridCellStyles cstyle = ReportGridCellStyles.Normal);

        /// <summary>
        /// Skips one cell.
        /// </summary>
        void Write();

        void LineFeed(int iNumRows = 1);

        void FinishedWriting();
    }
}
