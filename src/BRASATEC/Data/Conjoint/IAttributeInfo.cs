namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// The attributes, levels and interactions of a study; attributes and levels are 0-based.
    /// </summary>
    public interface IAttributeInfo
    {
        int AttributeCount { get; }

        int InteractionCount { get; }

        string GetAttributeLabel(int iAtt);

        AttributeCodingMethod GetAttributeCodingMethod(int iAtt);

        int GetAttributeLevelCount(int iAtt);

        string GetAttributeLevelLabel(int iAtt, int iLev);

        /// <summary>
        /// The level's value; centered, it is less the mean of the attribute's level values.
        /// </summary>
        double GetAttributeLevelValue(int iAtt, int iLev, bool bCentered);

        void SetAttributeLevelLabel(int iAtt, int iLev, string strLabel);

        void SetAttributeLevelValue(int iAtt, int iLev, double dValue);

        void GetInteraction(int iIdx, out int iAtt1, out int iAtt2);

        /// <summary>
        /// The number of coded columns (see VariableCodingMethod), plus one for the none when
        /// bWithNone is set.
        /// </summary>
        int GetCodedParameterCount(VariableCodingMethod coding, bool bWithNone);

        void AddAttribute(Attribute att);

        /// <summary>
        /// The coding methods the attribute editor offers.
        /// </summary>
        AttributeCodingMethod[] AvailableCodingMethods { set; }
    }
}
