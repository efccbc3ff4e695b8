/*
 * Implements the report-grid interface with members that do nothing, so analysis code can run its
 * usual begin, write, line-feed and finish sequence without producing output.
 */
using BRASATEC.Analysis;
using System.Drawing;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// 
    /// No UI implemented, so we will just ignore the whole presentation.
    /// 
    /// </summary>

    internal
    class DummyReportGrid : IReportGrid
    {
        /// <summary>
        /// Always 5, so callers that format numbers by this value still get a fixed precision.
        /// </summary>
        public int Precision
        {
            get
            {
                return 5;
            }
        }

        public
        void Clear()
        {
        }

        public
        void BeginWriting(bool bAddTab, string strTitle = "")
        {
        }

        public
        void AddTab(string strTitle = "")
        {
        }

        /// <summary>
        /// Every argument is discarded and nothing is stored, so Clear has nothing to remove.
        /// </summary>
        public
        void Write(object obj, StringAlignment alignment = StringAlignment.Near, FontStyle fstyle = FontStyle.Regular, ReportGridCellStyles cstyle = ReportGridCellStyles.None)
        {
        }

        public
        void Write()
        {
        }

        public
        void LineFeed(int iNumRows = 1)
        {
        }

        public
        void FinishedWriting()
        {
        }
    }
}
