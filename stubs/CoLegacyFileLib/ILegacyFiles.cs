// Stand-in for the outside COM library CoLegacyFileLib: writers of the legacy result files
// (.lcu utilities, .id memberships, .pNN membership probabilities).
namespace CoLegacyFileLib
{
    public enum ENUM_LEGACY_FILE_ENCODING
    {
        ENUM_LEGACY_FILE_ENCODING_UTF8,
        ENUM_LEGACY_FILE_ENCODING_UTF16_NOBOM
    }

    public enum ENUM_LEGACY_FILE_LINEFEED
    {
        ENUM_LEGACY_FILE_LINEFEED_CRLF
    }

    public enum ENUM_LEGACY_FILE_ATT_CODING
    {
        ENUM_LEGACY_FILE_ATT_CODING_CATEGORICAL,
        ENUM_LEGACY_FILE_ATT_CODING_LINEAR,
        ENUM_LEGACY_FILE_ATT_CODING_QUADRATIC,
        ENUM_LEGACY_FILE_ATT_CODING_PAIRED_COMPARISONS
    }

    public interface IUtilityFile
    {
        void CreateNew(string bstrFile, ENUM_LEGACY_FILE_ENCODING encoding, ENUM_LEGACY_FILE_LINEFEED linefeed);
        void WriteHeader(int nAttributes, ref int[] anLevelCounts, ref ENUM_LEGACY_FILE_ATT_CODING[] aenCodings, ref int[] anInteractions, ref string[] astrLabels, bool bNone, int nMinGroups, int nMaxGroups);
        void AddGroup(int nGroups, ref double[] adGroupSizes, ref double[] adUtilities);
        void Close();
    }

    public interface IIdFile
    {
        void CreateNew(string bstrFile, ENUM_LEGACY_FILE_ENCODING encoding, ENUM_LEGACY_FILE_LINEFEED linefeed);
        void AddRespondent(int nID, double dWeight, ref int[] anMemberships);
        void Close();
    }

    public interface IPxxFile
    {
        void CreateNew(string bstrFile, ENUM_LEGACY_FILE_ENCODING encoding, ENUM_LEGACY_FILE_LINEFEED linefeed);
        void AddRespondent(int nID, ref double[] adProbabilities);
        void Close();
    }
}
