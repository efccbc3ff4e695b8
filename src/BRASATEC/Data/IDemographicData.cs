using System.Collections.Generic;
using BRASATEC.Application;

namespace BRASATEC.Data
{
    /// <summary>
    /// The respondents' demographic variables, from a demographics file or from the choice data.
    /// </summary>
    public interface IDemographicData
    {
        string GetDemographicFile();

        void ReadDemographicFile(IProgressMeter progress);

        /// <summary>
        /// Finds a respondent of the demographics file read last; false when it is not there.
        /// </summary>
        bool GetRespondent(string strRespID, out double[] adDemographics);

        bool IsDemographicDataAvailable { get; }

        /// <summary>
        /// The variable labels; filters and the weighting variable number them from 1.
        /// </summary>
        IEnumerable<string> DemographicLabels { get; }
    }
}
