/*
 * Loads a legacy per-respondent utility file into memory and serves it through the
 * utility-provider interfaces. Open reads the file header to build the attribute table and its
 * interactions, then reads every respondent record into a dictionary keyed by respondent ID. After
 * Open returns, the interface members only read that stored state. Respondents can be looked up by
 * ID, or by position in the dictionary's key order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BRASATEC.Data.Legacy;
using BRASATEC.Data.Conjoint;
using Attribute = BRASATEC.Data.Conjoint.Attribute;

namespace BRASATEC.Analysis
{
    public class LegacyUtilityFileDataProvider : IUtilityAttributeInfoProvider, IUtilityFileDataProvider, IIndividualUtilities, IUtilityDataProvider
    {
        /// <summary>
        /// Holds the attributes and interactions built from the header; GetAttributeInfo returns
        /// this instance.
        /// </summary>
        AttributeTable table = new AttributeTable();
        /// <summary>
        /// Maps a respondent ID string to its case; Open fills it, and every respondent member
        /// reads from it.
        /// </summary>
        Dictionary<string,UtilityCase> dicCases = new Dictionary<string,UtilityCase>();

        /// <summary>
        /// Private, so the only way to get an instance is through Open, which fills all the state.
        /// </summary>
        LegacyUtilityFileDataProvider()
        {
        }

        /// <summary>
        /// The header must be read before the respondents, because the attribute count and coding
        /// methods come from it.
        /// </summary>
        public static LegacyUtilityFileDataProvider Open(string strFile)
        {
            var provider = new LegacyUtilityFileDataProvider();

            provider.DataFile = strFile;

            using (var reader = LegacyUtilityFileReader.Open(strFile))
            {
                int nAttributeCount = 0;
                int[] arrLevelsPerAttribute = null;
                AttributeCodingMethod[] arrAttributeType = null;
                int[][] arrInteractions = null;
                string[] arrAttributeLabels = null;
                bool bSepEffectsForLabels = false;

                reader.ReadHeader(ref nAttributeCount
                                            , ref arrLevelsPerAttribute
                                            , ref arrAttributeType
                                            , ref arrInteractions
                                            , ref arrAttributeLabels, ref bSepEffectsForLabels);

                var attrInfo = provider.table;

                // One cursor walks the flat label array across all attributes. Dummy attributes
                // take one label per level, linear attributes take one label for the attribute
                // itself, and continuous attributes take none. For example, a dummy attribute with
                // 3 levels followed by a linear attribute uses labels 0, 1 and 2 as level names
                // and label 3 as the linear attribute's name.
                int iAttributeLabel = 0;

                for (int a = 0; a < nAttributeCount; a++)
                {
                    // A coding method with no case here adds no attribute and uses no labels.
                    switch (arrAttributeType[a])
                    {
                        case AttributeCodingMethod.DummyCoding:
                            Attribute attrDummy = new Attribute();
                            // Dummy attributes have no label in the file, so a 1-based name is
                            // made from the position; a = 0 gives Attribute1.
                            attrDummy.Label = string.Format("Attribute{0}", a + 1);
                            attrDummy.CodingMethod = AttributeCodingMethod.DummyCoding;
                            attrDummy.RankOrder = AttributeRankOrder.NotApplicable;
                            
                            for (int iLevel = 0; iLevel < arrLevelsPerAttribute[a]; iLevel++)
                            {
                                AttributeLevel level = new AttributeLevel();
                                level.Label = arrAttributeLabels[iAttributeLabel++];
                                // Level values are 1-based positions, not values read from the
                                // file.
                                level.Value = iLevel + 1;
                                attrDummy.AddLevel(level);
                            }

                            attrInfo.AddAttribute(attrDummy);
                            break;

                        case AttributeCodingMethod.LinearCoding:
                            Attribute attrLinear = new Attribute();
                            // For linear coding the file label names the attribute, so the levels
                            // get generated names such as Level1.
                            attrLinear.Label = arrAttributeLabels[iAttributeLabel++];
                            attrLinear.CodingMethod = AttributeCodingMethod.LinearCoding;
                            attrLinear.RankOrder = AttributeRankOrder.NotApplicable;

                            for (int iLevel = 0; iLevel < arrLevelsPerAttribute[a]; iLevel++)
                            {
                                AttributeLevel level = new AttributeLevel();
                                level.Label = string.Format("Level{0}", iLevel + 1);
                                level.Value = iLevel + 1;
                                attrLinear.AddLevel(level);
                            }

                            attrInfo.AddAttribute(attrLinear);
                            break;

                        case AttributeCodingMethod.ContinuousCoding:
                            Attribute attrContinuous = new Attribute();
                            attrContinuous.Label = string.Format("Attribute{0}", a + 1);
                            attrContinuous.CodingMethod = AttributeCodingMethod.ContinuousCoding;

                            attrContinuous.RankOrder = AttributeRankOrder.NotApplicable;

                            for (int iLevel = 0; iLevel < arrLevelsPerAttribute[a]; iLevel++)
                            {
                                AttributeLevel level = new AttributeLevel();
                                level.Label = string.Format("Level{0}", iLevel + 1);
                                level.Value = iLevel + 1;
                                attrContinuous.AddLevel(level);
                            }

                            attrInfo.AddAttribute(attrContinuous);
                            break;
                    }
                }

                // Each interaction row's first two entries are passed as the pair to
                // AddInteraction.
                for (int iInteraction = 0; iInteraction < arrInteractions.RowCount(); iInteraction++)
                {
                    attrInfo.AddInteraction(arrInteractions[iInteraction][0], arrInteractions[iInteraction][1]);
                }

                // The separate-effects flag from the header becomes ContainsNoneParameter.
                provider.ContainsNoneParameter = bSepEffectsForLabels;

                int nRespondentID = 0;
                double dFitStatistic = 0;
                int nNoneOption = 0;
                double[] arrMergedVariables = null;
                double[] arrUtilities = null;

                // Reads records until the reader returns false. Each record's fit statistic and
                // utilities go on a new case.
                while (reader.ReadNextRespondent(ref nRespondentID, ref dFitStatistic, ref nNoneOption, ref arrMergedVariables, ref arrUtilities))
                {
                    var uc = new UtilityCase();

                    // The numeric respondent ID is stored as a string, so lookups must use its
                    // decimal text, for example "42".
                    uc.ID = nRespondentID.ToString();
                    uc.UtilityFit = dFitStatistic;
                    uc.Weight = 1;
                    uc.Utilities = arrUtilities;

                    // Uses the indexer, so a repeated ID replaces the earlier case instead of
                    // throwing.
                    provider.dicCases[uc.ID] = uc;
                }
            }

            return provider;
        }

        string IUtilityDataProvider.Name
        {
            get { return "Contoso Insights HB Utilities"; }
        }

        UtilityProviderType IUtilityDataProvider.ProviderType
        {
            get { return UtilityProviderType.SupportsIndividual; }
        }

        UtilityType IUtilityDataProvider.UtilityType
        {
            get { return UtilityType.Zero; }
        }

        bool IUtilityDataProvider.SupportsFitStatistic
        {
            get { return true; }
        }

        string IUtilityFileDataProvider.FileFilter
        {
            get { return LegacyUtilityFileReader.FileFilter; }
        }

        public string DataFile { get; private set; }

        bool IUtilityAttributeInfoProvider.SupportsAttributeLabels
        {
            get { return false; }
        }

        bool IUtilityAttributeInfoProvider.SupportsLevelLabels
        {
            get { return true; }
        }

        bool IUtilityAttributeInfoProvider.SupportsLevelValues
        {
            get { return false; }
        }

        bool IUtilityAttributeInfoProvider.SupportsEffects
        {
            get { return true; }
        }

        /// <summary>
        /// Set by Open from the header flag.
        /// </summary>
        public bool ContainsNoneParameter {get; set;}

        IAttributeInfo IUtilityAttributeInfoProvider.GetAttributeInfo()
        {
            return table;
        }

        int IIndividualUtilities.RespondentCount
        {
            get { return dicCases.Count; }
        }

        public IEnumerable<string> RespondentIDs
        {
            // Enumerates in the dictionary's order, which is the same order GetRespondent(int)
            // indexes into.
            get { return dicCases.Keys; }
        }

        bool IIndividualUtilities.IsRespondentAvailable(string strID)
        {
            return dicCases.ContainsKey(strID);
        }

        /// <summary>
        /// A missing ID throws an exception naming the ID. A null ID throws from the dictionary
        /// lookup.
        /// </summary>
        UtilityCase IIndividualUtilities.GetRespondent(string strID)
        {
            if (dicCases.ContainsKey(strID))
            {
                return dicCases[strID];
            }

            throw new Exception(string.Format("The respondent '{0}' does not exist in the utility run.", strID));
        }

        /// <summary>
        /// Copies all keys into a new array on each call, so the cost grows with the respondent
        /// count. An index outside 0 to RespondentCount - 1 throws from the array access.
        /// </summary>
        UtilityCase IIndividualUtilities.GetRespondent(int idx)
        {
            string strID = dicCases.Keys.ToArray()[idx];

            if (dicCases.ContainsKey(strID))
            {
                return dicCases[strID];
            }

            throw new Exception(string.Format("The respondent '{0}' does not exist in the utility run.", strID));
        }
    }
}
