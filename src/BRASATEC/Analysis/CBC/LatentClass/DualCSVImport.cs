/*
 * Builds a latent class project from two CSV files, one for the design and one for the responses.
 * Both paths must end in .csv, in any case, or an exception is thrown before the project's data
 * settings are set. The design file is then scanned twice through DualCSVChoiceFile: first for the
 * attribute structure, which becomes the attribute table with numbered levels, then for the choice
 * task list.
 */
using System;
using System.Linq;
using System.IO;

using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Application;

using LegacyData = BRASATEC.Data.Legacy;
using Attribute = BRASATEC.Data.Conjoint.Attribute;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    internal class DualCSVImport
    {
        /// <summary>
        /// appsettings must not be null, because its CurrentCulture is passed to both file scans.
        /// status may be null, and every call on it is skipped in that case.
        /// </summary>
        public static LClassProjectParams_v4_7_0 Import(string strDesignFile, string strResponseFile, 
            ChoiceTaskNoneOption enumNone, ChoiceTaskResponseType enumResponse, 
            IStatus status, IInterfaceRequest request, IApplicationSettings appsettings)
        {
            LClassProjectParams_v4_7_0 newProject = new LClassProjectParams_v4_7_0();

            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            //Design file
            if (String.Compare(Path.GetExtension(strDesignFile), ".csv", true) != 0)
            {
                throw new Exception("The design file is invalid.");
            }
            //Response file
            if (String.Compare(Path.GetExtension(strResponseFile), ".csv", true) != 0)
            {
                throw new Exception("The response file is invalid.");
            }

            newProject.CBCData.SetFileType(DataFileTypes.DualCSV);
            newProject.CBCData.SetDataFile(strDesignFile);
            newProject.CBCData.SetRespondentFile(strResponseFile);
            newProject.CBCData.SetNoneOption(enumNone);
            newProject.CBCData.SetResponseType(enumResponse);

            int[] nLevelsPer = null;
            AttributeCodingMethod[] codingMethods = null;
            string[] attLabels = null;
            // Fills the three arrays by reference. nLevelsPer sets how many attributes are made,
            // and codingMethods and attLabels are read at the same positions, so they must be at
            // least as long.
            DualCSVChoiceFile.BuildAttributeTable(newProject.CBCData.DataFile, appsettings.CurrentCulture, ref nLevelsPer, ref codingMethods, ref attLabels);

            for (int i = 0; i < nLevelsPer.Length; i++)
            {
                string label = string.Format("Attribute {0}", (i + 1));

                // When the scan finds no labels, attLabels stays null and the default "Attribute
                // n" name is kept.
                if (attLabels != null)
                    label = attLabels[i];

                // Levels are generated, not read: an entry of 3 in nLevelsPer gives "Level 1" to
                // "Level 3" with values 1, 2 and 3.
                Attribute newAttribute = new Attribute(label, codingMethods[i], AttributeRankOrder.BestToWorst);
                for (int j = 0; j < nLevelsPer[i]; j++)
                    newAttribute.AddLevel(new AttributeLevel() { Label = string.Format("Level {0}", (j + 1)), Value = j + 1 });

                newProject.AttributeTable.AddAttribute(newAttribute);
            }

            // Tasks are read from DataFile, which holds the design file path, and not from the
            // response file.
            CBCData.ChoiceTaskListItem[] choices = DualCSVChoiceFile.BuildTaskList(newProject.CBCData.DataFile, appsettings.CurrentCulture).ToArray();

            newProject.CBCData.TaskInfoList = choices;

            if (status != null)
                status.End();

            return newProject;
        }
    }
}
