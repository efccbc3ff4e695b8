namespace BRASATEC.Analysis.CBC.LatentClass
{
    using BRASATEC.Application;
    using BRASATEC.Data;
    using BRASATEC.Data.CBC;
    using BRASATEC.Data.Conjoint;

    /// <summary>
    /// One contract bundles settings, data access and legacy export.
    /// EstimationResultsForm.Initialize only reads the project path from it.
    /// </summary>
    public interface ILClassProject : IProject,
        ISupportErrorQueries, IEstimationSettings, IExportLegacyFiles,
        IRequireApplicationSettings, ISupportDirtyEvents
    {
        // initialize the UI
        void UIInitialize(bool bInitialize);

        // build attributes list from the data file
        void BuildAttributesFromDataFile();

        // data information object
        ICBCData DataInfo { get; }

        // demographics data information
        IDemographicData DemographicData { get; }

        // choice task information
        IChoiceTaskListInfo TaskListInfo { get; }

        // attribute information
        IAttributeInfo AttributeInfo { get; }

        // constraint information
        IConstraintInfo ConstraintInfo { get; }

        // respondent filter information
        IRespondentFilterInfo RespondentFilterInfo { get; }

        // respondent weight information
        IRespondentWeightInfo RespondentWeightInfo { get; }
    }
}
