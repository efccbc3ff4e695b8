using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Application;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// The demographics a .cho/.chs file holds. A choice file has no labels for them, so they are
    /// named "Demographic 1", "Demographic 2", ... after the first respondent's count.
    /// </summary>
    public static class ChoDemographicExtractor
    {
        /// <summary>
        /// Writes the demographics as a demographics file (see DemographicFile): a label row, then
        /// "respondent, values..." per respondent. False with the error text when it fails; the
        /// status is not moved.
        /// </summary>
        public static bool Extract(string strDataFile, string strOutFile, CultureInfo culture, IStatus status, ref string strErrors)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(strOutFile, false, Encoding.UTF8))
                {
                    bool bLabels = false;
                    foreach (CBCRespondent resp in LegacyChoiceFileReader.ReadRespondents(strDataFile))
                    {
                        if (!bLabels)
                        {
                            sw.WriteLine(new[] { "Respondent" }.Concat(Labels(resp)).ToList().FormatLine(culture));
                            bLabels = true;
                        }
                        sw.WriteLine(new[] { resp.ID }.Concat(resp.Demographics.Select(d => d.ToString(culture))).ToList().FormatLine(culture));
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                strErrors = e.Message;
                return false;
            }
        }

        /// <summary>
        /// The labels of the file's demographics; null when the file does not exist.
        /// </summary>
        public static IEnumerable<string> RetrieveDemographicLabels(string strChoFile)
        {
            if (!File.Exists(strChoFile))
                return null;
            CBCRespondent resp = LegacyChoiceFileReader.ReadRespondents(strChoFile).FirstOrDefault();
            return resp == null ? new string[0] : Labels(resp);
        }

        /// <summary>
        /// The number of different values each demographic takes.
        /// </summary>
        public static IEnumerable<int> RetrieveDemographicCategories(string strChoFile)
        {
            return DemographicFile.CountCategories(LegacyChoiceFileReader.ReadRespondents(strChoFile).Select(r => r.Demographics));
        }

        private static string[] Labels(CBCRespondent resp)
        {
            return Enumerable.Range(1, resp.Demographics.Length).Select(i => string.Format("Demographic {0}", i)).ToArray();
        }
    }
}
