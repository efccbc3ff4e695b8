using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Comma separated files as the program reads and writes them: cells are separated by the
    /// culture's list separator, numbers are written in the culture, and a cell holding the
    /// separator, a quote or a line break is put in quotes with its quotes doubled. Cells are
    /// trimmed on reading, so "a, b" reads as "a" and "b".
    /// </summary>
    public static class CSVFile
    {
        public static readonly string FileFilter = "CSV Files (*.csv)|*.csv";
        public static readonly string FileExtension = ".csv";

        /// <summary>
        /// Joins the cells into one line of the file, without the line end.
        /// </summary>
        public static string FormatLine(this List<string> lstCells, CultureInfo culture)
        {
            string strSep = culture.TextInfo.ListSeparator;
            return string.Join(strSep, lstCells.Select(s => s.Contains(strSep) || s.Contains("\"") || s.Contains("\n") ?
                "\"" + s.Replace("\"", "\"\"") + "\"" : s).ToArray());
        }

        /// <summary>
        /// Splits one line of the file into its cells.
        /// </summary>
        public static string[] SplitLine(string strLine, CultureInfo culture)
        {
            string strSep = culture.TextInfo.ListSeparator;
            List<string> lstCells = new List<string>();
            StringBuilder sbCell = new StringBuilder();
            bool bQuoted = false;
            for (int i = 0; i < strLine.Length; i++)
            {
                if (strLine[i] == '"')
                {
                    // A doubled quote inside quotes is one quote.
                    if (bQuoted && i + 1 < strLine.Length && strLine[i + 1] == '"')
                        sbCell.Append(strLine[++i]);
                    else
                        bQuoted = !bQuoted;
                }
                else if (!bQuoted && string.CompareOrdinal(strLine, i, strSep, 0, strSep.Length) == 0)
                {
                    lstCells.Add(sbCell.ToString().Trim());
                    sbCell.Length = 0;
                    i += strSep.Length - 1;
                }
                else
                {
                    sbCell.Append(strLine[i]);
                }
            }
            lstCells.Add(sbCell.ToString().Trim());
            return lstCells.ToArray();
        }

        /// <summary>
        /// Reads a file of numbers, one row a line; blank lines are skipped. When the first cell of
        /// the first row is not a number, that row is a label row and comes back in astrLabels
        /// (null otherwise).
        /// </summary>
        public static List<double[]> ReadNumbers(string strFile, CultureInfo culture, out string[] astrLabels)
        {
            List<double[]> lstRows = new List<double[]>();
            astrLabels = null;
            double dValue;
            foreach (string strLine in File.ReadLines(strFile).Where(s => s.Trim().Length > 0))
            {
                string[] astrCells = SplitLine(strLine, culture);
                if (lstRows.Count == 0 && astrLabels == null && !double.TryParse(astrCells[0], NumberStyles.Float, culture, out dValue))
                    astrLabels = astrCells;
                else
                    lstRows.Add(astrCells.Select(s => double.Parse(s, NumberStyles.Float, culture)).ToArray());
            }

            return lstRows;
        }
    }
}
