using System;
using System.Xml.Serialization;
using System.Collections;
using System.Xml.Schema;

namespace LClassWin.LClassProject
{
    /// <summary>
    /// Comparators for filtering respondents.
    /// </summary>
    public enum RespondentFilterComparator
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEqual,
        LessThanOrEqual
    };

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
        /// 1-based index into the respondent's demographic values, as Qualify subtracts 1 before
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
    public class RespondentFilterList
    {
        #region Member Variables
        ArrayList aoRespFilters = new ArrayList();
        bool bEnabled;
        #endregion

        #region Properties
        /// <summary>
        /// Returns the array of respondent filters in the list.
        /// </summary>
        public RespondentFilter[] Filters
        {
            get
            {
                // Returns a new empty array rather than null so XML serialization and callers can
                // always enumerate the result.
                if (aoRespFilters.Count == 0)
                {
                    return new RespondentFilter[0];
                }

                RespondentFilter[] filters = new RespondentFilter[aoRespFilters.Count];
                // The array is a copy, so changing its length does not change the list, though the
                // filter objects inside are shared.
                aoRespFilters.CopyTo(filters);

                return filters;

            }
            // Appends to the existing filters rather than replacing them, which is what the XML
            // deserializer relies on when it sets this property.
            set
            {
                foreach ( RespondentFilter filter in value )
                {
                    Add(filter);
                }
            }
        }

        /// <summary>
        /// Gets and Sets the filter to use when filtering the
        /// respondents.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return bEnabled;
            }
            set
            {
                bEnabled = value;
            }
        }
        /// <summary>
        /// Gets/sets the item at the specified index.
        /// </summary>
        [XmlIgnore]
        public RespondentFilter this[int iIdx]
        {
            get
            {
                return (RespondentFilter)aoRespFilters[iIdx];
            }
            set
            {
                aoRespFilters[iIdx] = value;
            }
        }
        /// <summary>
        /// Gets the count of respondent filters.
        /// </summary>
        [XmlIgnore]
        public int FilterCount
        {
            get
            {
                return aoRespFilters.Count;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Qualifes a respondent's demographics based upon
        /// an existing filter.
        /// </summary>
        public bool Qualify(double[] adRespondentValues)
        {
            bool bQualified = true;

            // Filters combine with AND; the loop stops at the first failing filter, and an empty
            // list qualifies every respondent.
            for (int i = 0; bQualified && i < aoRespFilters.Count; i++)
            {
                RespondentFilter filter = (RespondentFilter)aoRespFilters[i];

                switch (filter.Comparator)
                {
                    case RespondentFilterComparator.Equal:
                        // Variable is 1-based here: Variable 3 tests adRespondentValues[2]; a
                        // Variable of 0 or past the array length throws.
                        if (adRespondentValues[filter.Variable - 1] != filter.CompareValue)
                        {
                            bQualified = false;
                        }
                        break;
                    case RespondentFilterComparator.NotEqual:
                        if (adRespondentValues[filter.Variable - 1] == filter.CompareValue)
                        {
                            bQualified = false;
                        }
                        break;

                    case RespondentFilterComparator.GreaterThan:
                        // Written as a negated test so a NaN value fails the filter rather than
                        // passing it.
                        if (!(adRespondentValues[filter.Variable - 1] > filter.CompareValue))
                        {
                            bQualified = false;
                        }
                        break;

                    case RespondentFilterComparator.LessThan:
                        if (!(adRespondentValues[filter.Variable - 1] < filter.CompareValue))
                        {
                            bQualified = false;
                        }
                        break;
                    case RespondentFilterComparator.GreaterThanOrEqual:
                        if (!(adRespondentValues[filter.Variable - 1] >= filter.CompareValue))
                        {
                            bQualified = false;
                        }
                        break;
                    case RespondentFilterComparator.LessThanOrEqual:
                        if (!(adRespondentValues[filter.Variable - 1] <= filter.CompareValue))
                        {
                            bQualified = false;
                        }
                        break;

                }
            }

            return bQualified;
        }

        public int Add(RespondentFilter filter)
        {
            // Duplicates are allowed; returns the index of the new entry.
            return aoRespFilters.Add(filter);
        }

        public void Remove (int iIdx)
        {
            // Later filters shift down one index after a removal.
            aoRespFilters.RemoveAt(iIdx);
        }
        #endregion
    }
    #endregion
} // namespace LClassWin.LClassProject
