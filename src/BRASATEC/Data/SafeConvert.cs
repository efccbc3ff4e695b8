using System;
using System.Globalization;

namespace BRASATEC.Data
{
    /// <summary>
    /// Conversions that give a default value instead of throwing.
    /// </summary>
    public static class SafeConvert
    {
        public static int ToInt32(object value, int iDefault)
        {
            try
            {
                return Convert.ToInt32(value, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                // Text such as "abc", an overflowing number or an unconvertible type ends here; a
                // null value does not, as Convert gives 0 for it.
                return iDefault;
            }
        }

        public static double ToDouble(object value, double dDefault = 0.0)
        {
            try
            {
                return Convert.ToDouble(value, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return dDefault;
            }
        }
    }
}
