/*
 * Writes a legacy .val file with each attribute's label and level values. The values depend on the
 * attribute's coding: part-worth and excluded attributes get 1 to n, linear ones their stored
 * level values, and Specified ones the lowest and highest value seen in the data. The data file is
 * opened, and every respondent read, only when at least one attribute is Specified. Any other
 * coding stops the export with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.CBC;
using LegacyData = BRASATEC.Data.Legacy;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    class VALFileExport
    {
        public static void Create(string strFile, ILClassProject project)
        {
            IAttributeInfo attTable = project.AttributeInfo;

            int nAttributes = attTable.AttributeCount;

            bool foundNonLevelContinuousAttribute = false;
            
            // The loop stops at the first Specified attribute, since one is enough to require the
            // data scan.
            for (int i = 0; i < nAttributes && !foundNonLevelContinuousAttribute; i++)
            {
                if (attTable.GetAttributeCodingMethod(i) == AttributeCodingMethod.Specified)
                {
                    foundNonLevelContinuousAttribute = true;
                }
            }
            // Both arrays have one slot per attribute but are filled only for Specified
            // attributes. The other slots stay zero and are never written.
            double[] nonLevelMins = new double[nAttributes];
            double[] nonLevelMaxes = new double[nAttributes];

            //only need to check data if there are any non-level-valued continuous attributes
            if (foundNonLevelContinuousAttribute)
            {
                ICBCData data = project.DataInfo;
                data.OpenDataFile();
                
                for (int i = 0; i < nAttributes; i++)
                {
                    // The ends of the int range are starting points, so the first value seen
                    // replaces them. An attribute that never appears in a concept keeps them, and
                    // they are written as its range.
                    nonLevelMins[i] = Int32.MaxValue;
                    nonLevelMaxes[i] = Int32.MinValue;
                }

                CBCRespondent resp;
                try
                {
                    while (data.ReadNextRespondent(out resp))
                    {
                        for (int task = 0; task < resp.TaskCount; task++)
                        {
                            for (int conc = 0; conc < resp.Tasks[task].NumConcepts; conc++)
                            {
                                // Attribute positions within a task are used directly as attribute
                                // table indexes, so the data columns must line up with the table.
                                for (int att = 0; att < resp.Tasks[task].NumAttributes; att++)
                                {
                                    if (attTable.GetAttributeCodingMethod(att) == AttributeCodingMethod.Specified)
                                    {
                                        // For example, values 2.5, 10 and 4 across all concepts
                                        // leave a minimum of 2.5 and a maximum of 10.
                                        nonLevelMins[att] = Math.Min(nonLevelMins[att], resp.Tasks[task].Concepts[conc, att]);
                                        nonLevelMaxes[att] = Math.Max(nonLevelMaxes[att], resp.Tasks[task].Concepts[conc, att]);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The data file is closed even if reading a respondent throws.
                    data.CloseDataFile();
                }
            }

            //build the attribute info to write to the file
            List<string> attributeLabels = new List<string>();
            List<double[]> attributeLevelValues = new List<double[]>();

            for (int i = 0; i < nAttributes; i++)
            {
                attributeLabels.Add(attTable.GetAttributeLabel(i));
                double[] levels = null;
                AttributeCodingMethod coding;

                coding = attTable.GetAttributeCodingMethod(i);

                switch (coding)
                {
                    //user coded, numeric coded, all will just be 1, 2, ... n
                    case AttributeCodingMethod.PartWorth:
                    case AttributeCodingMethod.Exclude:
                        levels = new double[attTable.GetAttributeLevelCount(i)];
                        for (int j = 0; j < attTable.GetAttributeLevelCount(i); j++)
                        {
                            levels[j] = j + 1;
                        }
                        break;

                    case AttributeCodingMethod.Linear:
                        levels = new double[attTable.GetAttributeLevelCount(i)];
                        for (int j = 0; j < attTable.GetAttributeLevelCount(i); j++)
                        {
                            levels[j] = attTable.GetAttributeLevelValue(i, j, false);
                        }
                        break;

                    //non level-valued continuous attribute only contains the min and max
                    case AttributeCodingMethod.Specified:
                        // A Specified attribute always yields exactly two values, whatever its
                        // level count.
                        levels = new double[2];
                        levels[0] = nonLevelMins[i];
                        levels[1] = nonLevelMaxes[i];
                        break;

                    default:
                        // Any coding other than the four handled here stops the export before the
                        // file is written.
                        throw new Exception("This attribute coding is not supported at this time.");
                }

                attributeLevelValues.Add(levels);
            }

            // Labels and level arrays are passed in attribute order, one entry each.
            BRASATEC.Data.Legacy.LegacyLevelValuesFileWriter.Create(strFile
                , attributeLabels.ToArray(), attributeLevelValues.ToArray());
        }
    }
}
