/*
 * Writes the latent class solution to a legacy utility file through the COM utility file object.
 * It first walks the attributes and interactions to build per-attribute level counts, legacy
 * codings, the interaction pair list and a flat label array. Labels are laid out in the same order
 * the parameters are counted: attribute columns first, then every level combination of each
 * interaction. The header gets these arrays plus the None flag and the group range. Then one group
 * block is added per solution size, with weights turned into respondent counts. The legacy file
 * must be created before the header, and the header must be written before any group.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    using BRASATEC.Application;
    using BRASATEC.Data.Conjoint;
    using BRASATEC.Data.CBC;

    using CoLClassEngineLib;
    using CoLegacyFileLib;
    
    /// <summary>
    /// Writes the group utilities of all solution sizes to a legacy utility file in UTF-16 without
    /// BOM and CRLF line ends.
    /// </summary>
    internal class LCUFileExport
    {
        public static void Write(string strFile, ILClassProject project, ChoiceTaskNoneOption enumNone, ILClassResults results, IInterfaceRequest request)
        {
            // Declared outside the try so the catch can close a file that was already created.
            IUtilityFile pLCUFile = null;
            try
            {
                int nMinGroups = 0;
                int nMaxGroups = 0;

                // Both bounds are filled by reference, and the size loop below covers them
                // inclusively.
                results.GetNumGroups(ref nMinGroups, ref nMaxGroups);
                var nRespondents = results.GetNumRespondents();

                pLCUFile = new CoUtilityFileClass();
                // Must come before WriteHeader and AddGroup, which write into the file opened
                // here.
                pLCUFile.CreateNew(strFile, ENUM_LEGACY_FILE_ENCODING.ENUM_LEGACY_FILE_ENCODING_UTF16_NOBOM, ENUM_LEGACY_FILE_LINEFEED.ENUM_LEGACY_FILE_LINEFEED_CRLF);

                int nAttributes = project.AttributeInfo.AttributeCount;        
                int nParameters = 0;

                var anAttLevelCount = new int[nAttributes];
                // Parallel to anAttLevelCount with one entry per attribute; a coding not matched
                // below keeps the enum's zero value.
                var aenAttCoding = new ENUM_LEGACY_FILE_ATT_CODING[nAttributes];
                for (int i = 0; i < nAttributes; i++)
                {
                    anAttLevelCount[i] = project.AttributeInfo.GetAttributeLevelCount(i);
                    switch (project.AttributeInfo.GetAttributeCodingMethod(i))
                    {
                        case AttributeCodingMethod.PartWorth:
                            aenAttCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_CATEGORICAL;
                            // The label count matches the utility layout: categorical attributes
                            // add one per level, linear and quadratic one each, paired comparisons
                            // none.
                            nParameters += anAttLevelCount[i];
                            break;
                        case AttributeCodingMethod.Linear:
                            aenAttCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_LINEAR;
                            nParameters++;
                            break;
                        case AttributeCodingMethod.Quadratic:
                            aenAttCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_QUADRATIC;
                            nParameters++;
                            break;
                        // Paired-comparison attributes get a legacy coding but add nothing to
                        // nParameters, so they take no label slot.
                        case AttributeCodingMethod.PairedComparisons:
                            aenAttCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_PAIRED_COMPARISONS;
                            break;
                    }
                }

                // Holds each interaction as two adjacent attribute indices, element 2i first and
                // 2i+1 second, and is passed to WriteHeader in that form.
                var anInteractions = new int[project.AttributeInfo.InteractionCount * 2];
                for (int i = 0; i < project.AttributeInfo.InteractionCount; i++)
                {
                    project.AttributeInfo.GetInteraction(i, out anInteractions[i * 2], out anInteractions[i * 2 + 1]);

                    // Stays 0 for paired-comparison or other codings, so such an interaction adds
                    // no parameters at all.
                    int n = 0;
                    switch (project.AttributeInfo.GetAttributeCodingMethod(anInteractions[i * 2]))
                    {
                        case AttributeCodingMethod.PartWorth:
                            n = anAttLevelCount[anInteractions[i * 2]];
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.Quadratic:
                            n = 1;
                            break;
                    }

                    int m = 0;
                    switch (project.AttributeInfo.GetAttributeCodingMethod(anInteractions[i * 2 + 1]))
                    {
                        case AttributeCodingMethod.PartWorth:
                            m = anAttLevelCount[anInteractions[i * 2 + 1]];
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.Quadratic:
                            m = 1;
                            break;
                    }

                    // An interaction adds the product of both sides' counts, e.g. a 3-level by
                    // 4-level categorical pair adds 12.
                    nParameters += n * m; 
                }

                // Write cursor into aLabels, running through attribute labels and then interaction
                // labels without resetting.
                int nLabel = 0;
                // Labels are filled for attributes and interactions only; the array has no slot
                // for the None.
                var aLabels = new string[nParameters];
                // Follows the same coding cases as the counting loop above, so every slot counted
                // there is filled here in the same order.
                for (int i = 0; i < nAttributes; i++)
                {
                    switch (project.AttributeInfo.GetAttributeCodingMethod(i))
                    {
                        case AttributeCodingMethod.PartWorth:
                            for (int j = 0; j < anAttLevelCount[i]; j++)
                            {
                                aLabels[nLabel] = project.AttributeInfo.GetAttributeLevelLabel(i, j);
                                nLabel++;
                            }
                            // Continue moves to the next attribute; nothing follows the switch in
                            // this loop body, so it acts like break.
                            continue;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.Quadratic:
                            aLabels[nLabel] = project.AttributeInfo.GetAttributeLabel(i);
                            nLabel++;
                            continue;
                    }
                }

                // Interaction labels follow all attribute labels and are built from the same
                // per-side label lists as the CSV export.
                for (int i = 0; i < project.AttributeInfo.InteractionCount; i++)
                {
                    var labels1 = new List<string>();

                    switch (project.AttributeInfo.GetAttributeCodingMethod(anInteractions[i * 2]))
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
                    switch (project.AttributeInfo.GetAttributeCodingMethod(anInteractions[i * 2 + 1]))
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
                    
                    foreach (var label1 in labels1)
                    {
                        foreach (var label2 in labels2)
                        {
                            // Each side is cut to at most 10 characters, e.g. "Temperature" and
                            // "Size" give "Temperatur x Size".
                            aLabels[nLabel++] = label1.Substring(0, Math.Min(label1.Length, 10)) + " x " + label2.Substring(0, Math.Min(label2.Length, 10));
                        }
                    }
                }


                if (enumNone != ChoiceTaskNoneOption.NotPresent && ((IEstimationSettings)project).EstimateNone)
                {
                    // Counted after the array is allocated, so aLabels holds no element for the
                    // None.
                    nParameters++;
                }

                // The None flag repeats the test above, so the header declares a None exactly when
                // the counter was raised for it.
                pLCUFile.WriteHeader(nAttributes, ref anAttLevelCount, ref aenAttCoding, ref anInteractions, ref aLabels,
                    enumNone != ChoiceTaskNoneOption.NotPresent && ((IEstimationSettings)project).EstimateNone, nMinGroups, nMaxGroups);

                // One group block per solution size, written in ascending size order after the
                // header.
                for (int nSize = nMinGroups; nSize <= nMaxGroups; nSize++)
                {
                    int nSegmentVariables = 0;
                    double[] adUtilities = null, adNotUsed = null, adWeights = null;

                    // adUtilities is a flat array of nSize blocks, one per group; the unused array
                    // is not written.
                    results.GetSolution(nSize, out nSegmentVariables, out adUtilities, out adNotUsed, out adWeights);

                    for (int i = 0; i < nSize; i++)
                    {
                        // Weights come back as shares; scaling by respondent count stores group
                        // sizes, e.g. 0.25 of 400 is 100.
                        adWeights[i] *= nRespondents;    // ILClassResults automatically weights by number of people
                    }

                    // Utilities go to the file in the flat form returned by the engine, and
                    // weights are already scaled to counts.
                    pLCUFile.AddGroup(nSize, ref adWeights, ref adUtilities);
                }

                // After an exception the catch below closes the legacy file.
                pLCUFile.Close();
            }
            catch (Exception e)
            {
                // Still null if the failure happened before the file object was created, e.g. in
                // GetNumGroups.
                if (pLCUFile != null)
                    pLCUFile.Close();

                // Without a request object the error is not reported, and the method returns
                // normally.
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
