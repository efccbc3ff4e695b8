using System.IO;
using BRASATEC.Data.IO;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    internal class LClassv2SettingsFileReader
    {
        private LClassv2SettingsFileReader()
        {
            // Private Constructor
        }

        public class LClassv2SettingsFileInfo
        {
            public int MinGroups = 2;
            public int MaxGroups = 5;
            public bool UseRespondentWeights;
            public bool ReportStandardErrors;
            public bool TabulateSolutions;
            public bool SaveProbabilities = true;
            public bool DisplayRescaledUtils = true;
            public int MaxIterations = 100;
            public double ConvergenceLimit = 1E-2;
            public int RandomSeed;
            public int NumReplications = 1;
        }

        /// <summary>
        /// The settings are read in a fixed order. The quoted names are only used by the reader, so
        /// reordering these calls breaks parsing.
        /// </summary>
        public static LClassv2SettingsFileInfo Read(string strFile)
        {
            if (!File.Exists(strFile))
            {
                throw new FileNotFoundException("The specified file could not be found.", strFile);
            }

            using (TokenFileReader tfr = TokenFileReader.Open(strFile))
            {
                // The field defaults only matter if the reader leaves a field unset. A successful
                // read overwrites all of them.
                LClassv2SettingsFileInfo lst = new LClassv2SettingsFileInfo();

                lst.MinGroups = tfr.GetPositiveInteger("minimum groups");
                lst.MaxGroups = tfr.GetPositiveInteger("maximum groups");
                lst.UseRespondentWeights = tfr.GetPositiveInteger("choice for respondent weights") > 0;
                lst.ReportStandardErrors = tfr.GetPositiveInteger("choice to report standard errors") > 0;
                lst.TabulateSolutions = tfr.GetPositiveInteger("choice to tabulate all solutions") > 0;
                // Any positive value turns a flag on.
                lst.SaveProbabilities = tfr.GetPositiveInteger("choice to save probabilities") > 0;
                lst.DisplayRescaledUtils = tfr.GetPositiveInteger("choice to display rescaled utilities") > 0;
                lst.MaxIterations = tfr.GetPositiveInteger("maximum number of iterations");
                lst.ConvergenceLimit = tfr.GetNumber("convergenc limit");
                lst.RandomSeed = tfr.GetPositiveInteger("random seed");
                lst.NumReplications = tfr.GetPositiveInteger("number of replications");

                return lst;
            }
        }
    }
}
