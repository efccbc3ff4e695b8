using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC
{
    /// <summary>
    /// Helpers for enumerations.
    /// </summary>
    public static class EnumerationExtensions
    {
        /// <summary>
        /// Every value of the enumeration T, in declared order.
        /// </summary>
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
