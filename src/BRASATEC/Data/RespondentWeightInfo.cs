namespace BRASATEC.Data
{
    /// <summary>
    /// Which demographic variable weights the respondents.
    /// </summary>
    public interface IRespondentWeightInfo
    {
        /// <summary>
        /// The 1-based weighting variable; 0 means the respondents are not weighted.
        /// </summary>
        int GetRespondentWeightingVariable();

        /// <summary>
        /// The weight of a respondent with these demographics.
        /// </summary>
        double GetRespondentWeight(double[] adDemographics);

        void SetRespondentWeightingVariable(int iVariable);
    }

    /// <summary>
    /// The weighting variable of a project.
    /// </summary>
    public class RespondentWeightInfo : DirtyEventSource, IRespondentWeightInfo
    {
        /// <summary>
        /// 1-based into the demographic labels; 0 is no weighting.
        /// </summary>
        public int WeightingVariable { get; set; }

        public int GetRespondentWeightingVariable()
        {
            return WeightingVariable;
        }

        public double GetRespondentWeight(double[] adDemographics)
        {
            return adDemographics[WeightingVariable - 1];
        }

        public void SetRespondentWeightingVariable(int iVariable)
        {
            if (iVariable != WeightingVariable)
            {
                WeightingVariable = iVariable;
                SetDirty();
            }
        }
    }
}
