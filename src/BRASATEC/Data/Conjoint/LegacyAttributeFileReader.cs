using System.Collections.Generic;
using BRASATEC.Data.CBC;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Reads a legacy attribute file (.att), a text file of tokens (see TokenFileReader):
    /// <list type="bullet">
    /// <item>the attribute count; then per attribute a line "levels coding rank" (the coding is read
    /// and not used, the .eff file sets it; rank: 0 none, 1 best to worst, 2 worst to best),
    /// followed by one line per level holding the level's label;</item>
    /// <item>optionally the attribute info section: a line "info", then per attribute a line with
    /// its label and a line with its level values;</item>
    /// <item>optionally the task section, last: a line "tasks", then per task a line
    /// "type include label" (type 0 random, 1 fixed; include 1 or 0).</item>
    /// </list>
    /// Without the info section the attributes have no labels and their level values are 0.
    /// </summary>
    public class LegacyAttributeFileReader
    {
        private readonly AttributeTable oTable = new AttributeTable();
        private readonly List<CBCData.ChoiceTaskListItem> lstTasks = new List<CBCData.ChoiceTaskListItem>();

        private LegacyAttributeFileReader()
        {
        }

        public IAttributeInfo AttributeInfo
        {
            get { return oTable; }
        }

        public bool ContainsAttributeInfoSection { get; private set; }

        public IEnumerable<CBCData.ChoiceTaskListItem> TaskListInfo
        {
            get { return lstTasks; }
        }

        public AttributeTable GetAttributeTable()
        {
            return oTable;
        }

        public static LegacyAttributeFileReader Open(string strFile)
        {
            LegacyAttributeFileReader reader = new LegacyAttributeFileReader();
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                int nAttributes = filData.ReadInt32();
                for (int i = 0; i < nAttributes; i++)
                {
                    int nLevels = filData.ReadInt32();
                    filData.ReadInt32();
                    Attribute att = new Attribute(string.Empty, AttributeCodingMethod.PartWorth, (AttributeRankOrder)filData.ReadInt32());
                    for (int j = 0; j < nLevels; j++)
                        att.AddLevel(new AttributeLevel { Label = filData.ReadLine().Trim() });
                    reader.oTable.AddAttribute(att);
                }

                while (filData.PeekToken())
                {
                    string strSection = filData.ReadLine().Trim().ToLowerInvariant();
                    if (strSection == "info")
                    {
                        reader.ContainsAttributeInfoSection = true;
                        foreach (Attribute att in reader.oTable.Attributes)
                        {
                            att.Label = filData.ReadLine().Trim();
                            foreach (AttributeLevel lev in att.Levels)
                                lev.Value = filData.ReadDouble();
                        }
                    }
                    else if (strSection == "tasks")
                    {
                        while (filData.PeekToken())
                        {
                            ChoiceTaskType type = (ChoiceTaskType)filData.ReadInt32();
                            bool bInclude = filData.ReadInt32() != 0;
                            reader.lstTasks.Add(new CBCData.ChoiceTaskListItem(filData.ReadLine().Trim(), type, bInclude));
                        }
                    }
                }
            }

            reader.oTable.ClearDirty();
            return reader;
        }
    }
}
