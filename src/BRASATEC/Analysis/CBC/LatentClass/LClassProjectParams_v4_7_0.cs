using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// Which choices of best/worst tasks are estimated.
    /// </summary>
    public enum BestWorstBuildOptions
    {
        Both,
        Best,
        Worst
    }

    #region Settings
    /// <summary>
    /// Holds a value with its declared default and range. Value accepts anything; IsValid checks
    /// the range inclusively, so 30 is valid for a 1-30 range and 31 is not. Only the value is
    /// stored in a project file.
    /// </summary>
    public class IntegerSetting
    {
        private readonly int iDefault, iMin, iMax;

        public IntegerSetting()
        {
        }

        public IntegerSetting(int iDefault, int iMin, int iMax)
        {
            Value = this.iDefault = iDefault;
            this.iMin = iMin;
            this.iMax = iMax;
        }

        [XmlText]
        public int Value { get; set; }
        public int Default { get { return iDefault; } }
        public int Min { get { return iMin; } }
        public int Max { get { return iMax; } }
        public bool IsValid { get { return Value >= iMin && Value <= iMax; } }

        public static implicit operator int(IntegerSetting setting)
        {
            return setting.Value;
        }
    }

    /// <summary>
    /// Same contract as IntegerSetting for doubles. For example, a limit of 0.00001 is valid
    /// and 0.000001 is not.
    /// </summary>
    public class DoubleSetting
    {
        private readonly double dDefault, dMin, dMax;

        public DoubleSetting()
        {
        }

        public DoubleSetting(double dDefault, double dMin, double dMax)
        {
            Value = this.dDefault = dDefault;
            this.dMin = dMin;
            this.dMax = dMax;
        }

        [XmlText]
        public double Value { get; set; }
        public double Default { get { return dDefault; } }
        public double Min { get { return dMin; } }
        public double Max { get { return dMax; } }
        public bool IsValid { get { return Value >= dMin && Value <= dMax; } }

        public static implicit operator double(DoubleSetting setting)
        {
            return setting.Value;
        }
    }

    /// <summary>
    /// A boolean has no range, so it only carries the value and its default.
    /// </summary>
    public class BooleanSetting
    {
        private readonly bool bDefault;

        public BooleanSetting()
        {
        }

        public BooleanSetting(bool bDefault)
        {
            Value = this.bDefault = bDefault;
        }

        [XmlText]
        public bool Value { get; set; }
        public bool Default { get { return bDefault; } }

        public static implicit operator bool(BooleanSetting setting)
        {
            return setting.Value;
        }
    }
    #endregion

    #region Project parameters
    /// <summary>
    /// The parameters of a project, saved as the XML of one of the classes below, whose name is
    /// the root element. The layouts of v4.2 and v4.6 are not known beyond that name; they are
    /// read as this layout, and what a file lacks keeps its default.
    /// </summary>
    public abstract class LClassProjectParams
    {
        public CBCData CBCData = new CBCData();
        public DemographicData DemographicData = new DemographicData();
        public AttributeTable AttributeTable = new AttributeTable();
        public ConstraintList ConstraintList = new ConstraintList();
        public RespondentFilterList RespondentFilterList = new RespondentFilterList();
        public RespondentWeightInfo RespondentWeightInfo = new RespondentWeightInfo();
        public string Notes = string.Empty;
        public BestWorstBuildOptions BestWorstTaskType = BestWorstBuildOptions.Both;

        public IntegerSetting MinGroups = new IntegerSetting(2, 1, LClassLimits_v4_0_0.MaxGroups);
        public IntegerSetting MaxGroups = new IntegerSetting(5, 1, LClassLimits_v4_0_0.MaxGroups);
        public IntegerSetting NumReplications = new IntegerSetting(5, 1, 1000);
        public IntegerSetting MaxIterations = new IntegerSetting(100, 1, 10000);
        public DoubleSetting ConvergenceLimit = new DoubleSetting(0.01, 0.00001, 1.0);
        public DoubleSetting TaskWeight = new DoubleSetting(5.0, 1.0, 10.0);
        /// <summary>
        /// A random seed of 0 (a new seed each run) is inside the allowed range of 0 to 10000.
        /// </summary>
        public IntegerSetting RandomSeed = new IntegerSetting(0, 0, 10000);
        public BooleanSetting EstimateNoneIfPresent = new BooleanSetting(true);
        public BooleanSetting ReportStandardErrors = new BooleanSetting(false);
        public BooleanSetting TabulateSolutions = new BooleanSetting(false);
        public BooleanSetting DisplayRescaledUtils = new BooleanSetting(true);
        public BooleanSetting UseScaleConstraints = new BooleanSetting(false);

        /// <summary>
        /// Takes the data objects of parameters read from a file, and the values of their settings;
        /// defaults and ranges stay those declared here.
        /// </summary>
        public void CopyValues(LClassProjectParams p)
        {
            CBCData = p.CBCData;
            DemographicData = p.DemographicData;
            AttributeTable = p.AttributeTable;
            ConstraintList = p.ConstraintList;
            RespondentFilterList = p.RespondentFilterList;
            RespondentWeightInfo = p.RespondentWeightInfo;
            Notes = p.Notes;
            BestWorstTaskType = p.BestWorstTaskType;
            MinGroups.Value = p.MinGroups.Value;
            MaxGroups.Value = p.MaxGroups.Value;
            NumReplications.Value = p.NumReplications.Value;
            MaxIterations.Value = p.MaxIterations.Value;
            ConvergenceLimit.Value = p.ConvergenceLimit.Value;
            TaskWeight.Value = p.TaskWeight.Value;
            RandomSeed.Value = p.RandomSeed.Value;
            EstimateNoneIfPresent.Value = p.EstimateNoneIfPresent.Value;
            ReportStandardErrors.Value = p.ReportStandardErrors.Value;
            TabulateSolutions.Value = p.TabulateSolutions.Value;
            DisplayRescaledUtils.Value = p.DisplayRescaledUtils.Value;
            UseScaleConstraints.Value = p.UseScaleConstraints.Value;
        }

        /// <summary>
        /// Takes a project of v4.0: its data file is a .cho/.chs file; codings, rank orders,
        /// constraint types and comparators map by position (UserSpecified to Specified, Excluded
        /// to Exclude, LinearZero to OneLinearZero, LessThan to LessEqual, GreaterThan to
        /// GreaterEqual), filter comparators by name; constraints stay 1-based; the weighting
        /// variable -1, or weights turned off, becomes 0.
        /// </summary>
        public void CopyValues(LClassProjectParams_v4_0_0 p)
        {
            CBCData.SetFileType(DataFileTypes.CHO);
            CBCData.SetDataFile(p.DataFile);
            CBCData.TaskInfoList = p.TaskList.Tasks.Select(t => new CBCData.ChoiceTaskListItem(t.TaskLabel, t.TaskType, t.IncludeTask)).ToArray();
            foreach (LClassProjectParams_v4_0_0.Attribute a in p.AttributeTable.Attributes)
            {
                Attribute att = new Attribute(a.Label, (AttributeCodingMethod)a.CodingMethod, (AttributeRankOrder)a.RankOrder);
                foreach (LClassProjectParams_v4_0_0.AttributeLevel lev in a.Levels)
                    att.AddLevel(new AttributeLevel { Label = lev.Label, Value = lev.Value });
                AttributeTable.AddAttribute(att);
            }
            foreach (LClassProjectParams_v4_0_0.AttributeInteraction ai in p.AttributeTable.Interactions)
                AttributeTable.AddInteraction(ai.Attribute1, ai.Attribute2);

            ConstraintList.Enabled = p.ConstraintList.Enabled;
            foreach (LClassProjectParams_v4_0_0.Constraint c in p.ConstraintList.Constraints)
            {
                ConstraintComparator comparator = (ConstraintComparator)c.Comparator;
                LClassProjectParams_v4_0_0.LevelConstraint level = c as LClassProjectParams_v4_0_0.LevelConstraint;
                LClassProjectParams_v4_0_0.LinearZeroConstraint linear = c as LClassProjectParams_v4_0_0.LinearZeroConstraint;
                LClassProjectParams_v4_0_0.TwoLinearsConstraint two = c as LClassProjectParams_v4_0_0.TwoLinearsConstraint;
                ConstraintList.AddConstraint(level != null ? new LevelConstraint(level.Attribute, level.Level1, level.Level2) { Comparator = comparator } :
                    linear != null ? new LinearZeroConstraint(linear.Attribute, comparator) : (Constraint)new TwoLinearsConstraint(two.Attribute1, comparator, two.Attribute2));
            }
            RespondentFilterList.Enabled = p.RespondentFilterList.Enabled;
            foreach (LClassProjectParams_v4_0_0.RespondentFilter f in p.RespondentFilterList.Filters)
                RespondentFilterList.AddRespondentFilter(new RespondentFilter(f.Variable, (RespondentFilterComparator)f.Comparator, f.CompareValue));
            RespondentWeightInfo.SetRespondentWeightingVariable(p.UseRespondentWeights && p.WeightingVariable > 0 ? p.WeightingVariable : 0);

            Notes = p.Notes;
            MinGroups.Value = p.MinGroups;
            MaxGroups.Value = p.MaxGroups;
            NumReplications.Value = p.NumReplications;
            MaxIterations.Value = p.MaxIterations;
            ConvergenceLimit.Value = p.ConvergenceLimit;
            TaskWeight.Value = p.TaskWeight;
            RandomSeed.Value = p.RandomSeed;
            EstimateNoneIfPresent.Value = p.EstimateNoneIfPresent;
            ReportStandardErrors.Value = p.ReportStandardErrors;
            TabulateSolutions.Value = p.TabulateSolutions;
            DisplayRescaledUtils.Value = p.DisplayRescaledUtils;
        }
    }

    /// <summary>
    /// The parameters as this version saves them.
    /// </summary>
    public sealed class LClassProjectParams_v4_7_0 : LClassProjectParams
    {
    }

    /// <summary>
    /// The parameters of a project saved by v4.6.
    /// </summary>
    public sealed class LClassProjectParams_v4_6_0 : LClassProjectParams
    {
    }

    /// <summary>
    /// The parameters of a project saved by v4.2.
    /// </summary>
    public sealed class LClassProjectParams_v4_2_0 : LClassProjectParams
    {
    }
    #endregion
}
