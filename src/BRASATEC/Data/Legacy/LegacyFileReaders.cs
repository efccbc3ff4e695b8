using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.Legacy
{
    // The legacy files that come with a .cho/.chs file (*.eff, *.qal, *.sub, *.val, *.wt), read
    // through TokenFileReader; the .att, .con and .par files have readers of their own
    // (LegacyAttributeFileReader, LegacyConstraintFileReader, LClassv2SettingsFileReader).

    #region LegacyEffectsFileReader
    /// <summary>
    /// EFF legacy file. The first line lists the main effects: "-n" codes attribute n linear,
    /// "#n" (effects) and "n" (dummy) code it part-worth, and "0" estimates the none. Then pairs
    /// of 1-based attributes that interact.
    /// </summary>
    public class LegacyEffectsFileReader
    {
        #region Properties
        /// <summary>
        /// The coding of attribute i at index i, up to the last attribute the file names; the
        /// attributes it leaves out of the main effects are excluded.
        /// </summary>
        public AttributeCodingMethod[] Codings { get; private set; }

        /// <summary>
        /// The interactions, 0-based.
        /// </summary>
        public IEnumerable<AttributeInteraction> Interactions { get; private set; }

        public bool EstimateNone { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the legacy file and parses it for data.
        /// </summary>
        public static LegacyEffectsFileReader Read(string strFile)
        {
            LegacyEffectsFileReader eff = new LegacyEffectsFileReader();
            Dictionary<int, AttributeCodingMethod> dicMainEffects = new Dictionary<int, AttributeCodingMethod>();
            List<AttributeInteraction> lstInteractions = new List<AttributeInteraction>();
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                foreach (string col in filData.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                {
                    // The attribute number keeps its 1-based value from the file, unlike the
                    // interactions below which are made 0-based.
                    if (col.StartsWith("-"))
                    {
                        dicMainEffects[Convert.ToInt32(col.Remove(0, 1))] = AttributeCodingMethod.Linear;
                    }
                    else if (col.StartsWith("#"))
                    {
                        dicMainEffects[Convert.ToInt32(col.Remove(0, 1))] = AttributeCodingMethod.PartWorth;
                    }
                    else if (Convert.ToInt32(col) > 0)
                    {
                        dicMainEffects[Convert.ToInt32(col)] = AttributeCodingMethod.PartWorth;
                    }
                    else
                    {
                        eff.EstimateNone = true;
                    }
                }

                while (filData.PeekToken())
                {
                    // Example: the pair 2 5 in the file becomes the interaction of attributes 1
                    // and 4.
                    int iAtt1 = filData.ReadInt32();
                    int iAtt2 = filData.ReadInt32();
                    lstInteractions.Add(new AttributeInteraction(iAtt1 - 1, iAtt2 - 1));
                }
            }

            eff.Codings = Enumerable.Range(1, dicMainEffects.Count == 0 ? 0 : dicMainEffects.Keys.Max())
                .Select(i => dicMainEffects.ContainsKey(i) ? dicMainEffects[i] : AttributeCodingMethod.Exclude).ToArray();
            eff.Interactions = lstInteractions;
            return eff;
        }
        #endregion
    }
    #endregion

    #region LegacyRespondentFilterFileReader
    /// <summary>
    /// QAL legacy file: one filter a line, "variable operator value", the variable 1-based and
    /// the operator =, > or &lt;; lines with another operator are skipped.
    /// </summary>
    public class LegacyRespondentFilterFileReader
    {
        public RespondentFilter[] Filters { get; private set; }

        /// <summary>
        /// Reads the legacy file and parses it for data.
        /// </summary>
        public static LegacyRespondentFilterFileReader Read(string strFile)
        {
            List<RespondentFilter> lstFilters = new List<RespondentFilter>();
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                while (filData.PeekToken())
                {
                    string[] filter = filData.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    // Only =, > and < are recognised, so the other comparators can never come
                    // from a QAL file.
                    int iOp = Array.IndexOf(new[] { "=", ">", "<" }, filter[1]);
                    if (iOp >= 0)
                    {
                        RespondentFilterComparator[] aComparators = { RespondentFilterComparator.EqualTo, RespondentFilterComparator.GreaterThan, RespondentFilterComparator.LessThan };
                        lstFilters.Add(new RespondentFilter(Convert.ToInt32(filter[0]), aComparators[iOp], Convert.ToDouble(filter[2], CultureInfo.InvariantCulture)));
                    }
                }
            }

            return new LegacyRespondentFilterFileReader { Filters = lstFilters.ToArray() };
        }
    }
    #endregion

    #region LegacyTaskFilterFileReader
    /// <summary>
    /// SUB legacy file: the numbers of the tasks to include, 1-based.
    /// </summary>
    public class LegacyTaskFilterFileReader
    {
        /// <summary>
        /// Task numbers are stored exactly as read, with no shift to 0-based.
        /// </summary>
        public IEnumerable<int> IncludedTasks { get; private set; }

        /// <summary>
        /// Reads the legacy file and parses it for data.
        /// </summary>
        public static LegacyTaskFilterFileReader Read(string strFile)
        {
            List<int> lstFilter = new List<int>();
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                while (filData.PeekToken())
                {
                    lstFilter.Add(filData.ReadInt32());
                }
            }

            return new LegacyTaskFilterFileReader { IncludedTasks = lstFilter };
        }
    }
    #endregion

    #region LegacyLevelValuesFileReader
    /// <summary>
    /// VAL legacy file: per attribute a label line, then a line of its level values.
    /// </summary>
    public class LegacyLevelValuesFileReader
    {
        public string[] AttributeLabels { get; private set; }

        /// <summary>
        /// LevelValues[attribute][level].
        /// </summary>
        public double[][] LevelValues { get; private set; }

        /// <summary>
        /// Reads the legacy file and parses it for data.
        /// </summary>
        public static LegacyLevelValuesFileReader Read(string strFile)
        {
            List<string> lstLabels = new List<string>();
            List<double[]> lstValues = new List<double[]>();
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                while (filData.PeekToken())
                {
                    // Entries come in line pairs: a label line then a line of values; an odd final
                    // line makes the second ReadLine fail.
                    lstLabels.Add(filData.ReadLine().Trim());
                    lstValues.Add(filData.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => Convert.ToDouble(s, CultureInfo.InvariantCulture)).ToArray());
                }
            }

            return new LegacyLevelValuesFileReader { AttributeLabels = lstLabels.ToArray(), LevelValues = lstValues.ToArray() };
        }
    }
    #endregion

    #region LegacyLevelValuesFileWriter
    /// <summary>
    /// Writes a VAL legacy file as LegacyLevelValuesFileReader reads it.
    /// </summary>
    public static class LegacyLevelValuesFileWriter
    {
        public static void Create(string strFile, string[] astrLabels, double[][] aadValues)
        {
            using (StreamWriter sw = new StreamWriter(strFile, false))
            {
                for (int i = 0; i < astrLabels.Length; i++)
                {
                    sw.WriteLine(astrLabels[i]);
                    sw.WriteLine(string.Join(" ", aadValues[i].Select(d => d.ToString(CultureInfo.InvariantCulture)).ToArray()));
                }
            }
        }
    }
    #endregion

    #region LegacyRespondentWeightingFileReader
    /// <summary>
    /// WT legacy file: the 1-based weighting variable.
    /// </summary>
    public static class LegacyRespondentWeightingFileReader
    {
        /// <summary>
        /// The file holds a single integer; anything after it is ignored.
        /// </summary>
        public static int Read(string strFile)
        {
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                return filData.ReadInt32();
            }
        }
    }
    #endregion
}
