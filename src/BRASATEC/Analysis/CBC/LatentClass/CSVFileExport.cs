/*
 * Writes a latent class solution summary as delimited text: one header row of column labels, then
 * one row per group for every solution size from the minimum to the maximum group count. The
 * locale supplies both the column separator and the number format. Header columns follow each
 * attribute's coding method, then interaction label pairs, then an optional NONE column. Data rows
 * take their utilities from results.GetSolution for each size. Any exception is caught and shown
 * through the request interface when one is given, and is not rethrown.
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

    using BRASATEC.Data.Conjoint;
    using BRASATEC.Data.CBC;

    using CoLClassEngineLib;
    using CoLegacyFileLib;

    internal class CSVFileExport
    {
        /// <summary>
        /// The request argument may be null, and then a failure is not reported. The project
        /// supplies the column labels and the results supply the numbers.
        /// </summary>
        public static void Write(string strFile, ILClassProject project, ChoiceTaskNoneOption enumNone, ILClassResults results, IInterfaceRequest request, CultureInfo locale)
        {
            try
            {
                // The culture's list separator is used between columns, for example ";" in
                // cultures that use "," as the decimal mark, so that locale-formatted decimals do
                // not split a column.
                var sListSep = locale.TextInfo.ListSeparator;

                int nMinGroups = 0;
                int nMaxGroups = 0;

                // Both bounds are filled by reference, and the loop over solutions below includes
                // both of them.
                results.GetNumGroups(ref nMinGroups, ref nMaxGroups);
                var nRespondents = results.GetNumRespondents();

                using (var file = new StreamWriter(strFile, false, Encoding.UTF8))
                {
                    // These three header columns match the first three values of every data row:
                    // the solution size, the 1-based group index and the scaled group weight.
                    file.Write("Number of Groups" + sListSep + " Group" + sListSep + " Group Membership");

                    var nAttributes = project.AttributeInfo.AttributeCount;

                    var anAttLevelCount = new int[nAttributes];
                    for (int i = 0; i < nAttributes; i++)
                    {
                        anAttLevelCount[i] = project.AttributeInfo.GetAttributeLevelCount(i);
                    }

                    // Interaction pairs are stored flat: interaction i keeps its two attribute
                    // indices at positions 2i and 2i+1.
                    var anInteractions = new int[project.AttributeInfo.InteractionCount * 2];
                    for (int i = 0; i < project.AttributeInfo.InteractionCount; i++)
                    {
                        project.AttributeInfo.GetInteraction(i, out anInteractions[i * 2], out anInteractions[i * 2 + 1]);
                    }

                    for (int i = 0; i < nAttributes; i++)
                    {
                        var coding = project.AttributeInfo.GetAttributeCodingMethod(i);
                        switch (coding)
                        {
                            case AttributeCodingMethod.PartWorth:
                                for (int j = 0; j < anAttLevelCount[i]; j++)
                                {
                                    var attLabel = project.AttributeInfo.GetAttributeLevelLabel(i, j);
                                    // Quotes and separator characters inside a label become
                                    // underscores so the label cannot open a quoted field or add
                                    // an extra column.
                                    file.Write(sListSep + " " + attLabel.Replace("\"", "_").Replace(sListSep, "_"));
                                }
                                break;
                            // Linear and quadratic attributes have a single column, labelled with
                            // the attribute name rather than its levels.
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.Quadratic:
                                var attLabel2 = project.AttributeInfo.GetAttributeLabel(i);
                                file.Write(sListSep + " " + attLabel2.Replace("\"", "_").Replace(sListSep, "_"));
                                break;
                        }
                    }

                    for (int i = 0; i < project.AttributeInfo.InteractionCount; i++)
                    {
                        // Both sides of an interaction build their labels by the same coding rules
                        // as the main effects above.
                        var labels1 = new List<string>();

                        var coding = project.AttributeInfo.GetAttributeCodingMethod(anInteractions[i * 2]);
                        switch (coding)
                        {
                            case AttributeCodingMethod.PartWorth:
                                for (int j = 0; j < anAttLevelCount[anInteractions[i * 2]]; j++)
                                {
                                    labels1.Add(project.AttributeInfo.GetAttributeLevelLabel(anInteractions[i * 2], j));
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.Quadratic:
                                labels1.Add(project.AttributeInfo.GetAttributeLabel(anInteractions[i * 2]));
                                break;

                        }

                        var labels2 = new List<string>();

                        coding = project.AttributeInfo.GetAttributeCodingMethod(anInteractions[i * 2 + 1]);
                        switch (coding)
                        {
                            case AttributeCodingMethod.PartWorth:
                                for (int j = 0; j < anAttLevelCount[anInteractions[i * 2 + 1]]; j++)
                                {
                                    labels2.Add(project.AttributeInfo.GetAttributeLevelLabel(anInteractions[i * 2 + 1], j));
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.Quadratic:
                                labels2.Add(project.AttributeInfo.GetAttributeLabel(anInteractions[i * 2 + 1]));
                                break;
                        }

                        // One column is written for each label pair. For example, a 3-level
                        // part-worth attribute crossed with a 4-level one gives 12 columns, and
                        // crossed with a linear attribute it gives 3.
                        foreach (var label1 in labels1)
                        {
                            foreach (var label2 in labels2)
                            {
                                // Each side is cut to its first 10 characters, so "Very expensive"
                                // becomes "Very expen".
                                var sInteraction = label1.Substring(0, Math.Min(label1.Length, 10)) + " x " + label2.Substring(0, Math.Min(label2.Length, 10));
                                file.Write(sListSep + " " + sInteraction.Replace("\"", "_").Replace(sListSep, "_"));
                            }
                        }
                    }

                    // Both conditions must hold for a NONE column. If the project does not
                    // implement IEstimationSettings, the cast throws and the catch below reports
                    // the error.
                    if (enumNone != ChoiceTaskNoneOption.NotPresent && ((IEstimationSettings)project).EstimateNone)
                    {
                        file.Write(sListSep + " NONE");
                    }

                    file.WriteLine();


                    for (int nSize = nMinGroups; nSize <= nMaxGroups; nSize++)
                    {
                        int nSegmentVariables = 0;
                        double[] adUtilities = null, adNotUsed = null, adWeights = null;

                        // The utilities come back as one flat array covering every group of this
                        // solution. adNotUsed is never read.
                        results.GetSolution(nSize, out nSegmentVariables, out adUtilities, out adNotUsed, out adWeights);

                        // Weights arrive as shares and are turned into respondent counts, for
                        // example 0.25 with 400 respondents gives 100.
                        for (int i = 0; i < nSize; i++)
                        {
                            adWeights[i] *= nRespondents;    // ILClassResults automatically weights by number of people
                        }

                        // nVariable runs across all groups, so group i reads its utilities
                        // starting at i × nSegmentVariables.
                        int nVariable = 0;

                        for (int i = 0; i < nSize; i++)
                        {
                            file.Write(nSize + sListSep + " " + (i + 1) + sListSep + " " + adWeights[i].ToString(locale));

                            for (int j = 0; j < nSegmentVariables; j++)
                            {
                                file.Write(sListSep + " " + adUtilities[nVariable].ToString(locale));
                                nVariable++;
                            }

                            file.WriteLine();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // With no request object the exception is dropped and the method returns normally.
                if (request != null)
                {
                    request.Request("An error occurred writing the solution file:\n\n" +
                        e.Message, "File creation error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
