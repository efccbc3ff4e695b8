/*
 * Builds a latent class project from one CSV file that holds both the design and the responses.
 * The path must end in .csv, in any case; otherwise an exception is thrown after status.Begin has
 * run. CSVChoiceFile scans the file once for the attribute structure, which becomes attributes
 * with numbered levels, and once more for the choice task list.
 */
using System;
using System.Linq;
using System.IO;

using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

using BRASATEC.Application;

using Attribute = BRASATEC.Data.Conjoint.Attribute;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    internal class SingleCSVImport
    {
        /// <summary>
        /// appsettings must not be null, because its CurrentCulture is passed to both scans. status
        /// may be null, and every call on it is skipped in that case.
        /// </summary>
        public static LClassProjectParams_v4_7_0 Import(string strDataFile, IStatus status, IInterfaceRequest request, IApplicationSettings appsettings)
        {
            LClassProjectParams_v4_7_0 newProject = new LClassProjectParams_v4_7_0();

            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            //Choice data file
            if (String.Compare(Path.GetExtension(strDataFile), ".csv", true) == 0)
            {
                newProject.CBCData.SetFileType(DataFileTypes.SingleCSV);
                newProject.CBCData.SetDataFile(strDataFile);

                int[] nLevelsPer = null;
                AttributeCodingMethod[] codingMethods = null;
                string[] attLabels = null;
                // The scan fills the arrays by reference. nLevelsPer fixes how many attributes are
                // made, and codingMethods and attLabels are read at the same positions.
                CSVChoiceFile.BuildAttributeTable(newProject.CBCData.DataFile, appsettings.CurrentCulture, ref nLevelsPer, ref codingMethods, ref attLabels);

                for (int i = 0; i < nLevelsPer.Length; i++)
                {
                    string label = string.Format("Attribute {0}", (i + 1));

                    // When the scan returns no label array, the default "Attribute n" names are
                    // kept.
                    if (attLabels != null)
                        label = attLabels[i];

                    // Level labels and values are generated, not read: 2 levels give "Level 1" and
                    // "Level 2", valued 1 and 2.
                    Attribute newAttribute = new Attribute(label, codingMethods[i], AttributeRankOrder.BestToWorst);
                    for (int j = 0; j < nLevelsPer[i]; j++)
                        newAttribute.AddLevel(new AttributeLevel() { Label = string.Format("Level {0}", (j + 1)), Value = j + 1 });

                    newProject.AttributeTable.AddAttribute(newAttribute);
                }

                // The second scan reads the same file again, this time for the choice tasks, which
                // become the project's task list.
                CBCData.ChoiceTaskListItem[] choices = CSVChoiceFile.BuildTaskList(newProject.CBCData.DataFile, appsettings.CurrentCulture).ToArray();

                newProject.CBCData.TaskInfoList = choices;
            }
            else
            {
                throw new Exception("The data file is invalid.");
            }

            if (status != null)
                status.End();

            return newProject;
        }
    }
}
