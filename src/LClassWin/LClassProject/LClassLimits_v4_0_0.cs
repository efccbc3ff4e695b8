namespace LClassWin.LClassProject
{
	/// <summary>
	/// Defines limits for LClass4
	/// </summary>
    public abstract class LClassLimits_v4_0_0
	{
		/// <summary>
		/// Max number of attributes
		/// </summary>
		public const int MaxAttributes = 1000;

		/// <summary>
		/// Max number of levels
		/// </summary>
		public const int MaxLevelsPerAtt = 1000;

		/// <summary>
		/// Max number of variables
		/// </summary>
		public const int MaxVariables = 1000;

		/// <summary>
		/// Max number of tasks
		/// </summary>
		public const int MaxTasks = 1000;

		/// <summary>
		/// Max number of concepts per task
		/// </summary>
		public const int MaxConceptsPerTask = 1000;

		/// <summary>
		/// Max number of groups
		/// </summary>
		public const int MaxGroups = 30;

		/// <summary>
		/// Max number of lab respondents
		/// </summary>
		public const int MaxLabRespondents = 250;

		/// <summary>
		/// Max number of demo respondents
		/// </summary>
		public const int MaxDemoRespondents = 50;

		/// <summary>
		/// Max number of demo groups
		/// </summary>
		public const int MaxDemoGroups = 3;
	}
}
