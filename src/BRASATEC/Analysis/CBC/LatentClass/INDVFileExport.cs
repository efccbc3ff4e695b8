/*
 * Computes per-respondent utilities from a latent class solution. For each solution size from the
 * minimum to the maximum group count, it reads the group utilities, reshapes them into a
 * group-by-variable table, and for every respondent sums each variable's group utilities weighted
 * by that respondent's membership probabilities. Each size gets its own CSV with a respondent,
 * weight and expanded-label header, formatted in the given locale. An offset carried across the
 * size loop selects each size's probability block, and an optional layout XML is written once
 * after all sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    using BRASATEC.Application;
    using BRASATEC.Data;
    using BRASATEC.Data.IO;
    using BRASATEC.Data.Conjoint;
    using BRASATEC.Data.CBC;
    using BRASATEC.Analysis;

    using CoLClassEngineLib;
    using CoLegacyFileLib;


    /// <summary>
    /// Writes one CSV per solution size with each respondent's utilities as the membership-weighted
    /// mix of the group utilities.
    /// </summary>
    internal class INDVFileExport
    {
        public static void Write(string strFile, ILClassProject project, bool bWriteLayFile, ILClassResults results, IInterfaceRequest request, CultureInfo locale)
        {
            try
            {
                int nMinGroups = 0;
                int nMaxGroups = 0;
                results.GetNumGroups(ref nMinGroups, ref nMaxGroups);

                int nRespondents = results.GetNumRespondents();

                // Position of the current size's block inside every respondent's probability
                // array; it is shared by all respondents of one size.
                int iOffset = 0;

                for (int nSize = nMinGroups; nSize <= nMaxGroups; nSize++)
                {
                    int nSegmentVariables = 0;
                    double[] adUtilities = null, adNotUsed = null, adWeights = null;

                    results.GetSolution(nSize, out nSegmentVariables, out adUtilities, out adNotUsed, out adWeights);
                    // Reshapes the flat utility array into groups by variables for the weighting
                    // below.
                    var adSegments = new double[nSize, nSegmentVariables];

                    // Both counters are reused below: i as the respondent index and k as the group
                    // index.
                    int i = 0, k = 0;
                    while (i < nSize)
                    {
                        for (int j = 0; j < nSegmentVariables; j++)
                        {
                            adSegments[i, j] = adUtilities[k++];
                        }

                        i++;
                    }

                    // Each size gets a path derived from the .indv name, e.g. "study.indv" with 3
                    // groups becomes "study_3_groups_individual_utilities.csv".
                    using (var file = new StreamWriter(strFile.Replace(
                        ".indv", string.Format("_{0}_groups_individual_utilities.csv", nSize)), false, Encoding.UTF8))
                    {
                        var columns = new List<string>();
                        columns.AddRange(new string[] { "Respondent", "Respondent Weight" });
                        // The None label is added only when None is estimated and the data offers
                        // a None option, the same test later passed to the layout file.
                        columns.AddRange(CBCEstimationHelpers.GetExpandedVariableLabels(project.AttributeInfo, 
                            ((IEstimationSettings)project).EstimateNone && project.DataInfo.GetNoneOption() != ChoiceTaskNoneOption.NotPresent));
                        file.WriteLine(columns.FormatLine(locale));

                        for (i = 0; i < nRespondents; i++)
                        {
                            string strName = string.Empty;
                            double dWeight = 0;
                            double[] adProb = null;

                            // Respondents are fetched again for every solution size, and each call
                            // returns the probabilities for all sizes.
                            results.GetNextRespondent(i, ref strName, ref dWeight, ref adProb);

                            // Starts at zero so the loop accumulates, e.g. group utilities 1.0 and
                            // -1.0 with probabilities 0.75 and 0.25 give 0.5.
                            var adIndivUtilities = new double[nSegmentVariables];

                            for (int j = 0; j < nSegmentVariables; j++)
                            {
                                for (k = 0; k < nSize; k++)
                                {
                                    // iOffset skips the probabilities of smaller solution sizes;
                                    // e.g. for sizes 2 to 4, size 3 starts at offset 2.
                                    adIndivUtilities[j] += adSegments[k, j] * adProb[iOffset + k];
                                }
                            }

                            var respColumns = new List<string>();
                            respColumns.AddRange(new string[] { strName, dWeight.ToString(locale) });
                            respColumns.AddRange(from u in adIndivUtilities select u.ToString(locale));

                            file.WriteLine(respColumns.FormatLine(locale));
                        }
                    }

                    // Must advance by the group count so the next size reads its own probability
                    // block.
                    iOffset += nSize;
                }


                // Written once after all sizes, with the weight column named as an extra column
                // beside the utilities.
                if (bWriteLayFile)
                {
                    OnlineSimulatorLayoutFile.Create(strFile.Replace(".indv", "_utility_layout.xml"), "Latent Class",
                        Path.GetFileNameWithoutExtension(project.GetProjectFileName()), "RespID", null, new[] { "Respondent Weight" }, project.AttributeInfo,
                        ((IEstimationSettings)project).EstimateNone && project.DataInfo.GetNoneOption() != ChoiceTaskNoneOption.NotPresent);
                }
            }
            catch (Exception e)
            {
                // With no request object the exception is swallowed, and files of sizes already
                // finished remain on disk.
                if (request != null)
                {
                    request.Request("An error occurred writing the probability file:\n\n" +
                        e.Message, "File creation error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
