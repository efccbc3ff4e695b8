using System.Globalization;

namespace BRASATEC.Application
{
    /// <summary>
    /// Settings every BRASATEC application offers to the parts it loads.
    /// </summary>
    public interface IApplicationSettings
    {
        /// <summary>
        /// Culture used to read and write CSV files.
        /// </summary>
        CultureInfo CurrentCulture { get; }

        /// <summary>
        /// Returns the setting of the given name, or null when there is none.
        /// </summary>
        object GetSetting(string strSettingName);
    }
}
