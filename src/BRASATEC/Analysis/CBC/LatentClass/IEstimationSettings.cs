namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// Each setting has a matching method for its default. Numeric settings also return their
    /// allowed minimum and maximum through ref parameters.
    /// </summary>
    public interface IEstimationSettings
    {
        // minimum number of groups
        int MinGroups { get; set; }
        /// <summary>
        /// These ref arguments act as outputs, but C# still requires the caller to assign them
        /// before the call.
        /// </summary>
        void GetMinGroupsDefault(ref int iDefault, ref int iMin,
            ref int iMax);

        // maximum number of groups
        int MaxGroups { get; set; }
        void GetMaxGroupsDefault(ref int iDefault, ref int iMin,
            ref int iMax);

        // number of replications at each # of groups
        int NumReplications { get; set; }
        void GetNumReplicationsDefault(ref int iDefault, ref int iMin,
            ref int iMax);

        // maximum number of iterations
        int MaxIterations { get; set; }
        void GetMaxIterationsDefault(ref int iDefault, ref int iMin,
            ref int iMax);

        // convergence limit
        double ConvergenceLimit { get; set; }
        void GetConvergenceLimitDefault(ref double dDefault, ref double dMin,
            ref double dMax);

        // task weight (inverse of scale)
        double TaskWeight { get; set; }
        void GetTaskWeightDefault(ref double dDefault, ref double dMin,
            ref double dMax);

        // estimate model where "none" is through some pseudo effect
        bool EstimateNone { get; set; }
        /// <summary>
        /// Flag settings return only a default, because a bool has no range.
        /// </summary>
        bool GetEstimateNoneDefault();

        // how are best worst tasks encoded?
        BestWorstBuildOptions BestWorstTaskType { get; set; }
        BestWorstBuildOptions GetBestWorstTaskTypeDefault();

        // include within group constraints in the model
        bool UseConstraints { get; set; }
        bool GetUseConstraintsDefault();

        // identifier constraints to use to scale the solution
        bool UseScaleConstraints { get; set; }
        bool GetUseScaleConstraintsDefault();

        // limit analysis to a subset of respondents
        bool UseRespondentFilter { get; set; }
        bool GetUseRespondentFilterDefault();

        // standard errors on utilities
        bool ReportStandardErrors { get; set; }
        bool GetReportStandardErrorsDefault();

        // tabulate solutions
        bool TabulateSolutions { get; set; }
        bool GetTabulateSolutionsDefault();

        // rescale utilities to respect differences in number of levels between attributes
        bool DisplayRescaledUtils { get; set; }
        bool GetDisplayRescaledUtilsDefault();

        // random seed, used to generate initial configurations
        int RandomSeed { get; set; }
        void GetRandomSeedDefault(ref int iDefault, ref int iMin,
            ref int iMax);
    }
}
