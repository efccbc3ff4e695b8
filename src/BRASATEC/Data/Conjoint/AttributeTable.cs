/*
 * Holds the ordered attributes and the pairs of attribute indexes that interact, and exposes them
 * through IAttributeInfo for estimation. Mutators call SetDirty only when something actually
 * changes, so listeners are not notified on no-op writes. QueryErrors checks every attribute's
 * levels against its coding method, flags interactions whose indexes point outside the list or at
 * excluded attributes, and checks that there is at least one parameter to estimate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Application;
using BRASATEC.Data.CBC;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Encapsulates the attribute table functionality: the attributes in order, with their
    /// levels, and the interactions between them.
    /// </summary>
    public class AttributeTable : DirtyEventSource, IAttributeInfo, ISupportErrorQueries
    {
        /// <summary>
        /// Attribute positions in this list are the indexes that interactions refer to.
        /// </summary>
        public List<Attribute> Attributes { get; } = new List<Attribute>();

        /// <summary>
        /// Each entry stores 0-based positions in Attributes, not references, so inserting or
        /// removing an attribute shifts what existing interactions point to.
        /// </summary>
        public List<AttributeInteraction> Interactions { get; } = new List<AttributeInteraction>();

        /// <summary>
        /// Gets a particular attribute
        /// </summary>
        [XmlIgnore]
        public Attribute this[int iIdx]
        {
            get { return Attributes[iIdx]; }
        }

        [XmlIgnore]
        public int AttributeCount
        {
            get { return Attributes.Count; }
        }

        [XmlIgnore]
        public int InteractionCount
        {
            get { return Interactions.Count; }
        }

        /// <summary>
        /// True when every attribute has level values.
        /// </summary>
        [XmlIgnore]
        public bool AttributeLevelValuesInitialized
        {
            // An empty table reports true here, because All returns true on an empty sequence.
            get { return Attributes.All(a => a.LevelValuesInitialized); }
        }

        /// <summary>
        /// True when every attribute has a label.
        /// </summary>
        [XmlIgnore]
        public bool AttributeLabelsInitialized
        {
            // Like the property above, this is true for a table with no attributes.
            get { return Attributes.All(a => a.Label.Length > 0); }
        }

        [XmlIgnore]
        public AttributeCodingMethod[] AvailableCodingMethods { get; set; }

        public void AddAttribute(Attribute att)
        {
            Attributes.Add(att);
            SetDirty();
        }

        /// <summary>
        /// Adds an interaction of two 0-based attributes; one already there is not added again.
        /// </summary>
        public void AddInteraction(int iAtt1, int iAtt2)
        {
            // The duplicate check goes through List.Contains, so whether a repeated pair is
            // detected depends on how AttributeInteraction defines equality.
            AttributeInteraction ai = new AttributeInteraction(iAtt1, iAtt2);
            if (!Interactions.Contains(ai))
            {
                Interactions.Add(ai);
                SetDirty();
            }
        }

        #region IAttributeInfo Members

        public string GetAttributeLabel(int iAtt)
        {
            return Attributes[iAtt].Label;
        }

        public AttributeCodingMethod GetAttributeCodingMethod(int iAtt)
        {
            return Attributes[iAtt].CodingMethod;
        }

        public int GetAttributeLevelCount(int iAtt)
        {
            return Attributes[iAtt].LevelCount;
        }

        public string GetAttributeLevelLabel(int iAtt, int iLev)
        {
            return Attributes[iAtt][iLev].Label;
        }

        public double GetAttributeLevelValue(int iAtt, int iLev, bool bCentered)
        {
            // Centering subtracts the mean of the attribute's level values; for values 1, 2 and 6
            // the mean is 3, so level 2 returns 6 - 3 = 3.
            return Attributes[iAtt][iLev].Value - (bCentered ? Attributes[iAtt].Levels.Average(l => l.Value) : 0);
        }

        public void SetAttributeLevelLabel(int iAtt, int iLev, string strLabel)
        {
            // The value is compared first so that writing the same label again does not mark the
            // table dirty.
            if (Attributes[iAtt][iLev].Label != strLabel)
            {
                Attributes[iAtt][iLev].Label = strLabel;
                SetDirty();
            }
        }

        public void SetAttributeLevelValue(int iAtt, int iLev, double dValue)
        {
            // This is an exact double comparison, so any difference, however small, counts as a
            // change and marks the table dirty.
            if (Attributes[iAtt][iLev].Value != dValue)
            {
                Attributes[iAtt][iLev].Value = dValue;
                SetDirty();
            }
        }

        /// <summary>
        /// The indexes come back exactly as AddInteraction stored them, 0-based.
        /// </summary>
        public void GetInteraction(int iIdx, out int iAtt1, out int iAtt2)
        {
            iAtt1 = Interactions[iIdx].Attribute1;
            iAtt2 = Interactions[iIdx].Attribute2;
        }

        /// <summary>
        /// Dummy coding counts the estimated parameters (CBCEstimationHelpers), Index coding one
        /// column per attribute not excluded.
        /// </summary>
        public int GetCodedParameterCount(VariableCodingMethod coding, bool bWithNone)
        {
            if (coding == VariableCodingMethod.Dummy)
                return CBCEstimationHelpers.GetExpandedVariableLabels(this, bWithNone).Count();
            // With Index coding, a table of four attributes with one excluded and bWithNone set
            // gives 3 + 1 = 4.
            return Attributes.Count(a => a.CodingMethod != AttributeCodingMethod.Exclude) + (bWithNone ? 1 : 0);
        }

        #endregion

        #region ISupportErrorQueries Members

        public IEnumerable<ErrorQueryInfo> QueryErrors(object obj = null)
        {
            ErrorQueryList list = new ErrorQueryList();

            // Check out the attribute table
            if (Attributes.Count == 0)
                list.Add("Error: There are no defined attributes.");
            foreach (Attribute att in Attributes)
            {
                // Specified and excluded attributes need no level checks.
                if ((att.CodingMethod == AttributeCodingMethod.PartWorth || att.CodingMethod == AttributeCodingMethod.Linear) && att.LevelCount < 2)
                    list.Add("Error: '{0}' [{1}] requires at least two levels to be defined.", att.Label, att.CodingMethod.ToDescription());
                else if (att.CodingMethod == AttributeCodingMethod.Linear && !att.LevelValuesInitialized)
                    list.Add("Error: '{0}' [Linear] requires the level values to be defined.", att.Label);
            }

            // Check out the interactions
            for (int i = 0; i < Interactions.Count; i++)
            {
                // Interaction problems are reported as warnings rather than errors, and their
                // messages number interactions from 1.
                AttributeInteraction ai = Interactions[i];
                if (ai.Attribute1 < 0 || ai.Attribute2 >= Attributes.Count)
                    list.Add(ErrorQueryType.Warning, "Warning: Ignoring interaction #{0} because one of the attributes does not exist.", i + 1);
                else if (Attributes[ai.Attribute1].CodingMethod == AttributeCodingMethod.Exclude || Attributes[ai.Attribute2].CodingMethod == AttributeCodingMethod.Exclude)
                    list.Add(ErrorQueryType.Warning, "Warning: Ignoring interaction #{0} because one of the attributes is excluded.", i + 1);
            }

            // This check is skipped for an empty table, which the first check already reports. The
            // count always uses Dummy coding without the None parameter, whatever coding the
            // caller later chooses.
            if (Attributes.Count > 0 && GetCodedParameterCount(VariableCodingMethod.Dummy, false) == 0)
                list.Add("Error: The number of parameters to estimate is zero.");

            // An empty list means no problems were found.
            return list;
        }

        #endregion
    }
}
