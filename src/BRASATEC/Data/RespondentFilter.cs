using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Application;

namespace BRASATEC.Data
{
    /// <summary>
    /// Comparators for filtering respondents. The order is the one projects of v4.0 stored
    /// (Equal, NotEqual, GreaterThan, LessThan, GreaterThanOrEqual, LessThanOrEqual), so the stored
    /// values map by name and by number alike.
    /// </summary>
    public enum RespondentFilterComparator
    {
        EqualTo,
        NotEqualTo,
        GreaterThan,
        LessThan,
        GreaterThanOrEqualTo,
        LessThanOrEqualTo
    }

    /// <summary>
    /// The respondent filters of a project, as estimation and the filter view read them.
    /// </summary>
    public interface IRespondentFilterInfo
    {
        bool Enabled { get; }

        int FilterCount { get; }

        bool IsFilterValid(int iFilter);

        /// <summary>
        /// The variable comes back 1-based into the demographic labels.
        /// </summary>
        void GetRespondentFilter(int iFilter, ref int iVariable, ref RespondentFilterComparator comparator, ref double dValue);

        /// <summary>
        /// True when the respondent with these demographics passes every filter.
        /// </summary>
        bool IsQualified(double[] adDemographics);
    }

    #region Object RespondentFilter
    /// <summary>
    /// Object represents a single respondent
    /// filter to use against respondent
    /// demographic data.
    /// </summary>
    public class RespondentFilter
    {
        #region Member Variables
        /// <summary>
        /// 1-based index into the respondent's demographic values, as IsQualified subtracts 1 before
        /// indexing.
        /// </summary>
        public int Variable;
        public RespondentFilterComparator Comparator;
        public double CompareValue;
        #endregion

        #region Constructors
        public RespondentFilter()
        {
        }

        public RespondentFilter(int iVariable, RespondentFilterComparator enumComparator, double dCompareValue)
        {
            Variable = iVariable;
            Comparator = enumComparator;
            CompareValue = dCompareValue;
        }
        #endregion
    }
    #endregion

    #region Object RespondentFilterList
    /// <summary>
    /// Object represents a list of demographic respondent filters.
    /// </summary>
    public class RespondentFilterList : DirtyEventSource, IRespondentFilterInfo, ISupportErrorQueries
    {
        #region Properties
        /// <summary>
        /// The respondent filters in the list.
        /// </summary>
        public List<RespondentFilter> Filters { get; } = new List<RespondentFilter>();

        /// <summary>
        /// Gets and Sets the filter to use when filtering the
        /// respondents.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets the count of respondent filters.
        /// </summary>
        [XmlIgnore]
        public int FilterCount
        {
            get { return Filters.Count; }
        }
        #endregion

        #region Methods
        public void AddRespondentFilter(RespondentFilter filter)
        {
            // Duplicates are allowed.
            Filters.Add(filter);
            SetDirty();
        }

        /// <summary>
        /// A filter needs a variable; the demographic labels are not known here.
        /// </summary>
        public bool IsFilterValid(int iFilter)
        {
            return Filters[iFilter].Variable > 0;
        }

        public void GetRespondentFilter(int iFilter, ref int iVariable, ref RespondentFilterComparator comparator, ref double dValue)
        {
            iVariable = Filters[iFilter].Variable;
            comparator = Filters[iFilter].Comparator;
            dValue = Filters[iFilter].CompareValue;
        }

        /// <summary>
        /// Qualifes a respondent's demographics based upon
        /// an existing filter.
        /// </summary>
        public bool IsQualified(double[] adRespondentValues)
        {
            bool bQualified = true;
            // Filters combine with AND; the loop stops at the first failing filter, and an empty
            // list qualifies every respondent.
            for (int i = 0; bQualified && i < Filters.Count; i++)
            {
                RespondentFilter filter = Filters[i];
                // Variable is 1-based here: Variable 3 tests adRespondentValues[2]; a Variable of 0
                // or past the array length throws.
                double dValue = adRespondentValues[filter.Variable - 1];
                switch (filter.Comparator)
                {
                    case RespondentFilterComparator.EqualTo:
                        bQualified = dValue == filter.CompareValue;
                        break;
                    case RespondentFilterComparator.NotEqualTo:
                        bQualified = dValue != filter.CompareValue;
                        break;
                    // The ordered tests fail for a NaN value rather than passing it.
                    case RespondentFilterComparator.GreaterThan:
                        bQualified = dValue > filter.CompareValue;
                        break;
                    case RespondentFilterComparator.LessThan:
                        bQualified = dValue < filter.CompareValue;
                        break;
                    case RespondentFilterComparator.GreaterThanOrEqualTo:
                        bQualified = dValue >= filter.CompareValue;
                        break;
                    case RespondentFilterComparator.LessThanOrEqualTo:
                        bQualified = dValue <= filter.CompareValue;
                        break;
                }
            }

            return bQualified;
        }

        public IEnumerable<ErrorQueryInfo> QueryErrors(object obj = null)
        {
            ErrorQueryList list = new ErrorQueryList();
            if (Enabled && Filters.Count == 0)
            {
                list.Add(ErrorQueryType.Warning, "Warning: Respondent filters are enabled, but will be ignored because none are defined.");
            }

            return list;
        }
        #endregion
    }
    #endregion
}
