using System.IO;
using System.Text;
using BRASATEC.Application;
using CoLClassEngineLib;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// Passes the estimation engine's progress to the application's status line, and keeps the
    /// engine's log so that it can be added to the project's .log file.
    /// </summary>
    internal class ProgressAdapter : IProgressWindow, IExportLogFile
    {
        /// <summary>
        /// May be null when no status line is shown.
        /// </summary>
        private IStatus status;
        private StringBuilder sbLog = new StringBuilder();

        public ProgressAdapter(IStatus status)
        {
            this.status = status;
        }

        #region IProgressWindow Members

        public void SetParentWindow(int hWnd)
        {
        }

        public void AddMessage(string bstrMessage, int lPercent)
        {
            sbLog.AppendLine(bstrMessage);
            if (status != null)
            {
                status.SetMessage(string.Format("{0} ({1}%)", bstrMessage, lPercent));
            }
        }

        public void SetFinalReport(string bstrReport)
        {
            sbLog.AppendLine(bstrReport);
        }

        #endregion

        #region IExportLogFile Members

        /// <summary>
        /// Appends the engine's log to the file, UTF-8 with CRLF line ends as the build log.
        /// </summary>
        public void SaveLog(string strFile)
        {
            File.AppendAllText(strFile, sbLog.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n"), Encoding.UTF8);
        }

        #endregion
    }
}
