using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// How an attribute enters the model. PartWorth gives one parameter per level (dummy coded),
    /// Linear and Quadratic one parameter on the level values, Specified takes the values the
    /// data file holds, Exclude leaves the attribute out; PairedComparisons is only named by the
    /// legacy utility file. Projects of v4.0 stored PartWorth, Linear, UserSpecified and Excluded,
    /// which are the first four values here.
    /// </summary>
    public enum AttributeCodingMethod
    {
        PartWorth,
        Linear,
        Specified,
        Exclude,
        Quadratic,
        PairedComparisons
    }

    /// <summary>
    /// The expected order of an attribute's levels, as projects of v4.0 stored it.
    /// </summary>
    public enum AttributeRankOrder
    {
        None,
        BestToWorst,
        WorstToBest
    }

    /// <summary>
    /// One level of an attribute.
    /// </summary>
    public class AttributeLevel
    {
        public string Label { get; set; } = string.Empty;

        public double Value { get; set; }
    }

    /// <summary>
    /// An attribute with its levels.
    /// </summary>
    public class Attribute
    {
        public Attribute()
        {
        }

        public Attribute(string strLabel, AttributeCodingMethod enumCoding, AttributeRankOrder enumOrder)
        {
            Label = strLabel;
            CodingMethod = enumCoding;
            RankOrder = enumOrder;
        }

        public string Label { get; set; } = string.Empty;

        public AttributeCodingMethod CodingMethod { get; set; }

        public AttributeRankOrder RankOrder { get; set; }

        public List<AttributeLevel> Levels { get; } = new List<AttributeLevel>();

        [XmlIgnore]
        public AttributeLevel this[int iIndex]
        {
            get { return Levels[iIndex]; }
        }

        [XmlIgnore]
        public int LevelCount
        {
            get { return Levels.Count; }
        }

        /// <summary>
        /// A level whose value is exactly zero counts as unset, so an attribute whose levels are
        /// all zero reports false.
        /// </summary>
        [XmlIgnore]
        public bool LevelValuesInitialized
        {
            get { return Levels.Exists(l => l.Value != 0); }
        }

        public void AddLevel(AttributeLevel lev)
        {
            Levels.Add(lev);
        }
    }
}
