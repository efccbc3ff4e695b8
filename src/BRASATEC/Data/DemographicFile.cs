using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Application;
using BRASATEC.Data.IO;

namespace BRASATEC.Data
{
    /// <summary>
    /// A demographics file: a CSV file (see CSVFile) with one row per respondent, the respondent
    /// number in the first column and the numeric demographic variables after it. An optional first
    /// row holds the labels (it is a label row when its first cell is not a number); without it
    /// the variables are named "Variable 1", "Variable 2", ...
    /// </summary>
    public class DemographicFile
    {
        public static readonly string FileFilter = CSVFile.FileFilter;

        /// <summary>
        /// One respondent's values, in the file's column order.
        /// </summary>
        public class Record
        {
            public double[] Variables;
        }

        private readonly Dictionary<string, Record> dicRespondents = new Dictionary<string, Record>();
        private readonly List<string> lstIDs = new List<string>();

        private DemographicFile()
        {
        }

        public static IEnumerable<string> GetVariableLabels(string strFile, CultureInfo culture)
        {
            string[] astrLabels;
            List<double[]> lstRows = CSVFile.ReadNumbers(strFile, culture, out astrLabels);
            if (astrLabels != null)
                return astrLabels.Skip(1).ToArray();
            return Enumerable.Range(1, lstRows.Count > 0 ? lstRows[0].Length - 1 : 0).Select(i => string.Format("Variable {0}", i)).ToArray();
        }

        /// <summary>
        /// The number of different values each variable takes.
        /// </summary>
        public static IEnumerable<int> BuildDemographicCategories(string strFile, CultureInfo culture)
        {
            string[] astrLabels;
            return CountCategories(CSVFile.ReadNumbers(strFile, culture, out astrLabels).Select(r => r.Skip(1).ToArray()));
        }

        /// <summary>
        /// The number of different values in each column of the rows.
        /// </summary>
        public static IEnumerable<int> CountCategories(IEnumerable<double[]> rows)
        {
            List<HashSet<double>> lstValues = new List<HashSet<double>>();
            foreach (double[] adRow in rows)
            {
                for (int i = 0; i < adRow.Length; i++)
                {
                    if (i == lstValues.Count)
                        lstValues.Add(new HashSet<double>());
                    lstValues[i].Add(adRow[i]);
                }
            }

            return lstValues.Select(h => h.Count).ToArray();
        }

        /// <summary>
        /// Reads the whole file; the progress meter is not moved.
        /// </summary>
        public static DemographicFile Open(string strFile, CultureInfo culture, IProgressMeter progress)
        {
            DemographicFile file = new DemographicFile();
            foreach (string strLine in File.ReadLines(strFile).Where(s => s.Trim().Length > 0))
            {
                string[] astrCells = CSVFile.SplitLine(strLine, culture);
                double dValue;
                // A first row whose first cell is not a number holds the labels.
                if (file.lstIDs.Count == 0 && !double.TryParse(astrCells[0], NumberStyles.Float, culture, out dValue))
                    continue;
                file.lstIDs.Add(astrCells[0]);
                file.dicRespondents[astrCells[0]] = new Record { Variables = astrCells.Skip(1).Select(s => double.Parse(s, NumberStyles.Float, culture)).ToArray() };
            }

            return file;
        }

        public IEnumerable<string> RespondentIDs
        {
            get { return lstIDs; }
        }

        /// <summary>
        /// The respondent with this ID, or null.
        /// </summary>
        public Record this[string strID]
        {
            get
            {
                Record record;
                return dicRespondents.TryGetValue(strID, out record) ? record : null;
            }
        }
    }
}
