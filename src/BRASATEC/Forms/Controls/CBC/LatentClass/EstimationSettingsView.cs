/*
 * Binds the latent class estimation settings of an ILClassProject to the controls laid out in the
 * designer part, and writes each edit straight back to the project. Initialize must run before any
 * handler that touches Project. It copies current values, defaults and ranges into the controls,
 * caches the boolean and enum defaults in fields, and only then attaches the numeric ValueChanged
 * handlers. RestoreDefaultSettings pushes those defaults back into the controls, and the controls'
 * change handlers carry them on to the project. The SizeChanged handlers re-center each section's
 * content and restack the sections below it, while UpdateSummary rebuilds the solutions text from
 * the group and replication fields.
 */
#pragma warning disable
using System;
using System.Windows.Forms;
using System.ComponentModel;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Analysis.CBC;
using BRASATEC;
using BRASATEC.Data;

namespace BRASATEC.Forms.Controls.CBC.LatentClass
{
	/// <summary>
	/// EstimationSettingsView is a UserControl that contains the estimation settings for a L-Class project.
	/// </summary>
    public partial class EstimationSettingsView : UserControl
    {
        /// <summary>
        /// Format for lblSummary: {0} and {1} are the minimum and maximum group counts, {2} is the
        /// replications per solution, and {3} is the total over all solutions, all filled in by
        /// UpdateSummary.
        /// </summary>
        private const string strSolutionsSummary = "Estimation will run solutions between {0} and {1} groups, replicating each solution {2} times, for a total of {3} replications.";
        /// <summary>
        /// Shown in place of the summary whenever a group or replication field fails validation or
        /// the minimum exceeds the maximum.
        /// </summary>
        private const string strSummaryError = "The summary cannot be shown while some settings are invalid.";

        /// <summary>
        /// Null until Initialize runs; every handler except cbBestWorst_SelectedIndexChanged
        /// dereferences it without a check.
        /// </summary>
        private ILClassProject Project = null;
        /// <summary>
        /// Defaults cached by Initialize from the project's Get*Default calls so that
        /// RestoreDefaultSettings can reapply them; the numeric defaults live in each
        /// NumberSetting's Default property instead.
        /// </summary>
        private BestWorstBuildOptions enumBWTypeDefault;
        private bool bUseConstraintsDefault;
        private bool bUseRespFilterDefault;
        /// <summary>
        /// Initialize overwrites these starting values with the project's defaults.
        /// </summary>
        private bool bEstimateNoneDefault = true;
        private bool bDisplayRescaledUtilsDefault = true;
        private bool bReportStandardErrorsDefault;
        private bool bTabulateSolutionsDefault;

        /// <summary>
        /// Gets or sets a value indicating whether the solutions section of this view is collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool SolutionSettingsCollapsed
        {
            // Reads and writes the GroupPanel's Closed flag directly, and the view keeps no copy
            // of its own; the other five Collapsed properties follow the same pattern.
            get
            {
                return groupSolutions.Closed;
            }
            set
            {
                groupSolutions.Closed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data coding section of this view is collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool DataSettingsCollapsed
        {
            get
            {
                return groupData.Closed;
            }
            set
            {
                groupData.Closed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the constraints section of this view is collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool ConstraintsCollapsed
        {
            get
            {
                return groupConstraints.Closed;
            }
            set
            {
                groupConstraints.Closed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the respondent filters section of this view is collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool RespondentFiltersCollapsed
        {
            get
            {
                return groupRespFilters.Closed;
            }
            set
            {
                groupRespFilters.Closed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the respondent weights section of this view is collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool RespondentWeightsCollapsed
        {
            get
            {
                return groupRespWeights.Closed;
            }
            set
            {
                groupRespWeights.Closed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the other settings section of this view is collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool OtherSettingsCollapsed
        {
            get
            {
                return groupOther.Closed;
            }
            set
            {
                groupOther.Closed = value;
            }
        }

        /// <summary>
        /// Extra width used when centering a section's content: the system vertical scroll bar
        /// width while this view's vertical scroll bar is visible, otherwise 0.
        /// </summary>
        private int ScrollBarWidth
        {
            get
            {
                if (VerticalScroll.Visible)
                    return SystemInformation.VerticalScrollBarWidth;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Occurs when the help button is pressed on the solutions section.
        /// </summary>
        public event HelpEventHandler SolutionsHelpRequested
        {
            // Subscriptions are forwarded to the section's GroupPanel, so the handlers are stored
            // on that panel's event rather than in this view; the other five help events work the
            // same way.
            add
            {
                groupSolutions.HelpRequested += value;
            }
            remove
            {
                groupSolutions.HelpRequested -= value;
            }
        }

        /// <summary>
        /// Occurs when the help button is pressed on the data coding section.
        /// </summary>
        public event HelpEventHandler DataHelpRequested
        {
            add
            {
                groupData.HelpRequested += value;
            }
            remove
            {
                groupData.HelpRequested -= value;
            }
        }

        /// <summary>
        /// Occurs when the help button is pressed on the constraints section.
        /// </summary>
        public event HelpEventHandler ConstraintsHelpRequested
        {
            add
            {
                groupConstraints.HelpRequested += value;
            }
            remove
            {
                groupConstraints.HelpRequested -= value;
            }
        }

        /// <summary>
        /// Occurs when the help button is pressed on the respondent filters section.
        /// </summary>
        public event HelpEventHandler RespondentFiltersHelpRequested
        {
            add
            {
                groupRespFilters.HelpRequested += value;
            }
            remove
            {
                groupRespFilters.HelpRequested -= value;
            }
        }

        /// <summary>
        /// Occurs when the help button is pressed on the respondent weights section.
        /// </summary>
        public event HelpEventHandler RespondentWeightsHelpRequested
        {
            add
            {
                groupRespWeights.HelpRequested += value;
            }
            remove
            {
                groupRespWeights.HelpRequested -= value;
            }
        }

        /// <summary>
        /// Occurs when the help button is pressed on the other settings section.
        /// </summary>
        public event HelpEventHandler OtherHelpRequested
        {
            add
            {
                groupOther.HelpRequested += value;
            }
            remove
            {
                groupOther.HelpRequested -= value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <b>EstimationSettingsView</b> class.
        /// </summary>
        public EstimationSettingsView()
        {
            // Must come first, because the helper call below takes cbBestWorst by ref and that
            // field is only created here.
            InitializeComponent();

            BRASATEC.Forms.ComboBoxHelper<BestWorstBuildOptions>.CreateHelpers(ref cbBestWorst, EnumerationExtensions.GetValues<BestWorstBuildOptions>());
        }

        /// <summary>
        /// Initializes this view with a given project.
        /// </summary>
        /// <param name="project">The project to initialize with.</param>
        public void Initialize(ILClassProject project)
        {
            // Assigned before any control is changed, because setting Checked or SelectedValue
            // below can raise designer-wired handlers that write to Project.
            Project = project;

            // These three locals are reused by every integer Get*Default call, and each call
            // overwrites all of them before they are read.
            int nDef = 0, nMin = 0, nMax = 0;

            // list solutions settings
            Project.GetMinGroupsDefault(ref nDef, ref nMin, ref nMax);
            // The value is set before the ValueChanged handlers are attached, so loading the
            // project's value does not write it back. Handlers are added rather than replaced, so
            // each further call to Initialize attaches another copy.
            numMinGroups.Value = Project.MinGroups;
            numMinGroups.Default = nDef;
            numMinGroups.Min = nMin;
            numMinGroups.Max = nMax;
            numMinGroups.ValueChanged += new EventHandler(numMinGroups_ValueChanged);
            // Attached after the handler that stores the value, so both run on every edit of the
            // minimum. The maximum and the replications get the same pair, while iterations and
            // the convergence limit do not feed the summary.
            numMinGroups.ValueChanged += new EventHandler(UpdateSummary);

            Project.GetMaxGroupsDefault(ref nDef, ref nMin, ref nMax);
            numMaxGroups.Value = Project.MaxGroups;
            numMaxGroups.Default = nDef;
            numMaxGroups.Min = nMin;
            numMaxGroups.Max = nMax;
            numMaxGroups.ValueChanged += new EventHandler(numMaxGroups_ValueChanged);
            numMaxGroups.ValueChanged += new EventHandler(UpdateSummary);

            Project.GetNumReplicationsDefault(ref nDef, ref nMin, ref nMax);
            numNumReplications.Value = Project.NumReplications;
            numNumReplications.Default = nDef;
            numNumReplications.Min = nMin;
            numNumReplications.Max = nMax;
            numNumReplications.ValueChanged += new EventHandler(numNumReplications_ValueChanged);
            numNumReplications.ValueChanged += new EventHandler(UpdateSummary);

            Project.GetMaxIterationsDefault(ref nDef, ref nMin, ref nMax);
            numMaxIterations.Value = Project.MaxIterations;
            numMaxIterations.Default = nDef;
            numMaxIterations.Min = nMin;
            numMaxIterations.Max = nMax;
            numMaxIterations.ValueChanged += new EventHandler(numMaxIterations_ValueChanged);

            // Double-valued counterparts of the integer locals, reused for the task weight range
            // below.
            double dDef = 0.0, dMin = 0.0, dMax = 0.0;
            Project.GetConvergenceLimitDefault(ref dDef, ref dMin, ref dMax);
            numConvergenceLimit.Value = Project.ConvergenceLimit;
            numConvergenceLimit.Default = dDef;
            numConvergenceLimit.Min = dMin;
            numConvergenceLimit.Max = dMax;
            numConvergenceLimit.ValueChanged += new EventHandler(numConvergenceLimit_ValueChanged);

            // Fills the summary once by hand, since no ValueChanged event fired while the group
            // fields were being loaded.
            UpdateSummary(this, EventArgs.Empty);

            // data coding settings
            Project.GetTaskWeightDefault(ref dDef, ref dMin, ref dMax);
            numTaskWeight.Value = Project.TaskWeight;
            numTaskWeight.Default = dDef;
            numTaskWeight.Min = dMin;
            numTaskWeight.Max = dMax;
            numTaskWeight.ValueChanged += new EventHandler(numTaskWeight_ValueChanged);

            bEstimateNoneDefault = Project.GetEstimateNoneDefault();
            // CheckedChanged was already wired in the designer, so if this assignment changes the
            // box, the handler stores the same value back into the project.
            ckEstimateNone.Checked = Project.EstimateNone;

            enumBWTypeDefault = Project.GetBestWorstTaskTypeDefault();
            // The combo's values must be BestWorstBuildOptions members, because the selection
            // handler casts SelectedValue back to that type.
            cbBestWorst.SelectedValue = Project.BestWorstTaskType;

            // constraints settings
            bUseConstraintsDefault = Project.GetUseConstraintsDefault();
            ckpUseConstraints.Checked = Project.UseConstraints;
            // Unlike the other flags, the scale-constraint default is not cached;
            // RestoreDefaultSettings asks the project for it each time.
            ckUseScaleConstraints.Checked = Project.UseScaleConstraints;
            // Set directly rather than left to ckpUseConstraints_CheckedChanged, so the editor's
            // state is right even when assigning Checked does not change it.
            viewConstraints.Enabled = Project.UseConstraints;
            viewConstraints.Initialize(Project.AttributeInfo, Project.ConstraintInfo);

            // filter settings
            bUseRespFilterDefault = Project.GetUseRespondentFilterDefault();
            ckpRespFilters.Checked = Project.UseRespondentFilter;
            // The filter editor follows the same rule: it is enabled only while filtering is on,
            // and it is kept in step by ckpRespFilters_CheckedChanged.
            viewRespondentFilters.Enabled = Project.UseRespondentFilter;
            viewRespondentFilters.Initialize(Project.DemographicData, Project.RespondentFilterInfo);

            // weight settings
            viewRespondentWeights.Initialize(Project.DemographicData, Project.RespondentWeightInfo);

            // miscellaneous settings
            bReportStandardErrorsDefault = Project.GetReportStandardErrorsDefault();
            ckReportStandardErrors.Checked = Project.ReportStandardErrors;

            bTabulateSolutionsDefault = Project.GetTabulateSolutionsDefault();
            ckTabulateSolutions.Checked = Project.TabulateSolutions;

            bDisplayRescaledUtilsDefault = Project.GetDisplayRescaledUtilsDefault();
            ckDisplayRescaledUtils.Checked = Project.DisplayRescaledUtils;

            // Reuses the integer locals a final time; the seed field's label states that 0 means a
            // random seed.
            Project.GetRandomSeedDefault(ref nDef, ref nMin, ref nMax);
            numRandomSeed.Value = Project.RandomSeed;
            numRandomSeed.Default = nDef;
            numRandomSeed.Min = nMin;
            numRandomSeed.Max = nMax;
            numRandomSeed.ValueChanged += new EventHandler(numRandomSeed_ValueChanged);
        }

        /// <summary>
        /// Restores the default estimation settings.
        /// </summary>
        /// <param name="bWarn">Indicates whether this method should prompt the user before restoring the default settings.</param>
        public void RestoreDefaultSettings(bool bWarn)
        {
            // Only an explicit No cancels; the box offers just Yes and No, so the other answer
            // proceeds.
            if (bWarn)
            {
                if (MessageBox.Show("This will restore the default estimation settings.  Do you want to continue?",
                    "Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            // Each assignment goes through a control, so the ValueChanged and CheckedChanged
            // handlers are what copy the defaults into Project. Initialize must have run, both for
            // those handlers and for the direct Project calls below.
            numMinGroups.Value = numMinGroups.Default;
            numMaxGroups.Value = numMaxGroups.Default;
            numNumReplications.Value = numNumReplications.Default;
            numMaxIterations.Value = numMaxIterations.Default;
            numConvergenceLimit.Value = numConvergenceLimit.Default;

            numTaskWeight.Value = numTaskWeight.Default;
            ckEstimateNone.Checked = bEstimateNoneDefault;
            cbBestWorst.SelectedValue = enumBWTypeDefault;

            ckpUseConstraints.Checked = bUseConstraintsDefault;
            // Fetched from the project here, since Initialize keeps no cached default for it.
            ckUseScaleConstraints.Checked = Project.GetUseScaleConstraintsDefault();

            ckpRespFilters.Checked = bUseRespFilterDefault;
            // Weighting is reset in the project directly and then in the list, using index 0 in
            // both. The filter and constraint contents are not reset, only whether they are used.
            Project.RespondentWeightInfo.SetRespondentWeightingVariable(0);
            viewRespondentWeights.SelectedIndex = 0;

            ckReportStandardErrors.Checked = bReportStandardErrorsDefault;
            ckDisplayRescaledUtils.Checked = bDisplayRescaledUtilsDefault;
            ckTabulateSolutions.Checked = bTabulateSolutionsDefault;
            numRandomSeed.Value = numRandomSeed.Default;
        }

        #region Event handlers
        /// <summary>
        /// Centers the iterations panel in its group, then restacks every later section with the
        /// 5-pixel gap that the designer margins use. Example: a group and panel both 500 wide,
        /// with a 17-pixel scroll bar showing, give (500 - 500 + 17) / 2 = 8; a 400-wide group with
        /// no scroll bar gives -50, which is clamped to 0.
        /// </summary>
        private void groupSolutions_SizeChanged(object sender, EventArgs e)
        {
            panelIterations.Left = Math.Max((groupSolutions.Width - panelIterations.Width + ScrollBarWidth) / 2, 0);

            // Order matters: each Top depends on the Bottom of the section just placed above it.
            groupData.Top = groupSolutions.Bottom + 5;
            groupConstraints.Top = groupData.Bottom + 5;
            groupRespFilters.Top = groupConstraints.Bottom + 5;
            groupRespWeights.Top = groupRespFilters.Bottom + 5;
            groupOther.Top = groupRespWeights.Bottom + 5;
        }

        private void numMinGroups_ValueChanged(object sender, EventArgs e)
        {
            // The NumberSetting holds a double and the project stores an int. AllowDecimal is
            // false on this field, so the value is whole before conversion.
            Project.MinGroups = SafeConvert.ToInt32(numMinGroups.Value, 0);
        }

        private void numMaxGroups_ValueChanged(object sender, EventArgs e)
        {
            Project.MaxGroups = SafeConvert.ToInt32(numMaxGroups.Value, 0);
        }

        private void numNumReplications_ValueChanged(object sender, EventArgs e)
        {
            Project.NumReplications = SafeConvert.ToInt32(numNumReplications.Value, 0);
        }

        private void numMaxIterations_ValueChanged(object sender, EventArgs e)
        {
            Project.MaxIterations = SafeConvert.ToInt32(numMaxIterations.Value, 0);
        }

        private void numConvergenceLimit_ValueChanged(object sender, EventArgs e)
        {
            // Taken as the double the field holds, with no conversion, since this field allows
            // decimals.
            Project.ConvergenceLimit = numConvergenceLimit.Value;
        }

        /// <summary>
        /// Uses the same centering as groupSolutions_SizeChanged, but restacks only the sections
        /// after data coding; each section's handler moves only what lies below it.
        /// </summary>
        private void groupData_SizeChanged(object sender, EventArgs e)
        {
            panelBuild.Left = Math.Max((groupData.Width - panelBuild.Width + ScrollBarWidth) / 2, 0);

            groupConstraints.Top = groupData.Bottom + 5;
            groupRespFilters.Top = groupConstraints.Bottom + 5;
            groupRespWeights.Top = groupRespFilters.Bottom + 5;
            groupOther.Top = groupRespWeights.Bottom + 5;
        }

        private void numTaskWeight_ValueChanged(object sender, EventArgs e)
        {
            Project.TaskWeight = numTaskWeight.Value;
        }

        private void ckEstimateNone_CheckedChanged(object sender, EventArgs e)
        {
            Project.EstimateNone = ckEstimateNone.Checked;
        }

        private void cbBestWorst_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null check lets the selection change before Initialize has assigned Project. The
            // cast unboxes SelectedValue and requires it to hold a BestWorstBuildOptions.
            if (Project != null)
                Project.BestWorstTaskType = (BestWorstBuildOptions)cbBestWorst.SelectedValue;
        }

        /// <summary>
        /// Centers only the scale-constraint panel; ckpUseConstraints is anchored to both sides, so
        /// it stretches instead.
        /// </summary>
        private void groupConstraints_SizeChanged(object sender, EventArgs e)
        {
            panelScaleConstraints.Left = Math.Max((groupConstraints.Width - panelScaleConstraints.Width + ScrollBarWidth) / 2, 0);

            groupRespFilters.Top = groupConstraints.Bottom + 5;
            groupRespWeights.Top = groupRespFilters.Bottom + 5;
            groupOther.Top = groupRespWeights.Bottom + 5;
        }

        /// <summary>
        /// Keeps the constraint editor enabled only while constraints are in use, matching the
        /// state Initialize set up.
        /// </summary>
        private void ckpUseConstraints_CheckedChanged(object sender, EventArgs e)
        {
            Project.UseConstraints = ckpUseConstraints.Checked;
            viewConstraints.Enabled = ckpUseConstraints.Checked;
        }

        private void ckUseScaleConstraints_CheckedChanged(object sender, EventArgs e)
        {
            Project.UseScaleConstraints = ckUseScaleConstraints.Checked;
        }

        /// <summary>
        /// Centers the filter panel, then moves the weights and miscellaneous sections under the
        /// resized filters group.
        /// </summary>
        private void groupRespFilters_SizeChanged(object sender, EventArgs e)
        {
            ckpRespFilters.Left = Math.Max((groupRespFilters.Width - ckpRespFilters.Width + ScrollBarWidth) / 2, 0);

            groupRespWeights.Top = groupRespFilters.Bottom + 5;
            groupOther.Top = groupRespWeights.Bottom + 5;
        }

        private void ckpRespFilters_CheckedChanged(object sender, EventArgs e)
        {
            viewRespondentFilters.Enabled = ckpRespFilters.Checked;
            Project.UseRespondentFilter = ckpRespFilters.Checked;
        }

        /// <summary>
        /// Applies the same centering to the weight list itself, which sits directly in its group
        /// with no wrapping panel.
        /// </summary>
        private void groupRespWeights_SizeChanged(object sender, EventArgs e)
        {
            viewRespondentWeights.Left = Math.Max((groupRespWeights.Width - viewRespondentWeights.Width + ScrollBarWidth) / 2, 0);

            groupOther.Top = groupRespWeights.Bottom + 5;
        }

        /// <summary>
        /// Only centers, since Miscellaneous is the last section and nothing lies below it.
        /// </summary>
        private void groupOther_SizeChanged(object sender, EventArgs e)
        {
            panelOther.Left = Math.Max((groupOther.Width - panelOther.Width + ScrollBarWidth) / 2, 0);
        }

        private void ckReportStandardErrors_CheckedChanged(object sender, EventArgs e)
        {
            Project.ReportStandardErrors = ckReportStandardErrors.Checked;
        }

        private void ckDisplayRescaledUtils_CheckedChanged(object sender, EventArgs e)
        {
            Project.DisplayRescaledUtils = ckDisplayRescaledUtils.Checked;
        }

        private void ckTabulateSolutions_CheckedChanged(object sender, EventArgs e)
        {
            Project.TabulateSolutions = ckTabulateSolutions.Checked;
        }

        private void numRandomSeed_ValueChanged(object sender, EventArgs e)
        {
            // 0 is stored like any other value; the field's label says it means a random seed.
            Project.RandomSeed = SafeConvert.ToInt32(numRandomSeed.Value, 0);
        }
        #endregion

        /// <summary>
        /// Wired to the minimum, maximum and replication fields and called once from Initialize;
        /// the sender and arguments are ignored.
        /// </summary>
        private void UpdateSummary(object sender, EventArgs e)
        {
            // make sure validation has happened, and that the minimum is not above the maximum
            if (numMinGroups.IsValid() && numMaxGroups.IsValid() && numNumReplications.IsValid() && numMinGroups.Value <= numMaxGroups.Value)
            {
                // Conversion happens only after validation and the ordering check, so the total
                // below never sees a minimum above the maximum. Equal bounds still count as one
                // solution: minimum 3, maximum 3 and 2 replications give (3 - 3 + 1) * 2 = 2.
                int nMinGroups = SafeConvert.ToInt32(numMinGroups.Value, 0);
                int nMaxGroups = SafeConvert.ToInt32(numMaxGroups.Value, 0);
                int nReplications = SafeConvert.ToInt32(numNumReplications.Value, 0);
                // Each group count from min to max inclusive is one solution, and each solution is
                // replicated nReplications times. With min 2, max 5 and 3 replications that is
                // (5 - 2 + 1) * 3 = 12 replications.
                lblSummary.Text = string.Format(strSolutionsSummary, nMinGroups, nMaxGroups, nReplications, (nMaxGroups - nMinGroups + 1) * nReplications);
            }
            else
            {
                lblSummary.Text = strSummaryError;
            }
        }
    }
}
