/*
 * Reads latent class run settings from a legacy .par file into a plain settings object. Read first
 * checks that the file exists, then takes eleven values from a TokenFileReader. Integers are read
 * for the group range, iteration limit, seed, replications and five on/off choices, and a number
 * for the convergence limit. For each choice, any value above zero means on.
 */
using System.IO;
using BRASATEC.Data.IO;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    internal class LClassv2SettingsFileReader
    {
        /// <summary>
        /// The private constructor leaves the static Read method as the only way to use this class.
        /// </summary>
        private LClassv2SettingsFileReader()
        {
            // Private Constructor
        }

        /// <summary>
        /// The field initializers are defaults for objects built directly. Read assigns every
        /// field, so none of these defaults remain after a successful Read.
        /// </summary>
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

        public static LClassv2SettingsFileInfo Read(string strFile)
        {
            // A missing path fails here with a FileNotFoundException that names the file, before
            // any reader is opened.
            if (!File.Exists(strFile))
            {
                throw new FileNotFoundException("The specified file could not be found.", strFile);
            }

            // The using block disposes of the token reader whether the settings are returned or a
            // read throws.
            using (TokenFileReader tfr = TokenFileReader.Open(strFile))
            {
                LClassv2SettingsFileInfo settings = new LClassv2SettingsFileInfo();

                settings.MinGroups = tfr.GetPositiveInteger("minimum groups");
                settings.MaxGroups = tfr.GetPositiveInteger("maximum groups");
                // This flag only records the choice. LClassv2Import uses it to clear the weighting
                // variable when the flag is off.
                settings.UseRespondentWeights = tfr.GetPositiveInteger("choice for respondent weights") > 0;
                settings.ReportStandardErrors = tfr.GetPositiveInteger("choice to report standard errors") > 0;
                settings.TabulateSolutions = tfr.GetPositiveInteger("choice to tabulate all solutions") > 0;
                settings.SaveProbabilities = tfr.GetPositiveInteger("choice to save probabilities") > 0;
                settings.DisplayRescaledUtils = tfr.GetPositiveInteger("choice to display rescaled utilities") > 0;
                settings.MaxIterations = tfr.GetPositiveInteger("maximum number of iterations");
                // The convergence limit is the one value read as a general number, so it can be a
                // fraction such as the 1E-2 default.
                settings.ConvergenceLimit = tfr.GetNumber("convergenc limit");
                settings.RandomSeed = tfr.GetPositiveInteger("random seed");
                settings.NumReplications = tfr.GetPositiveInteger("number of replications");

                return settings;
            }
        }
    }
}
