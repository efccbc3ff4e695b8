/*
 * Groups numeric caps on attributes, levels, variables, tasks, concepts, groups and respondent
 * counts as constants. The class is abstract and its constructor is protected, so it can only be
 * used for its constants or derived from.
 */
namespace BRASATEC.Analysis.CBC.LatentClass 
{
	public abstract class LClassLimits_v4_0_0    
	{
        public const int MaxAttributes = 1000;
        public const int MaxLevelsPerAtt = 1000;
        public const int MaxVariables = 1000;
        public const int MaxTasks = 1000;
        public const int MaxConceptsPerTask = 1000;

        public const int MaxGroups = 30;

        public const int MaxLabRespondents = 250;
        public const int MaxDemoRespondents = 50;
        public const int MaxDemoGroups = 3;
        //********** CONSTRUCTOR **********
		protected LClassLimits_v4_0_0() 
		{
		}
	}
}
