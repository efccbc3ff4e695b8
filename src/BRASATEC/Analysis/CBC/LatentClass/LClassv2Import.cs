/*
 * Builds a latent class project from a legacy .cho or .chs data file plus side files, each handled
 * by its extension. Every side file is read first into its own reader, and may then be moved to a
 * .bak copy. The project is then put together in a fixed order: the attribute table from the .att
 * file or, failing that, from the data file; labels and level values checked against a .val file;
 * codings and interactions from .eff; the task list and the .sub subset; .con constraints and .qal
 * filters; .wt weighting; and .par settings last, which can turn weighting back off. The request
 * object asks the user which source to keep when two disagree.
 */
using System;

using System.Linq;
using System.IO;

using BRASATEC;
using BRASATEC.Analysis.CBC;

using BRASATEC.Application;

using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.CBC;

using LegacyData = BRASATEC.Data.Legacy;
using Attribute = BRASATEC.Data.Conjoint.Attribute;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    internal class LClassv2Import
    {
        /// <summary>
        /// The data file extension is compared case-insensitively, and anything other than .cho or
        /// .chs throws. Import paths with an extension not handled below are not read.
        /// </summary>
        public static LClassProjectParams_v4_7_0 Import(string strDataFile, string[] astrImportFiles, bool bAddBakExtensions, IStatus status, IInterfaceRequest request)
        {
            LClassProjectParams_v4_7_0 newProject = new LClassProjectParams_v4_7_0();

            // initialize objects
            LegacyAttributeFileReader att = null;           // attribute/level structure and variable descriptions
            LegacyData.LegacyEffectsFileReader eff = null;  // codings, interactions
            LegacyData.LegacyLevelValuesFileReader val = null;         // attribute and level labels, level values
            LClassv2SettingsFileReader.LClassv2SettingsFileInfo prm = null;               // analysis settings (# gr, run index, etc.)
            LegacyConstraintFileReader con = null;          // part-worth constraints
            LegacyData.LegacyTaskFilterFileReader sub = null;           // task subset
            LegacyData.LegacyRespondentFilterFileReader qal = null;           // respondent filters
            // Zero means no respondent weighting variable. A .wt file replaces it with the number
            // its reader returns.
            int nRespWtVar = 0;
            
            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            string strEx = Path.GetExtension(strDataFile);
            if (String.Compare(strEx, ".cho", true) == 0 || 
                String.Compare(strEx, ".chs", true) == 0)
            {
                newProject.CBCData.SetFileType(DataFileTypes.CHO);
                newProject.CBCData.SetDataFile(strDataFile);
            }
            else
            {
                throw new Exception("The data file is invalid.");
            }

            // If two files share an extension, the later one in the array replaces the earlier
            // reader.
            foreach (string strImport in astrImportFiles)
            {
                if (status != null)
                {
                    status.IncrementPosition(String.Format("Reading '{0}'...", strImport));
                }
                string strExtension = Path.GetExtension(strImport);
                if (String.Compare(strExtension, ".att", true) == 0)
                {
                    att = LegacyAttributeFileReader.Open(strImport);
                }
                else if (String.Compare(strExtension, ".eff", true) == 0)
                {
                    eff = LegacyData.LegacyEffectsFileReader.Read(strImport);
                }
                else if (String.Compare(strExtension, ".val", true) == 0)
                {
                    val = LegacyData.LegacyLevelValuesFileReader.Read(strImport);
                }
                else if (String.Compare(strExtension, ".con", true) == 0)
                {
                    con = LegacyConstraintFileReader.Read(strImport);
                }
                else if (String.Compare(strExtension, ".sub", true) == 0)
                {
                    sub = LegacyData.LegacyTaskFilterFileReader.Read(strImport);
                }
                else if (String.Compare(strExtension, ".qal", true) == 0)
                {
                    qal = LegacyData.LegacyRespondentFilterFileReader.Read(strImport);
                }
                else if (String.Compare(strExtension, ".par", true) == 0)
                {
                    prm = LClassv2SettingsFileReader.Read(strImport);
                }
                else if (String.Compare(strExtension, ".wt", true) == 0)
                {
                    nRespWtVar = LegacyData.LegacyRespondentWeightingFileReader.Read(strImport);
                }
                // This runs after the read and for every path, including paths with an extension
                // that was not read. File.Copy overwrites any existing .bak copy.
                if (bAddBakExtensions)
                {
                    //case where the user selected a non-bak file, we need to back it up in .bak as well
                    File.Copy(strImport, strImport + ".bak", true);
                    //and then delete the non-bak file (now we won't pick it up when looking for .bak)
                    File.Delete(strImport);
                }
            }
            // bUseAttribValues means an .att attribute info section and a .val file both exist, so
            // the two are compared and the user chooses on a conflict. bAttribValues means a .val
            // file exists without that section, so its labels and values are copied in without
            // asking.
            bool bUseAttribValues = false;
            bool bAttribValues = false;
            // An .att file with no attributes is treated as missing, and the data file is scanned
            // instead.
            if (att != null && att.AttributeInfo.AttributeCount > 0)
            {
                newProject.AttributeTable = att.GetAttributeTable();
                bUseAttribValues = val != null && att.ContainsAttributeInfoSection;
                bAttribValues = val != null && !att.ContainsAttributeInfoSection;

                //Attribute labels and level values are optional in the .att file
                if (!newProject.AttributeTable.AttributeLevelValuesInitialized && val == null)
                {
                    //give them a value of 1, 2, ..., the number of levels for each attribute
                    for (int i = 0; i < newProject.AttributeTable.AttributeCount; i++)
                    {
                        // Only attributes whose level values were left unset get 1, 2, ... n. This
                        // step is skipped when a .val file is present, because its values are
                        // applied below.
                        if (!newProject.AttributeTable[i].LevelValuesInitialized)
                        for (int j = 0; j < newProject.AttributeTable[i].LevelCount; j++)
                        {
                            newProject.AttributeTable[i][j].Value = j + 1;
                        }
                        
                    }
                }
                if (!newProject.AttributeTable.AttributeLabelsInitialized && val == null)
                {
                    for (int i = 0; i < newProject.AttributeTable.AttributeCount; i++)
                    {
                        // Only empty labels get the default, so a label given in the .att file is
                        // kept.
                        if (newProject.AttributeTable[i].Label.Length == 0)
                        {
                            newProject.AttributeTable[i].Label = String.Format("Attribute {0}", i + 1);
                        }
                    }
                }
            }
            else if (File.Exists(newProject.CBCData.DataFile))
            {
                // Reached when there is no usable .att file. If the data file does not exist
                // either, the attribute table is left as the new project built it.
                int[] nLevelsPer = null;
                AttributeCodingMethod[] codingMethods = null;
                // no .ATT file, but data file exists
                // Get attribute information from data file
                LegacyChoiceFileReader.BuildAttributeTable(newProject.CBCData.DataFile, ref nLevelsPer, ref codingMethods);
                // Each attribute gets a default label and levels valued 1 to n, so an attribute
                // with 4 levels gets values 1, 2, 3 and 4.
                for (int i = 0; i < nLevelsPer.Length; i++)
                {
                    Attribute newAttribute = new Attribute(String.Format("Attribute {0}", (i + 1)),
                        codingMethods[i], AttributeRankOrder.BestToWorst);
                    for (int j = 0; j < nLevelsPer[i]; j++)
                        newAttribute.AddLevel(new AttributeLevel() { Label = String.Format("Level {0}", (j + 1)), Value = j + 1 });
                    newProject.AttributeTable.AddAttribute(newAttribute);
                }
                // With no .att attribute info to compare against, any .val file is copied in
                // directly.
                bUseAttribValues = false;
                bAttribValues = val != null;
            }
            //else there is no att file and no data file - we can't do anything so it is not added
            if (val != null)
            {
                // The .val file must describe the same number of attributes as the table already
                // built, and below, the same number of levels per attribute. A mismatch throws,
                // which ends the import.
                if (val.AttributeLabels.Length !=
                    newProject.AttributeTable.AttributeCount)
                {
                    throw new Exception("The number of attributes from the VAL file does not match the ATT");
                }
                for (int i = 0; i < newProject.AttributeTable.AttributeCount; i++)
                {
                    Attribute attrib = newProject.AttributeTable[i];
                    if (attrib.LevelCount != val.LevelValues[i].Length)
                    {
                        throw new Exception("The number of levels for attribute " +
                            (i + 1) + " from the VAL file does not match the ATT");
                    }
                    if (bUseAttribValues)
                    {
                        // check labels and values with previous labels and values from ATT file
                        if (attrib.Label != val.AttributeLabels[i])
                        {
                            string strMsg = String.Format("The label for attribute {0} found in the ATT file\n\n   '{1}'\n\ndoes not match the one found in the VAL file\n\n   '{2}'\n\nWould you like to use the label from the ATT file or the VAL file?"
                                , (i + 1), attrib.Label, val.AttributeLabels[i]);
                            // A return of 1 takes the .val label; any other answer keeps the .att
                            // label.
                            if (request.Request(strMsg, "Label Mismatch", "Use the ATT file", "Use the VAL file") == 1)
                                attrib.Label = val.AttributeLabels[i];
                        }
                        // Values are compared level by level. One differing level is enough to ask
                        // about the whole attribute, and the chosen source is then used for all of
                        // its levels.
                        bool equal = true;
                        for (int j = 0; j < attrib.LevelCount; j++)
                        {
                            if (attrib[j].Value != val.LevelValues[i][j])
                                equal = false;
                        }
                        if (!equal)
                        {
                            string strMsg = String.Format("The level values for attribute {0} found in the ATT file do not match those found in the VAL file.  Would you like to use the values from the ATT file or the VAL file?", (i + 1), attrib.Label, val.AttributeLabels[i]);
                            if (request.Request(strMsg, "Level Value Mismatch", "Use the ATT file", "Use the VAL file") == 1)
                                for (int j = 0; j < attrib.LevelCount; j++)
                                    attrib[j].Value = val.LevelValues[i][j];
                        }
                    }
                    else if (bAttribValues)
                    {
                        // copy new info from VAL file to project
                        attrib.Label = val.AttributeLabels[i];
                        for (int j = 0; j < attrib.LevelCount; j++)
                            attrib[j].Value = val.LevelValues[i][j];
                    }
                }
            }

            // We want to default the codings to numeric if the .att file codings do not contain has_codings,
            // instead of actually reading the .att file for codings, because the att file has 5 (UserCoded) written to it 
            // all the time.

            if (eff != null && eff.Codings != null)
            {
                // Every attribute is first reset to part-worth coding, and the .eff codings then
                // override it by position. Attributes beyond the end of eff.Codings stay
                // part-worth. Any exception in these loops is discarded, leaving the codings set
                // up to that point.
                try
                {
                    for (int i = 0; i < newProject.AttributeTable.AttributeCount; i++)
                        newProject.AttributeTable[i].CodingMethod = AttributeCodingMethod.PartWorth;

                    for (int i = 0; i < eff.Codings.Length; i++)
                    {
                        newProject.AttributeTable[i].CodingMethod = eff.Codings[i];
                    }
                }
                catch (Exception)
                {
                }
            }
            if (eff != null && eff.Interactions != null)
            {
                foreach (AttributeInteraction interact in eff.Interactions)
                {
                    // Each interaction is added as the pair of attributes given in the .eff file.
                    newProject.AttributeTable.AddInteraction(interact.Attribute1, interact.Attribute2);
                }
            }

            // A task list in the .att file takes precedence. Otherwise the list is built from the
            // data file, and with neither source it is left as it was.
            if (att != null && att.TaskListInfo.Count() > 0)
                newProject.CBCData.TaskInfoList = att.TaskListInfo.ToArray();
            else if (File.Exists(newProject.CBCData.DataFile))
                newProject.CBCData.TaskInfoList = LegacyChoiceFileReader.BuildTaskList(newProject.CBCData.DataFile).ToArray();

            if (sub != null)
            {
                //mark the tasks to drop as false
                int length = newProject.CBCData.TaskInfoList.Length;
                // Every task is excluded first, then the one-based task numbers in the .sub file
                // switch tasks back on. With four tasks and a list {1, 3}, indexes 0 and 2 are
                // included, and indexes 1 and 3 are dropped.
                for (int i = 0; i < length; i++)
                {
                    newProject.CBCData.TaskInfoList[i].IncludeTask = false;
                }
                foreach (int taskIncluded in sub.IncludedTasks)
                {
                    int index = taskIncluded - 1;
                    if (index >= 0 && index < length)
                    {
                        //out of range values can occur if there are more tasks listed in the sub
                        //file than there are in the chs file
                        newProject.CBCData.TaskInfoList[index].IncludeTask = true;
                    }
                }
            }
            if (con != null)
            {
                // Constraints are switched on only when the .con file lists at least one. Every
                // listed constraint is added either way.
                newProject.ConstraintList.Enabled = (con.Constraints.Length > 0);
                foreach (Constraint constraint in con.Constraints)
                {
                    newProject.ConstraintList.AddConstraint(constraint);
                }
            }
            if (qal != null)
            {
                // Respondent filters follow the same rule: filtering is enabled only when the .qal
                // file holds a filter.
                newProject.RespondentFilterList.Enabled = qal.Filters.Length > 0;
                foreach (RespondentFilter filter in qal.Filters)
                {
                    newProject.RespondentFilterList.AddRespondentFilter(filter);
                }
            }
            // The weighting variable is set only when a .wt file returned a nonzero number.
            if (nRespWtVar != 0)
                newProject.RespondentWeightInfo.SetRespondentWeightingVariable(nRespWtVar);
            //adjust values based on .par file, if it exists (not available prior to v2.2)
            if (prm != null)
            {
                // The .par settings are applied after the .wt step, so a .par file that turns
                // weights off clears any weighting variable set above.
                newProject.MinGroups.Value = prm.MinGroups;
                newProject.MaxGroups.Value = prm.MaxGroups;
                if (!prm.UseRespondentWeights)
                    newProject.RespondentWeightInfo.SetRespondentWeightingVariable(0);
                newProject.ReportStandardErrors.Value = prm.ReportStandardErrors;
                newProject.TabulateSolutions.Value = prm.TabulateSolutions;
                newProject.DisplayRescaledUtils.Value = prm.DisplayRescaledUtils;
                newProject.MaxIterations.Value = prm.MaxIterations;
                newProject.ConvergenceLimit.Value = prm.ConvergenceLimit;
                newProject.NumReplications.Value = prm.NumReplications;
                newProject.RandomSeed.Value = prm.RandomSeed;
            }
            //adjust value based on .eff file, if it exists (not available earlier than v2.3)
            if (eff != null)
            {
                // The .eff file also sets whether a None option is estimated when one is present.
                newProject.EstimateNoneIfPresent.Value = eff.EstimateNone;
            }
            if (status != null)
                status.End();

            return newProject;
        }
    }
}
