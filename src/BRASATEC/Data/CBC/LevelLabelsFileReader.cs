using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Reads a level labels file (see CSVFile for separator, numbers and quoting): one row per
    /// level, "attribute, level, label, value", attribute and level 1-based. A row whose first
    /// cell is not a number, such as a row of column names, is skipped. Levels the file leaves
    /// out keep their label and value.
    /// </summary>
    public class LevelLabelsFileReader
    {
        private readonly Dictionary<string, KeyValuePair<string, double>> dicLevels = new Dictionary<string, KeyValuePair<string, double>>();

        private LevelLabelsFileReader()
        {
        }

        public static LevelLabelsFileReader Open(string strFile, CultureInfo culture)
        {
            LevelLabelsFileReader reader = new LevelLabelsFileReader();
            double dValue;
            foreach (string[] astrCells in File.ReadLines(strFile).Where(s => s.Trim().Length > 0).Select(s => CSVFile.SplitLine(s, culture)))
            {
                if (!double.TryParse(astrCells[0], NumberStyles.Float, culture, out dValue))
                    continue;
                reader.dicLevels[Key(int.Parse(astrCells[0], culture) - 1, int.Parse(astrCells[1], culture) - 1)] =
                    new KeyValuePair<string, double>(astrCells[2], double.Parse(astrCells[3], NumberStyles.Float, culture));
            }

            return reader;
        }

        /// <summary>
        /// The label and value of a level, both 0-based; false when the file does not have it.
        /// </summary>
        public bool Query(int iAtt, int iLevel, ref string strLabel, ref double dValue)
        {
            KeyValuePair<string, double> level;
            if (!dicLevels.TryGetValue(Key(iAtt, iLevel), out level))
                return false;
            strLabel = level.Key;
            dValue = level.Value;
            return true;
        }

        private static string Key(int iAtt, int iLevel)
        {
            return iAtt + ":" + iLevel;
        }
    }
}
