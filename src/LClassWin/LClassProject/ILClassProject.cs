using System;
using BRASATEC.Application;

namespace LClassWin.LClassProject
{	
	#region Enums
	/// <summary>
	/// The types of constraints to be used in estimation.
	/// </summary>
	public enum ConstraintType
	{
		/// <summary>
		/// The constraint is between two levels within an attribute
		/// for conjoint data.
		/// </summary>
		Level,
		/// <summary>
		/// The constraint enforces a linear zero intercept constraint
		/// in conjoint data.
		/// </summary>
		LinearZero,
		/// <summary>
		/// The constraint enforces a relationship between two linears
		/// in conjoint data.
		/// </summary>
		TwoLinears
	}

	/// <summary>
	/// How the constraint compares the data sign
	/// </summary>
	public enum ConstraintComparator
	{
		/// <summary>
		/// Less than.
		/// </summary>
		LessThan,
		/// <summary>
		/// Greater than.
		/// </summary>
		GreaterThan
	}

	/// <summary>
	/// The None Option used in the task
	/// </summary>
	public enum ChoiceTaskNoneOption
	{
		/// <summary>
		/// Reset uses NotPresent as the cleared state of a respondent.
		/// </summary>
		NotPresent,
		Present,
		DualResponse
	}

	/// <summary>
	/// Whether or not the task is a random or fixed task.
	/// Any task read from an attribute-based CBC file will
	/// be random tasks.  Only tasks read from a CBC legacy
	/// file will be listed as FIXED.
	/// </summary>
	public enum ChoiceTaskType
	{
		Random,
		Fixed
	}

    /// <summary>
    /// Dual response of none for a task with a DUAL NONE option.
    /// </summary>
    public enum DualNoneResponse
    {
        /// <summary>
        /// ChoiceTask starts a dual response as WouldNotBuy, not Missing, until a read sets it.
        /// </summary>
        Missing,
        WouldNotBuy,
        WouldBuy
    }
	#endregion

	/// <summary>
	/// The interface used to access and work with a Latent Class Project.
	/// </summary>
	public interface ILClassProject : IChoiceData, IAttributeInfo, IAttributeLevelInfo, IAttributeInteractionInfo, IChoiceTaskInfo, IEstimationSettings, IConstraints, IRespondentFilters, IExportLegacyFiles, ISupportErrorQueries
	{
		/// <summary>
		/// Returns the project file path ending with the file name.
		/// </summary>
		/// <returns>The project path and file name.</returns>
		string GetProjectFileName();

		/// <summary>
		/// Returns the path of the project.
		/// </summary>
		/// <returns>The path to the project.</returns>
		string GetProjectPath();

		/// <summary>
		/// Returns notes the user typed about the project.
		/// </summary>
		/// <returns>The notes associated with the project.</returns>
		string GetNotes();

		/// <summary>
		/// Sets the notes of the project used to store any
		/// additional notes the user wants to save with the
		/// project.
		/// </summary>
		/// <param name="strNotes">The new notes.</param>
		/// <returns>true if successful.</returns>
		bool SetNotes(string strNotes);

		/// <summary>
		/// Saves the existing project to the location it
		/// was last opened.
		/// </summary>
		/// <returns>true if successful.</returns>
		bool Save();

		/// <summary>
		/// Saves the project to the specified file.
		/// </summary>
		/// <param name="strNewProjectFile">The new project file.</param>
		/// <returns>true if successful.</returns>
		bool SaveAs(string strNewProjectFile);

		/// <summary>
		/// Returns whether or not the project is dirty.
		/// </summary>
		bool GetDirtyStatus();
	}

	/// <summary>
	/// The interface used to access and work with an Attribute Information.
	/// </summary>
	public interface IAttributeInfo
	{
		/// <summary>
		/// Gets the number of attributes in the specified .LCA file.
		/// </summary>
		/// <returns>
		/// The number of attributes in the .LCA file.
		/// </returns>
		int GetAttributeCount();

		/// <summary>
		/// Gets the label of the attribute in the specified 
		/// attribute index.
		/// </summary>
		/// <param name="iAtt">The index of the attribute.</param>
		/// <returns>The attribute's label.</returns>
		string GetAttributeLabel(int iAtt);

		/// <summary>
		/// Sets the attribute label for the specified attribute.
		/// </summary>
		/// <param name="iAtt">The attribute to set the label for.</param>
		/// <param name="strLabel">The new attribute label name.</param>
		/// <returns>true if successful.</returns>
		bool SetAttributeLabel(int iAtt, string strLabel);

        /// <summary>
        /// Gets the attribute handling method for the specified attribute.
        /// </summary>
        /// <param name="iAtt">The attribute to get the handling method for.</param>
        /// <returns>The attribute's handling method.</returns>
        BRASATEC.Data.ConjointAttributes.AttributeCodingMethod GetAttributeCodingMethod(int iAtt);

		/// <summary>
		/// Sets the attribute handling method for the specified attribute.
		/// </summary>
		/// <param name="iAtt">The attribute to set the handling method for.</param>
		/// <param name="coding">The new attribute handling method.</param>
		/// <returns>true if successful.</returns>
        bool SetAttributeCodingMethod(int iAtt, BRASATEC.Data.ConjointAttributes.AttributeCodingMethod coding);

		/// <summary>
		/// Gets a string representation of the Coding Method that has
		/// been converted to match the method in the legacy choice
		/// programs.
		/// </summary>
		/// <param name="coding">The coding method to convert.</param>
		/// <returns>The legacy equivalent of the coding method.</returns>
        string GetAttributeCodingMethodString(BRASATEC.Data.ConjointAttributes.AttributeCodingMethod coding);

		/// <summary>
		/// Gets a string representation of the handling method that has
		/// been converted to match the method in the legacy
		/// choice programs.
		/// </summary>
		/// <param name="iAtt">The attribute to get the string for.</param>
		/// <returns>The legacy equivalent of the attribute handling method.</returns>
        string GetAttributeCodingMethodString(int iAtt);

		/// <summary>
		/// Gets the rank order of the specified attribute.
		/// </summary>
		/// <param name="iAtt">The attribute to get the rank order for.</param>
		/// <returns>The attribute rank order.</returns>
        BRASATEC.Data.ConjointAttributes.AttributeRankOrder GetAttributeRankOrder(int iAtt);

		/// <summary>
		/// Gets a string representation of the rank order that has been
		/// converted to match the method in the legacy choice programs.
		/// </summary>
		/// <param name="order">The rank order to convert.</param>
		/// <returns>The legacy equivalent of the attribute rank order.</returns>
        string GetAttributeRankOrderString(BRASATEC.Data.ConjointAttributes.AttributeRankOrder order);

		/// <summary>
		/// Gets a string representation of the attribute's rank order
		/// that has been converted to match the method in the legacy
		/// choice programs.
		/// </summary>
		/// <param name="iAtt">The attribute to get the string for.</param>
		/// <returns>The legacy equivalent of the attribute rank order.</returns>
		string GetAttributeRankOrderString(int iAtt);

		/// <summary>
		/// Retrieves the attribute information from the data file
		/// and sets all attribute names, attribute handling methods, and
		/// attribute levels.
		/// </summary>
		/// <returns>true if successful.</returns>
		bool BuildAttributeTableFromDataFile();

		/// <summary>
        /// Adds an attribute to the project's list.
        /// </summary>
        /// <param name="strLabel">The attribute label.</param>
        /// <param name="coding">The attribute handling method.</param>
        /// <param name="order">The rank order.</param>
        /// <returns>true if successful, false otherwise.</returns>
        bool AddAttribute(string strLabel, BRASATEC.Data.ConjointAttributes.AttributeCodingMethod coding, BRASATEC.Data.ConjointAttributes.AttributeRankOrder order);

		/// <summary>
		/// Removes the specified attribute from the project.
		/// </summary>
		/// <remarks>
		/// This will automatically remove any associated interactions
		/// with the attribute.  It also fixes references to other attribute
		/// indicies in interactions and constraints after removing the 
		/// specified attribute.
		/// </remarks>
		/// <param name="iAtt">The attribute index to remove.</param>
		/// <returns>true if successful.</returns>
		bool RemoveAttribute(int iAtt);
	}

	/// <summary>
	/// The ineterface used to access and work with a project's attribute levels.
	/// </summary>
	public interface IAttributeLevelInfo
	{
		/// <summary>
		/// Gets the number of attribute levels in the specified attribute.
		/// </summary>
		/// <param name="iAtt">The attribute.</param>
		/// <returns>The total number of levels in the specified attribute.</returns>
		int GetAttributeLevelCount(int iAtt);

		/// <summary>
		/// Gets the attribute level label for the specified level.
		/// </summary>
		/// <param name="iAtt">The attribute to get the level label for.</param>
		/// <param name="iLev">The level number to get the label for.</param>
		/// <returns>The label associated with the specified level.</returns>
		string GetAttributeLevelLabel(int iAtt, int iLev);

		/// <summary>
		/// Sets the label for the specific attribute level.
		/// </summary>
		/// <param name="iAtt">The attribute index.</param>
		/// <param name="iLev">The attribute level to change the label for.</param>
		/// <param name="strLabel">The new attribute label value.</param>
		/// <returns>true if successful.</returns>
		bool SetAttributeLevelLabel(int iAtt, int iLev, string strLabel);

		/// <summary>
		/// Gets the value associated with the attribute level.
		/// </summary>
		/// <param name="iAtt">The attribute.</param>
		/// <param name="iLev">The attriubte level index within the attribute.</param>
		/// <returns>The value associated with the specified level.</returns>
		double GetAttributeLevelValue(int iAtt, int iLev);

		/// <summary>
		/// Sets the value of the attribute level.
		/// </summary>
		/// <param name="iAtt">The attribute index.</param>
		/// <param name="iLev">The attribute level index.</param>
		/// <param name="dValue">The new value of the attribute.</param>
		/// <returns>true if successful.</returns>
		bool SetAttributeLevelValue(int iAtt, int iLev, double dValue);

		/// <summary>
		/// Adds a new attribute level to the specified attribute.
		/// </summary>
		/// <param name="iAtt">The attribute index.</param>
		/// <param name="strLabel">The new attribute level label.</param>
		/// <param name="dValue">The new attribute level value.</param>
		/// <returns>true if successful.</returns>
		bool AddAttributeLevel(int iAtt, string strLabel, double dValue);

		/// <summary>
		/// Removes the specified attribute level from an attribute.
		/// </summary>
		/// <remarks>
		/// This will automatically remove any associated constraints that
		/// refer to the attribute level.
		/// </remarks>
		/// <param name="iAtt">The attribute to remove the level from.</param>
		/// <param name="iLev">The attribute level to remove.</param>
		/// <returns>true if successful.</returns>
		bool RemoveAttributeLevel(int iAtt, int iLev);
	}

	/// <summary>
	/// The interface used to access and work with an Attribute Interaction.
	/// </summary>
	public interface IAttributeInteractionInfo
	{
		/// <summary>
		/// Gets the total number of interactions contained in the project.
		/// </summary>
		/// <returns>The number of interactions associated with the project.</returns>
		int GetInteractionCount();

		/// <summary>
		/// Gets the specified interaction.
		/// </summary>
		/// <param name="iIdx">The interaction index to retrieve.</param>
		/// <param name="iAtt1">The first attribute involved in the interaction.</param>
		/// <param name="iAtt2">The second attribute involved in the interaction.</param>
		void GetInteraction(int iIdx, ref int iAtt1, ref int iAtt2);

		/// <summary>
		/// Sets the specified interaction entry.
		/// </summary>
		/// <param name="iIdx">The interaction to change.</param>
		/// <param name="iAtt1">The first attribute in the interaction.</param>
		/// <param name="iAtt2">The second attribute in the interaction.</param>
		/// <returns>true if successful.</returns>
		bool SetInteraction(int iIdx, int iAtt1, int iAtt2);

		/// <summary>
		/// Creates a new interaction using the two attributes specified.
		/// </summary>
		/// <param name="iAtt1">The first attribute in the interaction.</param>
		/// <param name="iAtt2">The second attribute in the interaction.</param>
		/// <returns>true if successful.</returns>
		bool AddInteraction(int iAtt1, int iAtt2);

		/// <summary>
		/// Removes the specified interaction from the list.
		/// </summary>
		/// <param name="iIdx">The interaction index to remove.</param>
		/// <returns>true if successful.</returns>
		bool RemoveInteraction(int iIdx);
	}

	/// <summary>
	/// The interface used to access response data and work with choice tasks.
	/// </summary>
	public interface IChoiceData
	{
		/// <summary>
		/// Gets the name of the choice data file (.CHO or .DAT).
		/// </summary>
		/// <returns>The name of the data file that contains the choice data.</returns>
		string GetDataFile();

		/// <summary>
		/// Sets the name of the data file used for the project.
		/// </summary>
		/// <param name="strDataFile">The new data file to use.</param>
		/// <returns>true if successful.</returns>
		bool SetDataFile(string strDataFile);

		/// <summary>
		/// Determines if the choice data is constant sum based.
		/// </summary>
		/// <returns>true if the data is constant sum, false otherwise.</returns>
		bool IsConstantSumData();

		/// <summary>
		/// Returns the summary of the choice data.  This
		/// includes reading all tasks to ensure valid data,
		/// determing the number of parameters, minimum,
		/// maximum, and mean response values.
		/// </summary>
		/// <param name="IProgress">Callback object used to provide feedback to the user.</param>
		/// <returns>
		/// The choice data summary containing all warnings
		/// and errors with the choice data that would prevent
		/// a successful estimation.
		/// </returns>
		string GetChoiceDataSummary(IProgressMeter IProgress);
	}

	/// <summary>
	/// The interface used to work with choice task information.
	/// </summary>
	public interface IChoiceTaskInfo
	{
		/// <summary>
		/// Returns the number of choice tasks specified in a project.
		/// </summary>
		/// <returns>The number of tasks for the project.</returns>
		int GetTaskCount();

		/// <summary>
		/// Returns the task label for the specified task.
		/// </summary>
		/// <param name="iTask">The task to get the label for.</param>
		/// <returns>The specified task's label.</returns>
		string GetTaskLabel(int iTask);

		/// <summary>
		/// Sets the task label for the specified task.
		/// </summary>
		/// <param name="iTask">The task to set the label for.</param>
		/// <param name="strLabel">The new task label.</param>
		/// <returns>true if successful.</returns>
		bool SetTaskLabel(int iTask, string strLabel);

		/// <summary>
		/// Gets the task type for the specified task.
		/// </summary>
		/// <param name="iTask">The task to get the type for.</param>
		/// <returns>The specified task's type.</returns>
		ChoiceTaskType GetTaskType(int iTask);

		/// <summary>
		/// Sets the task type for the specified task.
		/// </summary>
		/// <param name="iTask">The task the set the type for.</param>
		/// <param name="type">The new task type to use for the specified task.</param>
		/// <returns>true if successful.</returns>
		bool SetTaskType(int iTask, ChoiceTaskType type);

		/// <summary>
		/// Determines if the specified task is to be included
		/// in estimation.
		/// </summary>
		/// <param name="iTask">The task to determine if it should be included.</param>
		/// <returns>true if it should be included, false otherwise.</returns>
		bool GetIncludeTask(int iTask);

		/// <summary>
		/// Sets the task to include or exclude during estimation.
		/// </summary>
		/// <param name="iTask">The task to include/exclude.</param>
		/// <param name="bInclude">true if the task should be included, false if excluded.</param>
		bool SetIncludeTask(int iTask, bool bInclude);

		/// <summary>
		/// Builds the task list by reading the existing choice
		/// data file.
		/// </summary>
		/// <returns>true if successful.</returns>
		bool BuildTaskListFromDataFile();

		/// <summary>
		/// Adds a new task to the project's task list.
		/// </summary>
		/// <param name="strLabel">The new task's tabel.</param>
		/// <param name="type">The new task's type (random or fixed).</param>
		/// <param name="bInclude">Whether or not to include the task in estimation.</param>
		bool AddTask(string strLabel, ChoiceTaskType type, bool bInclude);

		/// <summary>
		/// Removes a random task from the project's task list.
		/// </summary>
		/// <param name="iTask">The index of the random task to remove from the task list.</param>
		/// <returns>true if successful.</returns>
		bool RemoveTask(int iTask);
	}

	/// <summary>
	/// The interface used to access and work w/ project problem
	/// constraints.
	/// </summary>
	/// <remarks>
	/// Constraints are used to ensure that level and/or attribute
	/// parameters are greater than or less than some other
	/// level or attribute.
	/// </remarks>
	public interface IConstraints
	{
		/// <summary>
		/// Gets the total number of constraints in the project.
		/// </summary>
		/// <returns>The number of constraints in the project.</returns>
		int GetConstraintCount();

		/// <summary>
		/// Gets the type of constraint for the specified constraint index.
		/// </summary>
		/// <param name="iIdx">The constraint to get the type for.</param>
		/// <returns>The specified constraint's type.</returns>
		ConstraintType GetConstraintType(int iIdx);

		/// <summary>
		/// Gets the specified level constraint information.
		/// </summary>
		/// <param name="iIdx">The level constraint index to get the information for.</param>
		/// <param name="iAtt">The attribute the levels reside within.</param>
		/// <param name="iLev1">The first index to be used in the comparison.</param>
		/// <param name="iLev2">The second index to be used in the comparison.</param>
		void GetLevelConstraint(int iIdx, ref int iAtt, ref int iLev1, ref int iLev2);

		/// <summary>
		/// Sets the specified level constraint's information.
		/// </summary>
		/// <param name="iIdx">The level constraint index to set the information for.</param>
		/// <param name="iAtt">The attribute the levels reside within.</param>
		/// <param name="iLev1">The first index that will be compared.</param>
		/// <param name="iLev2">The second index that will be compared.</param>
		/// <returns>true if successful.</returns>
		bool SetLevelConstraint(int iIdx, int iAtt, int iLev1, int iLev2);

		/// <summary>
		/// Adds a new level constraint entry to the project.
		/// </summary>
		/// <param name="iAtt">The attribute the levels reside within.</param>
		/// <param name="iLev1">The first attribute level to be compared.</param>
		/// <param name="iLev2">The second attribute level to be compared.</param>
		/// <returns>true if successful.</returns>
		bool AddLevelConstraint(int iAtt, int iLev1, int iLev2);

        /// <summary>
        /// Gets the specified linear zero constraint information.
        /// </summary>
        /// <param name="iIdx">The linear zero constraint index to get the information for.</param>
        /// <param name="iAtt">The attribute within the linear zero constraint.</param>
        /// <param name="comparator">The comparator to use.</param>
        void GetLinearZeroConstraint(int iIdx, ref int iAtt, ref ConstraintComparator comparator);

        /// <summary>
        /// Sets the specified linear zero constraint information.
        /// </summary>
        /// <param name="iIdx">The linear zero constraint index to set the information for.</param>
        /// <param name="iAtt">The attribute within the linear zero constraint.</param>
        /// <param name="comparator">The comparator to use.</param>
        /// <returns>true if sucessful.</returns>
        bool SetLinearZeroConstraint(int iIdx, int iAtt, ConstraintComparator comparator);

        /// <summary>
        /// Adds a new linear zero constraint.
        /// </summary>
        /// <param name="iAtt">The attribute within the linear zero constraint.</param>
        /// <param name="comparator">The comparator to use.</param>
        /// <returns>true if successful.</returns>
        bool AddLinearZeroConstraint(int iAtt, ConstraintComparator comparator);

        /// <summary>
        /// Gets the specified two linears constraint information.
        /// </summary>
        /// <param name="iIdx">The two linears constraint index to get the information for.</param>
        /// <param name="iAtt1">The first attribute in the two linears constraint.</param>
        /// <param name="comparator">The comparator to use.</param>
        /// <param name="iAtt2">The second attribute in the two linears constraint.</param>
        void GetTwoLinearsConstraint(int iIdx, ref int iAtt1, ref ConstraintComparator comparator, ref int iAtt2);

        /// <summary>
        /// Sets the specified two linears constraint information.
        /// </summary>
        /// <param name="iIdx">The two linears constraint index to set the information for.</param>
        /// <param name="iAtt1">The first attribute in the two linears constraint.</param>
        /// <param name="comparator">The comparator to use.</param>
        /// <param name="iAtt2">The second attribute in the two linears constraint.</param>
        /// <returns>true if sucessful.</returns>
        bool SetTwoLinearsConstraint(int iIdx, int iAtt1, ConstraintComparator comparator, int iAtt2);

        /// <summary>
        /// Adds a new two linears constraint.
        /// </summary>
        /// <param name="iAtt1">The first attribute in the two linears constraint.</param>
        /// <param name="comparator">The comparator to use.</param>
        /// <param name="iAtt2">The second attribute in the two linears constraint.</param>
        /// <returns>true if successful.</returns>
        bool AddTwoLinearsConstraint(int iAtt1, ConstraintComparator comparator, int iAtt2);

		/// <summary>
		/// Removes the constraint at the specified index.
		/// </summary>
		/// <param name="iIdx">The constraint index to remove.</param>
		/// <returns>true if successful.</returns>
		bool RemoveConstraint(int iIdx);
	}

	/// <summary>
	/// The interface used to work with estimation setting such as
	/// the min and max groups, iterations, convergence, estimate
	/// none, task weights, constraints, respondent filters and
	/// weights, interactions, estimation method, and number of
	/// replications.
	/// </summary>
	public interface IEstimationSettings
	{
		/// <summary>
		/// Gets the minimum number of groups that should be estimated.
		/// </summary>
		/// <param name="iValue">The minimum groups.</param>
		/// <param name="iDefault">The default minimum groups.</param>
		/// <param name="iMin">The minimum number of groups that can be estimated.</param>
		/// <param name="iMax">The maximum number of groups that can be estimated.</param>
		void GetMinGroups(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

		/// <summary>
		/// Sets the minimum number of groups to estimate.
		/// </summary>
		/// <param name="iValue">The minimum groups.</param>
		/// <returns>true if successful.</returns>
		bool SetMinGroups(int iValue);

		/// <summary>
		/// Gets the maximum number of groups that should be estimated.
		/// </summary>
		/// <param name="iValue">The maximum groups.</param>
		/// <param name="iDefault">The default maximum groups.</param>
		/// <param name="iMin">The minimum number of groups that can be estimated.</param>
		/// <param name="iMax">The maximum number of groups that can be estimated.</param>
		void GetMaxGroups(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

		/// <summary>
		/// Sets the maximum number of groups to estimate.
		/// </summary>
		/// <param name="iValue">The maximum groups.</param>
		/// <returns>true if successful.</returns>
		bool SetMaxGroups(int iValue);

		/// <summary>
		/// Gets the number of replications that should be performed during
		/// the estimation.
		/// </summary>
		/// <param name="iValue">The number of replications.</param>
		/// <param name="iDefault">The default number of replications.</param>
		/// <param name="iMin">The minimum replications.</param>
		/// <param name="iMax">The maximum replications.</param>
		void GetNumReplications(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

		/// <summary>
		/// Sets the number of replications that should be performed
		/// during estimation.
		/// </summary>
		/// <param name="iValue">The number of replications.</param>
		/// <returns>true if successful.</returns>
		bool SetNumReplications(int iValue);

		/// <summary>
		/// Gets the maximum number of tries that should be performed with
		/// each replication estimation.
		/// </summary>
		/// <param name="iValue">The maximum number of tries.</param>
		/// <param name="iDefault">The default maximum number of tries.</param>
		/// <param name="iMin">The minimum tries.</param>
		/// <param name="iMax">The maximum tries.</param>
		void GetMaxIterations(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

		/// <summary>
		/// Sets the maximum number of iterations to perform during
		/// each replication estimation.
		/// </summary>
		/// <param name="iValue">The maximum number of iterations.</param>
		/// <returns>true if successful.</returns>
		bool SetMaxIterations(int iValue);

		/// <summary>
		/// Gets the limit of the difference between E1 and E3 lik that should be used to
		/// determine convergence during the estimation.
		/// </summary>
		/// <param name="dValue">The value to use as convergence limit.</param>
		/// <param name="dDefault">The default to use as convergence limit.</param>
		/// <param name="dMin">The minimum convergence value.</param>
		/// <param name="dMax">The maximum convergence value.</param>
		void GetConvergenceLimit(ref double dValue, ref double dDefault, ref double dMin, ref double dMax);

		/// <summary>
		/// Sets the convergence limit to use when performing the estimation.
		/// </summary>
		/// <param name="dValue">The convergence limit to use.</param>
		/// <returns>true if successful.</returns>
		bool SetConvergenceLimit(double dValue);

		/// <summary>
		/// Gets whether or not the None option should be estimated.
		/// </summary>
		/// <param name="bValue">The value to use w/ the estimation.</param>
		/// <param name="bDefault">The default value to use.</param>
		void GetEstimateNone(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets whether or not the None option should be estimated.
		/// </summary>
		/// <param name="bValue">The value to use w/ the estimation.</param>
		/// <returns>true if successful.</returns>
		bool SetEstimateNone(bool bValue);

		/// <summary>
		/// Gets the weight to be used w/ each fixed choice task.
		/// </summary>
		/// <param name="dValue">The weight to use for fixed tasks.</param>
		/// <param name="dDefault">The default weight to use for fixed tasks.</param>
		/// <param name="dMin">The minimum fixed task weight allowed.</param>
		/// <param name="dMax">The maximum fixed task weight allowed.</param>
		void GetTaskWeight(ref double dValue, ref double dDefault, ref double dMin, ref double dMax);

		/// <summary>
		/// Sets the task weight to use for each fixed choice task during
		/// the estimation.
		/// </summary>
		/// <param name="dValue">The fixed task weight to use.</param>
		/// <returns>true if set successfully.</returns>
		bool SetTaskWeight(double dValue);

		/// <summary>
		/// Gets whether or not the estimation should use any defined constraints
		/// during the estimation.
		/// </summary>
		/// <param name="bValue">Whether or not to use any constraints.</param>
		/// <param name="bDefault">The default setting.</param>
		void GetUseConstraints(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets whether or not the estimation should use the constraints
		/// defined.
		/// </summary>
		/// <param name="bValue">Whether or not to use the constraints.</param>
		/// <returns>true if set successfully.</returns>
		bool SetUseConstraints(bool bValue);

		/// <summary>
		/// Gets whether or not the estimation should use the respondent
		/// filter.
		/// </summary>
		/// <param name="bValue">Whether or not to use the respondent filter.</param>
		/// <param name="bDefault">The default setting.</param>
		void GetUseRespondentFilter(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets the estimation to use or not to use the respondent filter.
		/// </summary>
		/// <param name="bValue">Whether or not to use the respondent filter.</param>
		/// <returns>true if set successfully.</returns>
		bool SetUseRespondentFilter(bool bValue);

		/// <summary>
		/// Gets whether or not the estimation should use the respondent
		/// data file weights during the estimation.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should use the respondent file weights.</param>
		/// <param name="bDefault">The default setting.</param>
		void GetUseRespondentWeights(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets whether or not the estimation should use the respondent weight
		/// read from the data file during the estimation.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should use the respondent file weights.</param>
		/// <returns>true if successful.</returns>
		bool SetUseRespondentWeights(bool bValue);

		/// <summary>
		/// Gets the 0-based variable to use for reading the respondent's
		/// weight.
		/// </summary>
		/// <param name="iValue">The variable to read respondent weights from.</param>
		void GetWeightingVariable(ref int iValue);

		/// <summary>
		/// Sets the variable to use for reading the respondent weight
		/// from the data file.
		/// </summary>
		/// <param name="iValue">The 0-based variable to read respondent weights from.</param>
		/// <returns>true if successful.</returns>
		bool SetWeightingVariable(int iValue);

		/// <summary>
		/// Gets whether or not the estimation should retrieve and report
		/// standard error values.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should report standard errors.</param>
		/// <param name="bDefault">The default setting.</param>
		void GetReportStandardErrors(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets whether or not the estimation should calculate standard error
		/// values.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should report standard errors.</param>
		/// <returns>true if successful.</returns>
		bool SetReportStandardErrors(bool bValue);

		/// <summary>
		/// Gets whether or not the estimation should tabulate all solutions
		/// found within the estimation.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should tabulate all solutions.</param>
		/// <param name="bDefault">The default setting.</param>
		void GetTabulateSolutions(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets whether or not the estimation should tabulate all solutions
		/// found within the estimation.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should tabulate all solutions.</param>
		/// <returns>true if successful.</returns>
		bool SetTabulateSolutions(bool bValue);

		/// <summary>
		/// Gets whether or not the estimation should display utilities in the
		/// final solution in rescaled utility units.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should use rescaled utilities.</param>
		/// <param name="bDefault">The default setting.</param>
		void GetDisplayRescaledUtils(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets whether or not the estimation should display utilities in the
		/// final solution in rescaled utility units.
		/// </summary>
		/// <param name="bValue">Whether or not the estimation should use rescaled utilities.</param>
		/// <returns>true if successful.</returns>
		bool SetDisplayRescaledUtils(bool bValue);

		/// <summary>
		/// Gets the random seed to use during estimation.
		/// </summary>
		/// <param name="iValue">The random seed to use during estimation.</param>
		/// <param name="iDefault">The default random seed.</param>
		/// <param name="iMin">The minimum random seed.</param>
		/// <param name="iMax">The maximum random seed.</param>
		void GetRandomSeed(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

		/// <summary>
		/// Sets the random seed to use during estimation.
		/// </summary>
		/// <param name="iValue">The random seed value.</param>
		/// <returns>true if successful.</returns>
		bool SetRandomSeed(int iValue);
	}

	/// <summary>
	/// The interface used to work with respondent filters.
	/// </summary>
	public interface IRespondentFilters
	{
		/// <summary>
		/// Gets the total number of respondent filters for the
		/// project.
		/// </summary>
		/// <returns>The total number of respondent filters.</returns>
		int GetRespondentFilterCount();

		/// <summary>
		/// Gets the information for the specified respondent filter.
		/// </summary>
		/// <param name="iIdx">The respondent filter index.</param>
		/// <param name="iVariable">The 0-based variable.</param>
		/// <param name="comparator">The comparator to use.</param>
		/// <param name="dCompareValue">The value to compare against.</param>
		void GetRespondentFilter(int iIdx, ref int iVariable, ref RespondentFilterComparator comparator, ref double dCompareValue);

		/// <summary>
		/// Sets the information for the specified respondent filter.
		/// </summary>
		/// <param name="iIdx">The respondent filter index.</param>
		/// <param name="iVariable">The 0-based variable.</param>
		/// <param name="comparator">The comparator to use.</param>
		/// <param name="dCompareValue">The value to compare against.</param>
		/// <returns>true if successful.</returns>
		bool SetRespondentFilter(int iIdx, int iVariable, RespondentFilterComparator comparator, double dCompareValue);

        /// <summary>
        /// Adds a respondent filter to the existing list of filters.
        /// </summary>
        /// <param name="iVariable">The 0-based variable.</param>
        /// <param name="comparator">The comparator to use.</param>
        /// <param name="dCompareValue">The value to compare against.</param>
        /// <returns>true if successful.</returns>
		bool AddRespondentFilter(int iVariable, RespondentFilterComparator comparator, double dCompareValue);

		/// <summary>
		/// Removes a respondent filter from the list.
		/// </summary>
		/// <param name="iIdx">The index of the respondent filter to remove.</param>
		/// <returns>true if successful.</returns>
		bool RemoveRespondentFilter(int iIdx);
	}

	/// <summary>
	/// The interface used to export various types of legacy files out of a project.
	/// </summary>
	public interface IExportLegacyFiles
	{
		/// <summary>
		/// Writes a new VAL file using the project's current
		/// level values.
		/// </summary>
		void CreateVALFile(IStatus status, IInterfaceRequest request);
	}

    /// <summary>
    /// This interface allows the client to determine the valid extensions available.
    /// </summary>
    public interface IImportFileInfo
    {
        /// <summary>
        /// Optional extensions are extensions whose files do not have to be
        /// included.
        /// </summary>
        string[] GetOptionalExtensions();
        /// <summary>
        /// Required extensions are extensions whose files 
        /// <b>MUST</b> be present.
        /// </summary>
        string[] GetRequiredExtensions();
    }

} // namespace LClassWin.LClassProject
