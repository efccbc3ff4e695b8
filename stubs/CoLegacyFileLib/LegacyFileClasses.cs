// Stand-in for the outside COM library CoLegacyFileLib: plain-text writers of the legacy result
// files (.lcu utilities, .id memberships, .pNN membership probabilities).
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace CoLegacyFileLib
{
    /// <summary>
    /// A text file in UTF-8 or UTF-16 LE, both without BOM, with CRLF line ends; values on a line
    /// are separated by tabs, numbers written in the invariant culture.
    /// </summary>
    public abstract class CoLegacyTextFile
    {
        private StreamWriter m_oWriter;

        public void CreateNew(string bstrFile, ENUM_LEGACY_FILE_ENCODING encoding, ENUM_LEGACY_FILE_LINEFEED linefeed)
        {
            Encoding oEncoding = encoding == ENUM_LEGACY_FILE_ENCODING.ENUM_LEGACY_FILE_ENCODING_UTF16_NOBOM
                ? (Encoding)new UnicodeEncoding(false, false) : new UTF8Encoding(false);
            m_oWriter = new StreamWriter(bstrFile, false, oEncoding);
            m_oWriter.NewLine = "\r\n";
        }

        public void Close()
        {
            if (m_oWriter != null)
            {
                m_oWriter.Dispose();
                m_oWriter = null;
            }
        }

        /// <summary>
        /// Writes the values as one tab-separated line.
        /// </summary>
        protected void WriteLine(params object[] aoValues)
        {
            string[] astr = Array.ConvertAll(aoValues, o => o is double ? ((double)o).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(o, CultureInfo.InvariantCulture));
            m_oWriter.WriteLine(string.Join("\t", astr));
        }

        /// <summary>
        /// The doubles as objects for WriteLine, after an optional leading value.
        /// </summary>
        protected static object[] Values(object oFirst, double[] adValues, int iStart, int iCount)
        {
            object[] ao = new object[iCount + (oFirst == null ? 0 : 1)];
            if (oFirst != null)
            {
                ao[0] = oFirst;
            }
            for (int i = 0; i < iCount; i++)
            {
                ao[ao.Length - iCount + i] = adValues[iStart + i];
            }
            return ao;
        }
    }

    /// <summary>
    /// The .lcu utility file. Header: the attribute count; the level counts; the codings
    /// (0 categorical, 1 linear, 2 quadratic, 3 paired comparisons); the interaction count then
    /// the flat 0-based attribute pairs; the label count then one label per line; the none flag
    /// (0/1); the minimum and maximum group counts. Then per solution: its group count; the group
    /// sizes; one line of utilities per group.
    /// </summary>
    public class CoUtilityFileClass : CoLegacyTextFile, IUtilityFile
    {
        public void WriteHeader(int nAttributes, ref int[] anLevelCounts, ref ENUM_LEGACY_FILE_ATT_CODING[] aenCodings, ref int[] anInteractions, ref string[] astrLabels, bool bNone, int nMinGroups, int nMaxGroups)
        {
            WriteLine(nAttributes);
            WriteLine(Array.ConvertAll(anLevelCounts, n => (object)n));
            WriteLine(Array.ConvertAll(aenCodings, e => (object)(int)e));
            object[] aoPairs = new object[anInteractions.Length + 1];
            aoPairs[0] = anInteractions.Length / 2;
            Array.Copy(anInteractions, 0, aoPairs, 1, anInteractions.Length);
            WriteLine(aoPairs);
            WriteLine(astrLabels.Length);
            foreach (string strLabel in astrLabels)
            {
                WriteLine(strLabel ?? "");
            }
            WriteLine(bNone ? 1 : 0);
            WriteLine(nMinGroups, nMaxGroups);
        }

        public void AddGroup(int nGroups, ref double[] adGroupSizes, ref double[] adUtilities)
        {
            WriteLine(nGroups);
            WriteLine(Values(null, adGroupSizes, 0, nGroups));
            int nVars = adUtilities.Length / Math.Max(1, nGroups);
            for (int g = 0; g < nGroups; g++)
            {
                WriteLine(Values(null, adUtilities, g * nVars, nVars));
            }
        }
    }

    /// <summary>
    /// The .id membership file: one line per respondent with the ID, the weight and the 1-based
    /// membership in each solution, smallest solution first.
    /// </summary>
    public class CoIdFileClass : CoLegacyTextFile, IIdFile
    {
        public void AddRespondent(int nID, double dWeight, ref int[] anMemberships)
        {
            object[] ao = new object[anMemberships.Length + 2];
            ao[0] = nID;
            ao[1] = dWeight;
            Array.Copy(anMemberships, 0, ao, 2, anMemberships.Length);
            WriteLine(ao);
        }
    }

    /// <summary>
    /// The .pNN probability file of one solution: one line per respondent with the ID and the
    /// membership probability of each group.
    /// </summary>
    public class CoPxxFileClass : CoLegacyTextFile, IPxxFile
    {
        public void AddRespondent(int nID, ref double[] adProbabilities)
        {
            WriteLine(Values(nID, adProbabilities, 0, adProbabilities.Length));
        }
    }
}
