namespace BRASATEC.Application.Extensions
{
    /// <summary>
    /// Helpers for strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// True when the whole text is a 32-bit whole number.
        /// </summary>
        public static bool IsInteger(this string strValue)
        {
            int iValue;
            return int.TryParse(strValue, out iValue);
        }
    }
}
