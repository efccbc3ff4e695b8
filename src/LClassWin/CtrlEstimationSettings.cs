/*
 * A WinForms user control that shows a project's estimation settings in numeric text boxes and
 * check boxes and writes each edit straight back to the project. Load reads every value, default
 * and range from the project, fills the controls, attaches the summary handlers and starts the
 * one-second timer. After that, each TextChanged or CheckedChanged handler passes the converted
 * value to the project's matching Set method, ORs the result into one shared dirty flag and raises
 * DirtyChanged. Two blue labels summarise the group range with its replications, and the
 * constraint and filter counts. Restore defaults feeds stored defaults back through the same
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LClassWin
{
	/// <summary>
	/// Lets the user edit the estimation settings of a project.
	/// </summary>
	public class CtrlEstimationSettings : System.Windows.Forms.UserControl
	{
		#region Controls

		private System.Windows.Forms.GroupBox groupBoxDataSettings;
		private System.Windows.Forms.TextBox textBoxTaskWeight;
		private System.Windows.Forms.CheckBox checkBoxEstimateNone;
		private System.Windows.Forms.Label lblTaskWeight;
		private System.Windows.Forms.Label lblEstimateNone;
		private System.Windows.Forms.Button btConstraints;
		private System.Windows.Forms.Button btRespFilters;
		private System.Windows.Forms.CheckBox checkBoxUseConstraints;
		private System.Windows.Forms.CheckBox checkBoxRespFilters;
		private System.Windows.Forms.Label lblDataSummary;
		private System.Windows.Forms.GroupBox groupBoxDefaults;
		private System.Windows.Forms.Button btRestoreDefaults;
		/// <summary>
		/// Holds each numeric box's rules: decimals, negatives, default, min, max and error colour.
		/// The indexer returns the settings object that Load overwrites with the project's limits
		/// and that Restore defaults reads its defaults from.
		/// </summary>
		private BRASATEC.Forms.NumericTextBoxExtender numericTextBoxExtender;
		/// <summary>
		/// Its interval is set in InitializeComponent, but only Load switches it on, so without a
		/// project it never ticks.
		/// </summary>
		private System.Windows.Forms.Timer timerTaskWeightCheck;
		private System.Windows.Forms.Label lblMaxGroups;
		private System.Windows.Forms.Label lblMinGroups;
		private System.Windows.Forms.TextBox textBoxMaxGroups;
		private System.Windows.Forms.TextBox textBoxMinGroups;
		private System.Windows.Forms.GroupBox groupBoxSolutionsSettings;
		private System.Windows.Forms.Label lblNumberReplications;
		private System.Windows.Forms.TextBox textBoxNumReplications;
		private System.Windows.Forms.Label lblSolSummary;
		private System.Windows.Forms.Label lblConvergenceLimit;
		private System.Windows.Forms.Label lblMaxIterations;
		private System.Windows.Forms.TextBox textBoxConvergenceLimit;
		private System.Windows.Forms.TextBox textBoxMaxIterations;
		private System.Windows.Forms.CheckBox checkBoxRespWeights;
		private System.Windows.Forms.TextBox textBoxWeightingVar;
		private System.Windows.Forms.GroupBox groupBoxOutput;
		private System.Windows.Forms.Label lblStdErrors;
		private System.Windows.Forms.CheckBox checkBoxStdErrors;
		private System.Windows.Forms.CheckBox checkBoxTabulateSolutions;
		private System.Windows.Forms.Label lblTabulateSolutions;
		private System.Windows.Forms.CheckBox checkBoxDisplayUtils;
		private System.Windows.Forms.Label lblRescaleUtils;
		private System.Windows.Forms.GroupBox groupBoxMisc;
		private System.Windows.Forms.TextBox textBoxRandomSeed;
		private System.Windows.Forms.Label lblRandomSeed;
		private System.ComponentModel.IContainer components;

		#endregion
		#region Events

		/// <summary>
		/// Raised after every edit and after every dirty report from a sub-dialog, carrying the
		/// current value of bIsDirty.
		/// </summary>
		public event BRASATEC.Application.DirtyEventHandler DirtyChanged;

		#endregion
		#region Constants

		/// <summary>
		/// {3} is the total number of replications across all group sizes.
		/// </summary>
		private const string strSolutionsSummary
			= @"Estimation will run solutions between {0} and {1} groups, replicating each solution {2} times, for a total of {3} replications.";
		/// <summary>
		/// {0} is the number of constraints and {1} the number of respondent filters, each zero
		/// when its option is off.
		/// </summary>
		private const string strDataSummary
			= @"Estimation will use {0} constraint(s) and {1} respondent filter(s).";
		/// <summary>
		/// Only min groups, max groups and replications are checked, so changes to max iterations
		/// or the convergence limit redraw the summary but never cause this message on their own.
		/// </summary>
		private const string strSummaryError
			= @"The summary cannot be shown while some settings are invalid.";
		#endregion
		#region Members

		/// <summary>
		/// These hold the values Restore defaults puts into the check boxes; Load replaces them
		/// with the project's own defaults.
		/// </summary>
		private bool bEstimateNoneDefault = true;
		private bool bUseConstraintsDefault;
		private bool bUseRespFilterDefault;
		private bool bUseRespWeightsDefault;
		private bool bReportStandardErrorsDefault;
		private bool bTabulateSolutionsDefault;
		private bool bDisplayRescaledUtilsDefault = true;

		/// <summary>
		/// Every read and write in the handlers goes through this reference, which only the Project
		/// setter assigns.
		/// </summary>
		private LClassWin.LClassProject.ILClassProject IProject;
		/// <summary>
		/// Starts false and is only ever ORed with true results, so once set it stays set for the
		/// life of the control.
		/// </summary>
		private bool bIsDirty;

		#endregion
		#region Constructor and Clean Up

		/// <summary>
		/// Only builds the controls; no project data is read until Load runs.
		/// </summary>
		public CtrlEstimationSettings()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates the controls, places them in five group boxes and gives each numeric box its
		/// designer limits, which last until Load applies the project's limits. Every change
		/// handler is wired here, so any later change to Text or Checked reaches the project.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxSolutionsSettings = new System.Windows.Forms.GroupBox();
			this.textBoxNumReplications = new System.Windows.Forms.TextBox();
			this.lblSolSummary = new System.Windows.Forms.Label();
			this.lblNumberReplications = new System.Windows.Forms.Label();
			this.lblConvergenceLimit = new System.Windows.Forms.Label();
			this.lblMaxIterations = new System.Windows.Forms.Label();
			this.lblMaxGroups = new System.Windows.Forms.Label();
			this.lblMinGroups = new System.Windows.Forms.Label();
			this.textBoxConvergenceLimit = new System.Windows.Forms.TextBox();
			this.textBoxMaxIterations = new System.Windows.Forms.TextBox();
			this.textBoxMaxGroups = new System.Windows.Forms.TextBox();
			this.textBoxMinGroups = new System.Windows.Forms.TextBox();
			this.groupBoxDataSettings = new System.Windows.Forms.GroupBox();
			this.textBoxWeightingVar = new System.Windows.Forms.TextBox();
			this.checkBoxRespWeights = new System.Windows.Forms.CheckBox();
			this.lblDataSummary = new System.Windows.Forms.Label();
			this.checkBoxRespFilters = new System.Windows.Forms.CheckBox();
			this.checkBoxUseConstraints = new System.Windows.Forms.CheckBox();
			this.lblEstimateNone = new System.Windows.Forms.Label();
			this.lblTaskWeight = new System.Windows.Forms.Label();
			this.btRespFilters = new System.Windows.Forms.Button();
			this.btConstraints = new System.Windows.Forms.Button();
			this.checkBoxEstimateNone = new System.Windows.Forms.CheckBox();
			this.textBoxTaskWeight = new System.Windows.Forms.TextBox();
			this.groupBoxDefaults = new System.Windows.Forms.GroupBox();
			this.btRestoreDefaults = new System.Windows.Forms.Button();
            this.numericTextBoxExtender = new BRASATEC.Forms.NumericTextBoxExtender(this.components);
			this.textBoxRandomSeed = new System.Windows.Forms.TextBox();
			this.timerTaskWeightCheck = new System.Windows.Forms.Timer(this.components);
			this.groupBoxOutput = new System.Windows.Forms.GroupBox();
			this.checkBoxDisplayUtils = new System.Windows.Forms.CheckBox();
			this.lblRescaleUtils = new System.Windows.Forms.Label();
			this.checkBoxTabulateSolutions = new System.Windows.Forms.CheckBox();
			this.lblTabulateSolutions = new System.Windows.Forms.Label();
			this.checkBoxStdErrors = new System.Windows.Forms.CheckBox();
			this.lblStdErrors = new System.Windows.Forms.Label();
			this.groupBoxMisc = new System.Windows.Forms.GroupBox();
			this.lblRandomSeed = new System.Windows.Forms.Label();
			this.groupBoxSolutionsSettings.SuspendLayout();
			this.groupBoxDataSettings.SuspendLayout();
			this.groupBoxDefaults.SuspendLayout();
			this.groupBoxOutput.SuspendLayout();
			this.groupBoxMisc.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxSolutionsSettings
			// 
			this.groupBoxSolutionsSettings.Controls.Add(this.textBoxNumReplications);
			this.groupBoxSolutionsSettings.Controls.Add(this.lblSolSummary);
			this.groupBoxSolutionsSettings.Controls.Add(this.lblNumberReplications);
			this.groupBoxSolutionsSettings.Controls.Add(this.lblConvergenceLimit);
			this.groupBoxSolutionsSettings.Controls.Add(this.lblMaxIterations);
			this.groupBoxSolutionsSettings.Controls.Add(this.lblMaxGroups);
			this.groupBoxSolutionsSettings.Controls.Add(this.lblMinGroups);
			this.groupBoxSolutionsSettings.Controls.Add(this.textBoxConvergenceLimit);
			this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMaxIterations);
			this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMaxGroups);
			this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMinGroups);
			this.groupBoxSolutionsSettings.Location = new System.Drawing.Point(0, 0);
			this.groupBoxSolutionsSettings.Name = "groupBoxSolutionsSettings";
			this.groupBoxSolutionsSettings.Size = new System.Drawing.Size(352, 200);
			this.groupBoxSolutionsSettings.TabIndex = 0;
			this.groupBoxSolutionsSettings.TabStop = false;
			this.groupBoxSolutionsSettings.Text = "Solutions";
			// 
			// textBoxNumReplications
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxNumReplications, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxNumReplications, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxNumReplications, 1);
			this.numericTextBoxExtender.SetEnabled(this.textBoxNumReplications, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxNumReplications, System.Drawing.Color.Red);
			this.textBoxNumReplications.Location = new System.Drawing.Point(272, 64);
			this.numericTextBoxExtender.SetMax(this.textBoxNumReplications, 1000);
			this.numericTextBoxExtender.SetMin(this.textBoxNumReplications, 1);
			this.textBoxNumReplications.Name = "textBoxNumReplications";
			this.textBoxNumReplications.Size = new System.Drawing.Size(72, 20);
			this.textBoxNumReplications.TabIndex = 5;
			this.textBoxNumReplications.Text = "";
			this.textBoxNumReplications.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxNumReplications.TextChanged += new System.EventHandler(this.textBoxNumReplications_TextChanged);
			// 
			// lblSolSummary
			// 
			this.lblSolSummary.BackColor = System.Drawing.SystemColors.Control;
			this.lblSolSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSolSummary.ForeColor = System.Drawing.Color.Blue;
			this.lblSolSummary.Location = new System.Drawing.Point(8, 144);
			this.lblSolSummary.Name = "lblSolSummary";
			this.lblSolSummary.Size = new System.Drawing.Size(336, 48);
			this.lblSolSummary.TabIndex = 10;
			this.lblSolSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxx" +
				"xx iterations while saving each xth iteration, for a total of xxxxxx iterations." +
				"";
			// 
			// lblNumberReplications
			// 
			this.lblNumberReplications.Location = new System.Drawing.Point(8, 64);
			this.lblNumberReplications.Name = "lblNumberReplications";
			this.lblNumberReplications.Size = new System.Drawing.Size(256, 20);
			this.lblNumberReplications.TabIndex = 4;
			this.lblNumberReplications.Text = "Number of replications for each solution";
			this.lblNumberReplications.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblConvergenceLimit
			// 
			this.lblConvergenceLimit.Location = new System.Drawing.Point(8, 112);
			this.lblConvergenceLimit.Name = "lblConvergenceLimit";
			this.lblConvergenceLimit.Size = new System.Drawing.Size(256, 20);
			this.lblConvergenceLimit.TabIndex = 8;
			this.lblConvergenceLimit.Text = "Convergence limit for log likelihood";
			this.lblConvergenceLimit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMaxIterations
			// 
			this.lblMaxIterations.Location = new System.Drawing.Point(8, 88);
			this.lblMaxIterations.Name = "lblMaxIterations";
			this.lblMaxIterations.Size = new System.Drawing.Size(256, 20);
			this.lblMaxIterations.TabIndex = 6;
			this.lblMaxIterations.Text = "Maximum number of iterations";
			this.lblMaxIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMaxGroups
			// 
			this.lblMaxGroups.Location = new System.Drawing.Point(8, 40);
			this.lblMaxGroups.Name = "lblMaxGroups";
			this.lblMaxGroups.Size = new System.Drawing.Size(256, 20);
			this.lblMaxGroups.TabIndex = 2;
			this.lblMaxGroups.Text = "Maximum number of groups";
			this.lblMaxGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMinGroups
			// 
			this.lblMinGroups.Location = new System.Drawing.Point(8, 16);
			this.lblMinGroups.Name = "lblMinGroups";
			this.lblMinGroups.Size = new System.Drawing.Size(256, 20);
			this.lblMinGroups.TabIndex = 0;
			this.lblMinGroups.Text = "Minimum number of groups";
			this.lblMinGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxConvergenceLimit
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxConvergenceLimit, true);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxConvergenceLimit, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxConvergenceLimit, 0.01);
			this.numericTextBoxExtender.SetEnabled(this.textBoxConvergenceLimit, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxConvergenceLimit, System.Drawing.Color.Red);
			this.textBoxConvergenceLimit.Location = new System.Drawing.Point(272, 112);
			this.numericTextBoxExtender.SetMax(this.textBoxConvergenceLimit, 1);
			this.numericTextBoxExtender.SetMin(this.textBoxConvergenceLimit, 0.00001);
			this.textBoxConvergenceLimit.Name = "textBoxConvergenceLimit";
			this.textBoxConvergenceLimit.Size = new System.Drawing.Size(72, 20);
			this.textBoxConvergenceLimit.TabIndex = 9;
			this.textBoxConvergenceLimit.Text = "";
			this.textBoxConvergenceLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxConvergenceLimit.TextChanged += new System.EventHandler(this.textBoxConvergenceLimit_TextChanged);
			// 
			// textBoxMaxIterations
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMaxIterations, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxMaxIterations, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxMaxIterations, 100);
			this.numericTextBoxExtender.SetEnabled(this.textBoxMaxIterations, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxMaxIterations, System.Drawing.Color.Red);
			this.textBoxMaxIterations.Location = new System.Drawing.Point(272, 88);
			this.numericTextBoxExtender.SetMax(this.textBoxMaxIterations, 10000);
			this.numericTextBoxExtender.SetMin(this.textBoxMaxIterations, 1);
			this.textBoxMaxIterations.Name = "textBoxMaxIterations";
			this.textBoxMaxIterations.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxIterations.TabIndex = 7;
			this.textBoxMaxIterations.Text = "";
			this.textBoxMaxIterations.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMaxIterations.TextChanged += new System.EventHandler(this.textBoxMaxIterations_TextChanged);
			// 
			// textBoxMaxGroups
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMaxGroups, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxMaxGroups, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxMaxGroups, 2);
			this.numericTextBoxExtender.SetEnabled(this.textBoxMaxGroups, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxMaxGroups, System.Drawing.Color.Red);
			this.textBoxMaxGroups.Location = new System.Drawing.Point(272, 40);
			this.numericTextBoxExtender.SetMax(this.textBoxMaxGroups, 30);
			this.numericTextBoxExtender.SetMin(this.textBoxMaxGroups, 1);
			this.textBoxMaxGroups.Name = "textBoxMaxGroups";
			this.textBoxMaxGroups.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxGroups.TabIndex = 3;
			this.textBoxMaxGroups.Text = "";
			this.textBoxMaxGroups.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMaxGroups.TextChanged += new System.EventHandler(this.textBoxMaxGroups_TextChanged);
			// 
			// textBoxMinGroups
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMinGroups, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxMinGroups, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxMinGroups, 2);
			this.numericTextBoxExtender.SetEnabled(this.textBoxMinGroups, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxMinGroups, System.Drawing.Color.Red);
			this.textBoxMinGroups.Location = new System.Drawing.Point(272, 16);
			this.numericTextBoxExtender.SetMax(this.textBoxMinGroups, 30);
			this.numericTextBoxExtender.SetMin(this.textBoxMinGroups, 1);
			this.textBoxMinGroups.Name = "textBoxMinGroups";
			this.textBoxMinGroups.Size = new System.Drawing.Size(72, 20);
			this.textBoxMinGroups.TabIndex = 1;
			this.textBoxMinGroups.Text = "";
			this.textBoxMinGroups.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMinGroups.TextChanged += new System.EventHandler(this.textBoxMinGroups_TextChanged);
			// 
			// groupBoxDataSettings
			// 
			this.groupBoxDataSettings.Controls.Add(this.textBoxWeightingVar);
			this.groupBoxDataSettings.Controls.Add(this.checkBoxRespWeights);
			this.groupBoxDataSettings.Controls.Add(this.lblDataSummary);
			this.groupBoxDataSettings.Controls.Add(this.checkBoxRespFilters);
			this.groupBoxDataSettings.Controls.Add(this.checkBoxUseConstraints);
			this.groupBoxDataSettings.Controls.Add(this.lblEstimateNone);
			this.groupBoxDataSettings.Controls.Add(this.lblTaskWeight);
			this.groupBoxDataSettings.Controls.Add(this.btRespFilters);
			this.groupBoxDataSettings.Controls.Add(this.btConstraints);
			this.groupBoxDataSettings.Controls.Add(this.checkBoxEstimateNone);
			this.groupBoxDataSettings.Controls.Add(this.textBoxTaskWeight);
			this.groupBoxDataSettings.Location = new System.Drawing.Point(0, 200);
			this.groupBoxDataSettings.Name = "groupBoxDataSettings";
			this.groupBoxDataSettings.Size = new System.Drawing.Size(352, 176);
			this.groupBoxDataSettings.TabIndex = 1;
			this.groupBoxDataSettings.TabStop = false;
			this.groupBoxDataSettings.Text = "Data";
			// 
			// textBoxWeightingVar
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxWeightingVar, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxWeightingVar, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxWeightingVar, 100);
			this.numericTextBoxExtender.SetEnabled(this.textBoxWeightingVar, false);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxWeightingVar, System.Drawing.Color.Red);
			this.textBoxWeightingVar.Location = new System.Drawing.Point(272, 112);
			this.numericTextBoxExtender.SetMax(this.textBoxWeightingVar, 10000);
			this.numericTextBoxExtender.SetMin(this.textBoxWeightingVar, 1);
			this.textBoxWeightingVar.Name = "textBoxWeightingVar";
			this.textBoxWeightingVar.Size = new System.Drawing.Size(72, 20);
			this.textBoxWeightingVar.TabIndex = 9;
			this.textBoxWeightingVar.Text = "";
			this.textBoxWeightingVar.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxWeightingVar.TextChanged += new System.EventHandler(this.textBoxWeightingVar_TextChanged);
			// 
			// checkBoxRespWeights
			// 
			this.checkBoxRespWeights.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxRespWeights.Location = new System.Drawing.Point(104, 112);
			this.checkBoxRespWeights.Name = "checkBoxRespWeights";
			this.checkBoxRespWeights.Size = new System.Drawing.Size(160, 20);
			this.checkBoxRespWeights.TabIndex = 8;
			this.checkBoxRespWeights.Text = "Use respondent weighting";
			this.checkBoxRespWeights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxRespWeights.CheckedChanged += new System.EventHandler(this.checkBoxRespWeights_CheckedChanged);
			// 
			// lblDataSummary
			// 
			this.lblDataSummary.BackColor = System.Drawing.SystemColors.Control;
			this.lblDataSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDataSummary.ForeColor = System.Drawing.Color.Blue;
			this.lblDataSummary.Location = new System.Drawing.Point(8, 144);
			this.lblDataSummary.Name = "lblDataSummary";
			this.lblDataSummary.Size = new System.Drawing.Size(336, 24);
			this.lblDataSummary.TabIndex = 10;
			this.lblDataSummary.Text = "Estimation will use xx constraints and xx respondent filters.";
			// 
			// checkBoxRespFilters
			// 
			this.checkBoxRespFilters.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxRespFilters.Location = new System.Drawing.Point(104, 88);
			this.checkBoxRespFilters.Name = "checkBoxRespFilters";
			this.checkBoxRespFilters.Size = new System.Drawing.Size(160, 20);
			this.checkBoxRespFilters.TabIndex = 6;
			this.checkBoxRespFilters.Text = "Use respondent filters";
			this.checkBoxRespFilters.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxRespFilters.CheckedChanged += new System.EventHandler(this.checkBoxRespFilters_CheckedChanged);
			// 
			// checkBoxUseConstraints
			// 
			this.checkBoxUseConstraints.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxUseConstraints.Location = new System.Drawing.Point(160, 64);
			this.checkBoxUseConstraints.Name = "checkBoxUseConstraints";
			this.checkBoxUseConstraints.Size = new System.Drawing.Size(104, 20);
			this.checkBoxUseConstraints.TabIndex = 4;
			this.checkBoxUseConstraints.Text = "Use constraints";
			this.checkBoxUseConstraints.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxUseConstraints.CheckedChanged += new System.EventHandler(this.checkBoxUseConstraints_CheckedChanged);
			// 
			// lblEstimateNone
			// 
			this.lblEstimateNone.Location = new System.Drawing.Point(8, 40);
			this.lblEstimateNone.Name = "lblEstimateNone";
			this.lblEstimateNone.Size = new System.Drawing.Size(256, 20);
			this.lblEstimateNone.TabIndex = 2;
			this.lblEstimateNone.Text = "Estimate 'none' parameter (if present)";
			this.lblEstimateNone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTaskWeight
			// 
			this.lblTaskWeight.Location = new System.Drawing.Point(8, 16);
			this.lblTaskWeight.Name = "lblTaskWeight";
			this.lblTaskWeight.Size = new System.Drawing.Size(256, 20);
			this.lblTaskWeight.TabIndex = 0;
			this.lblTaskWeight.Text = "Total task weight (constant sum data only)";
			this.lblTaskWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btRespFilters
			// 
			this.btRespFilters.Location = new System.Drawing.Point(272, 88);
			this.btRespFilters.Name = "btRespFilters";
			this.btRespFilters.Size = new System.Drawing.Size(72, 20);
			this.btRespFilters.TabIndex = 7;
			this.btRespFilters.Text = "Edit...";
			this.btRespFilters.Click += new System.EventHandler(this.btRespFilters_Click);
			// 
			// btConstraints
			// 
			this.btConstraints.Location = new System.Drawing.Point(272, 64);
			this.btConstraints.Name = "btConstraints";
			this.btConstraints.Size = new System.Drawing.Size(72, 20);
			this.btConstraints.TabIndex = 5;
			this.btConstraints.Text = "Edit...";
			this.btConstraints.Click += new System.EventHandler(this.btConstraints_Click);
			// 
			// checkBoxEstimateNone
			// 
			this.checkBoxEstimateNone.Location = new System.Drawing.Point(272, 40);
			this.checkBoxEstimateNone.Name = "checkBoxEstimateNone";
			this.checkBoxEstimateNone.Size = new System.Drawing.Size(16, 20);
			this.checkBoxEstimateNone.TabIndex = 3;
			this.checkBoxEstimateNone.CheckedChanged += new System.EventHandler(this.checkBoxEstimateNone_CheckedChanged);
			// 
			// textBoxTaskWeight
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxTaskWeight, true);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxTaskWeight, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxTaskWeight, 0.0);
			this.numericTextBoxExtender.SetEnabled(this.textBoxTaskWeight, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxTaskWeight, System.Drawing.Color.Red);
			this.textBoxTaskWeight.Location = new System.Drawing.Point(272, 16);
			this.numericTextBoxExtender.SetMax(this.textBoxTaskWeight, 10);
            this.numericTextBoxExtender.SetMin(this.textBoxTaskWeight, 1.0);
			this.textBoxTaskWeight.Name = "textBoxTaskWeight";
			this.textBoxTaskWeight.Size = new System.Drawing.Size(72, 20);
			this.textBoxTaskWeight.TabIndex = 1;
			this.textBoxTaskWeight.Text = "";
			this.textBoxTaskWeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTaskWeight.TextChanged += new System.EventHandler(this.textBoxTaskWeight_TextChanged);
			// 
			// groupBoxDefaults
			// 
			this.groupBoxDefaults.Controls.Add(this.btRestoreDefaults);
			this.groupBoxDefaults.Location = new System.Drawing.Point(356, 140);
			this.groupBoxDefaults.Name = "groupBoxDefaults";
			this.groupBoxDefaults.Size = new System.Drawing.Size(352, 48);
			this.groupBoxDefaults.TabIndex = 3;
			this.groupBoxDefaults.TabStop = false;
			this.groupBoxDefaults.Text = "Restore Defaults";
			// 
			// btRestoreDefaults
			// 
			this.btRestoreDefaults.Location = new System.Drawing.Point(8, 16);
			this.btRestoreDefaults.Name = "btRestoreDefaults";
			this.btRestoreDefaults.Size = new System.Drawing.Size(336, 23);
			this.btRestoreDefaults.TabIndex = 0;
			this.btRestoreDefaults.Text = "Restore defaults";
			this.btRestoreDefaults.Click += new System.EventHandler(this.btRestoreDefaults_Click);
			// 
			// textBoxRandomSeed
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxRandomSeed, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxRandomSeed, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxRandomSeed, 0);
			this.numericTextBoxExtender.SetEnabled(this.textBoxRandomSeed, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxRandomSeed, System.Drawing.Color.Red);
			this.textBoxRandomSeed.Location = new System.Drawing.Point(272, 16);
            this.numericTextBoxExtender.SetMax(this.textBoxRandomSeed, 10000);
            this.numericTextBoxExtender.SetMin(this.textBoxRandomSeed, 0);
			this.textBoxRandomSeed.Name = "textBoxRandomSeed";
			this.textBoxRandomSeed.Size = new System.Drawing.Size(72, 20);
			this.textBoxRandomSeed.TabIndex = 3;
			this.textBoxRandomSeed.Text = "";
			this.textBoxRandomSeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxRandomSeed.TextChanged += new System.EventHandler(this.textBoxRandomSeed_TextChanged);
			// 
			// timerTaskWeightCheck
			// 
			this.timerTaskWeightCheck.Interval = 1000;
			this.timerTaskWeightCheck.Tick += new System.EventHandler(this.timerTaskWeightCheck_Tick);
			// 
			// groupBoxOutput
			// 
			this.groupBoxOutput.Controls.Add(this.checkBoxDisplayUtils);
			this.groupBoxOutput.Controls.Add(this.lblRescaleUtils);
			this.groupBoxOutput.Controls.Add(this.checkBoxTabulateSolutions);
			this.groupBoxOutput.Controls.Add(this.lblTabulateSolutions);
			this.groupBoxOutput.Controls.Add(this.checkBoxStdErrors);
			this.groupBoxOutput.Controls.Add(this.lblStdErrors);
			this.groupBoxOutput.Location = new System.Drawing.Point(356, 0);
			this.groupBoxOutput.Name = "groupBoxOutput";
			this.groupBoxOutput.Size = new System.Drawing.Size(352, 92);
			this.groupBoxOutput.TabIndex = 2;
			this.groupBoxOutput.TabStop = false;
			this.groupBoxOutput.Text = "Output";
			// 
			// checkBoxDisplayUtils
			// 
			this.checkBoxDisplayUtils.Location = new System.Drawing.Point(272, 40);
			this.checkBoxDisplayUtils.Name = "checkBoxDisplayUtils";
			this.checkBoxDisplayUtils.Size = new System.Drawing.Size(16, 20);
			this.checkBoxDisplayUtils.TabIndex = 3;
			this.checkBoxDisplayUtils.CheckedChanged += new System.EventHandler(this.checkBoxDisplayUtils_CheckedChanged);
			// 
			// lblRescaleUtils
			// 
			this.lblRescaleUtils.Location = new System.Drawing.Point(8, 40);
			this.lblRescaleUtils.Name = "lblRescaleUtils";
			this.lblRescaleUtils.Size = new System.Drawing.Size(256, 20);
			this.lblRescaleUtils.TabIndex = 2;
			this.lblRescaleUtils.Text = "Display rescaled utilities and attribute importances";
			this.lblRescaleUtils.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkBoxTabulateSolutions
			// 
			this.checkBoxTabulateSolutions.Location = new System.Drawing.Point(272, 64);
			this.checkBoxTabulateSolutions.Name = "checkBoxTabulateSolutions";
			this.checkBoxTabulateSolutions.Size = new System.Drawing.Size(16, 20);
			this.checkBoxTabulateSolutions.TabIndex = 5;
			this.checkBoxTabulateSolutions.CheckedChanged += new System.EventHandler(this.checkBoxTabulateSolutions_CheckedChanged);
			// 
			// lblTabulateSolutions
			// 
			this.lblTabulateSolutions.Location = new System.Drawing.Point(8, 64);
			this.lblTabulateSolutions.Name = "lblTabulateSolutions";
			this.lblTabulateSolutions.Size = new System.Drawing.Size(256, 20);
			this.lblTabulateSolutions.TabIndex = 4;
			this.lblTabulateSolutions.Text = "Tabulate all pairs of solutions";
			this.lblTabulateSolutions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkBoxStdErrors
			// 
			this.checkBoxStdErrors.Location = new System.Drawing.Point(272, 16);
			this.checkBoxStdErrors.Name = "checkBoxStdErrors";
			this.checkBoxStdErrors.Size = new System.Drawing.Size(16, 20);
			this.checkBoxStdErrors.TabIndex = 1;
			this.checkBoxStdErrors.CheckedChanged += new System.EventHandler(this.checkBoxStdErrors_CheckedChanged);
			// 
			// lblStdErrors
			// 
			this.lblStdErrors.Location = new System.Drawing.Point(8, 16);
			this.lblStdErrors.Name = "lblStdErrors";
			this.lblStdErrors.Size = new System.Drawing.Size(256, 20);
			this.lblStdErrors.TabIndex = 0;
			this.lblStdErrors.Text = "Report standard errors";
			this.lblStdErrors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBoxMisc
			// 
			this.groupBoxMisc.Controls.Add(this.lblRandomSeed);
			this.groupBoxMisc.Controls.Add(this.textBoxRandomSeed);
			this.groupBoxMisc.Location = new System.Drawing.Point(356, 92);
			this.groupBoxMisc.Name = "groupBoxMisc";
			this.groupBoxMisc.Size = new System.Drawing.Size(352, 48);
			this.groupBoxMisc.TabIndex = 4;
			this.groupBoxMisc.TabStop = false;
			this.groupBoxMisc.Text = "Misc";
			// 
			// lblRandomSeed
			// 
			this.lblRandomSeed.Location = new System.Drawing.Point(8, 16);
			this.lblRandomSeed.Name = "lblRandomSeed";
			this.lblRandomSeed.Size = new System.Drawing.Size(256, 20);
			this.lblRandomSeed.TabIndex = 2;
			this.lblRandomSeed.Text = "Random starting seed";
			this.lblRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// CtrlEstimationSettings
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.groupBoxMisc);
			this.Controls.Add(this.groupBoxOutput);
			this.Controls.Add(this.groupBoxDefaults);
			this.Controls.Add(this.groupBoxDataSettings);
			this.Controls.Add(this.groupBoxSolutionsSettings);
			this.Name = "CtrlEstimationSettings";
			this.Size = new System.Drawing.Size(708, 376);
			this.Load += new System.EventHandler(this.CtrlEstimationSettings_Load);
			this.groupBoxSolutionsSettings.ResumeLayout(false);
			this.groupBoxDataSettings.ResumeLayout(false);
			this.groupBoxDefaults.ResumeLayout(false);
			this.groupBoxOutput.ResumeLayout(false);
			this.groupBoxMisc.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The extender and the timer were both created with this container, so disposing it
			// releases both.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Properties

		/// <summary>
		/// Must be assigned before the control loads; with null, Load leaves every box empty and
		/// attaches no summary handlers.
		/// </summary>
		public LClassWin.LClassProject.ILClassProject Project 
		{
			// Write-only; no code reads the project back through this property.
			set 
			{
				IProject = value;
			}
		}

		#endregion
		#region Event Handlers

		/// <summary>
		/// Reads the settings in a fixed order: integer ranges, then double ranges, then flags and
		/// the random seed, and ends by drawing both summaries. The change handlers are already
		/// wired, so each loaded value that alters a control is written back to the project and may
		/// set the dirty flag.
		/// </summary>
		private void CtrlEstimationSettings_Load(object sender, System.EventArgs e) 
		{
			if (IProject != null)
			{
				int nValue = 0;
				int nDefault = 0;
				int nMin = 0;
				int nMax = 0;
				// The same four ref variables are reused for each setting, and every Get call
				// overwrites them.
				IProject.GetMinGroups(ref nValue, ref nDefault, ref nMin, ref nMax);
				SetTextBoxExtenderProperties(textBoxMinGroups, nValue, nDefault, nMin, nMax);
				// The summary handler is attached only after the first value is set, so it does
				// not run during loading; the explicit calls at the end of Load draw the summaries
				// once.
				textBoxMinGroups.TextChanged += new EventHandler(UpdateSolutionsSummary);
				IProject.GetMaxGroups(ref nValue, ref nDefault, ref nMin, ref nMax);
				SetTextBoxExtenderProperties(textBoxMaxGroups, nValue, nDefault, nMin, nMax);
				textBoxMaxGroups.TextChanged += new EventHandler(UpdateSolutionsSummary);
				IProject.GetNumReplications(ref nValue, ref nDefault, ref nMin, ref nMax);
				SetTextBoxExtenderProperties(textBoxNumReplications, nValue, nDefault, nMin, nMax);
				textBoxNumReplications.TextChanged += new EventHandler(UpdateSolutionsSummary);
				IProject.GetMaxIterations(ref nValue, ref nDefault, ref nMin, ref nMax);
				SetTextBoxExtenderProperties(textBoxMaxIterations, nValue, nDefault, nMin, nMax);
				textBoxMaxIterations.TextChanged += new EventHandler(UpdateSolutionsSummary);

				// Separate double variables serve the two settings that allow decimals:
				// convergence limit and task weight.
				double dValue = 0;
				double dDefault = 0;
				double dMin = 0;
				double dMax = 0;
				IProject.GetConvergenceLimit(ref dValue, ref dDefault, ref dMin, ref dMax);
				SetTextBoxExtenderProperties(textBoxConvergenceLimit, dValue, dDefault, dMin, dMax);
				textBoxConvergenceLimit.TextChanged += new EventHandler(UpdateSolutionsSummary);
				IProject.GetTaskWeight(ref dValue, ref dDefault, ref dMin, ref dMax);
				SetTextBoxExtenderProperties(textBoxTaskWeight, dValue, dDefault, dMin, dMax);
				textBoxTaskWeight.Enabled = IProject.IsConstantSumData();
				// The box's enabled state is re-read from the project every second, so it follows
				// changes to the data type without an event.
				timerTaskWeightCheck.Enabled = true;

				bool bChecked = false;
				// The Get calls overwrite the stored defaults with the project's own, so the field
				// initialisers matter only if Load never reaches this point.
				IProject.GetEstimateNone(ref bChecked, ref bEstimateNoneDefault);
				checkBoxEstimateNone.Checked = bChecked;

				IProject.GetUseConstraints(ref bChecked, ref bUseConstraintsDefault);
				checkBoxUseConstraints.Checked = bChecked;
				// The edit button stays usable only while its option is ticked.
				btConstraints.Enabled = bChecked;
				checkBoxUseConstraints.CheckedChanged += new EventHandler(UpdateDataSummary);

				IProject.GetUseRespondentFilter(ref bChecked, ref bUseRespFilterDefault);
				checkBoxRespFilters.Checked = bChecked;
				btRespFilters.Enabled = bChecked;
				checkBoxRespFilters.CheckedChanged += new EventHandler(UpdateDataSummary);

				IProject.GetUseRespondentWeights(ref bChecked, ref bUseRespWeightsDefault);
				checkBoxRespWeights.Checked = bChecked;
				// Set directly because assigning an unchanged Checked value raises no
				// CheckedChanged, so the handler that normally keeps this box in step would not
				// run.
				textBoxWeightingVar.Enabled = checkBoxRespWeights.Checked;
				// Only the value is read for this setting; it has no default or range.
				IProject.GetWeightingVariable(ref nValue);
                // A weighting variable of -1 means none and is shown as an empty box.
                if (nValue != -1)
                {
                    textBoxWeightingVar.Text = nValue.ToString();
                }
                else
                {
                    textBoxWeightingVar.Text = string.Empty;
                }

				IProject.GetReportStandardErrors(ref bChecked, ref bReportStandardErrorsDefault);
				checkBoxStdErrors.Checked = bChecked;
				IProject.GetTabulateSolutions(ref bChecked, ref bTabulateSolutionsDefault);
				checkBoxTabulateSolutions.Checked = bChecked;
				IProject.GetDisplayRescaledUtils(ref bChecked, ref bDisplayRescaledUtilsDefault);
				checkBoxDisplayUtils.Checked = bChecked;
				// The seed box gets no summary handler, because neither summary uses it.
				IProject.GetRandomSeed(ref nValue, ref nDefault, ref nMin, ref nMax);
				SetTextBoxExtenderProperties(textBoxRandomSeed, nValue, nDefault, nMin, nMax);

				UpdateSolutionsSummary(this, EventArgs.Empty);
				UpdateDataSummary(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Choosing No leaves every control untouched. The numeric boxes take the extender defaults
		/// that Load copied from the project, and the check boxes take the bool fields.
		/// </summary>
		private void btRestoreDefaults_Click(object sender, System.EventArgs e) 
		{
			if (MessageBox.Show("Restoring the default settings will replace your current settings.  Do you want to continue?","Restore Defaults",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.No) 
				return;
			// Each assignment raises TextChanged or CheckedChanged, so the defaults reach the
			// project and mark the control dirty through the normal handlers.
			SetTextBoxString(textBoxMinGroups, numericTextBoxExtender[textBoxMinGroups].Default);
			SetTextBoxString(textBoxMaxGroups, numericTextBoxExtender[textBoxMaxGroups].Default);
			SetTextBoxString(textBoxNumReplications, numericTextBoxExtender[textBoxNumReplications].Default);
			SetTextBoxString(textBoxMaxIterations, numericTextBoxExtender[textBoxMaxIterations].Default);
			SetTextBoxString(textBoxConvergenceLimit, numericTextBoxExtender[textBoxConvergenceLimit].Default);
			SetTextBoxString(textBoxTaskWeight, numericTextBoxExtender[textBoxTaskWeight].Default);
			checkBoxEstimateNone.Checked = bEstimateNoneDefault;
			checkBoxUseConstraints.Checked = bUseConstraintsDefault;
			checkBoxRespFilters.Checked = bUseRespFilterDefault;
			// Raises CheckedChanged when the value changes, which also turns textBoxWeightingVar
			// on or off.
			checkBoxRespWeights.Checked = bUseRespWeightsDefault;
			// With weighting on by default, the current weighting variable is kept; only the off
			// default clears it.
			if (!bUseRespWeightsDefault)
			{
				// Clearing the box makes its TextChanged handler store -1 in the project.
				textBoxWeightingVar.Text = string.Empty;
			}
			checkBoxStdErrors.Checked = bReportStandardErrorsDefault;
			checkBoxTabulateSolutions.Checked = bTabulateSolutionsDefault;
			checkBoxDisplayUtils.Checked = bDisplayRescaledUtilsDefault;
			// The seed is restored last, with the same decimal formatting rule as the other
			// numeric boxes.
			SetTextBoxString(textBoxRandomSeed, numericTextBoxExtender[textBoxRandomSeed].Default);
		}

		/// <summary>
		/// Called for every TextChanged, including the ones raised by Load and Restore defaults.
		/// The project's Set result decides whether this edit counts as a change.
		/// </summary>
		private void textBoxMinGroups_TextChanged(object sender, System.EventArgs e)
		{
			// The |= keeps the flag set once any setter reports a change; no code in this control
			// clears it.
			bIsDirty |= IProject.SetMinGroups(BRASATEC.Data.SafeConvert.ToInt32(textBoxMinGroups.Text));
			// Fires after every edit, even when the flag is still false, so listeners always get
			// the current state.
			FireDirtyChanged();
		}

		private void textBoxMaxGroups_TextChanged(object sender, System.EventArgs e)
		{
            // This handler was wired in InitializeComponent and the summary handler in Load, and
            // multicast delegates run in subscription order, so the project is updated before the
            // summary is redrawn.
            bIsDirty |= IProject.SetMaxGroups(BRASATEC.Data.SafeConvert.ToInt32(textBoxMaxGroups.Text));
			FireDirtyChanged();
		}

		private void textBoxNumReplications_TextChanged(object sender, System.EventArgs e)
		{
            bIsDirty |= IProject.SetNumReplications(BRASATEC.Data.SafeConvert.ToInt32(textBoxNumReplications.Text));
			FireDirtyChanged();
		}

		private void textBoxMaxIterations_TextChanged(object sender, System.EventArgs e)
		{
            bIsDirty |= IProject.SetMaxIterations(BRASATEC.Data.SafeConvert.ToInt32(textBoxMaxIterations.Text));
			FireDirtyChanged();
		}

		private void textBoxConvergenceLimit_TextChanged(object sender, System.EventArgs e)
		{
            bIsDirty |= IProject.SetConvergenceLimit(BRASATEC.Data.SafeConvert.ToDouble(textBoxConvergenceLimit.Text));
			FireDirtyChanged();
		}

		private void textBoxTaskWeight_TextChanged(object sender, System.EventArgs e)
		{
            bIsDirty |= IProject.SetTaskWeight(BRASATEC.Data.SafeConvert.ToDouble(textBoxTaskWeight.Text));
			FireDirtyChanged();
		}

		private void checkBoxEstimateNone_CheckedChanged(object sender, System.EventArgs e)
		{
			bIsDirty |= IProject.SetEstimateNone(checkBoxEstimateNone.Checked);
			FireDirtyChanged();
		}

		private void checkBoxUseConstraints_CheckedChanged(object sender, System.EventArgs e)
		{
			// The edit button follows the tick, in the same way Load set it.
			btConstraints.Enabled = checkBoxUseConstraints.Checked;
			bIsDirty |= IProject.SetUseConstraints(checkBoxUseConstraints.Checked);
			FireDirtyChanged();
		}

		private void btConstraints_Click(object sender, System.EventArgs e)
		{
			// The dialog works on the same project object, so its edits go straight into the
			// project.
			FormConstraints dlg = new FormConstraints();
			dlg.Project = IProject;
			// Edits made inside the dialog mark this control dirty too.
			dlg.DirtyChanged += new BRASATEC.Application.DirtyEventHandler(SubForm_DirtyChanged);
			dlg.ShowDialog();
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			dlg.Dispose();
			// The modal dialog may add or remove items, so the counts are refreshed once it
			// closes.
			UpdateDataSummary(this, EventArgs.Empty);
		}

		private void checkBoxRespFilters_CheckedChanged(object sender, System.EventArgs e)
		{
			btRespFilters.Enabled = checkBoxRespFilters.Checked;
			bIsDirty |= IProject.SetUseRespondentFilter(checkBoxRespFilters.Checked);
			FireDirtyChanged();
		}

		private void btRespFilters_Click(object sender, System.EventArgs e)
		{
			// Follows the same pattern as the constraints dialog, but edits respondent filters.
			FormEditRespFilter dlg = new FormEditRespFilter();
			dlg.Project = IProject;
			dlg.DirtyChanged += new BRASATEC.Application.DirtyEventHandler(SubForm_DirtyChanged);
			dlg.ShowDialog();
			dlg.Dispose();
			// Refreshed after the dialog closes, because the filter count may have changed.
			UpdateDataSummary(this, EventArgs.Empty);
		}

		private void checkBoxRespWeights_CheckedChanged(object sender, System.EventArgs e)
		{
			// The weighting box is editable only while weighting is ticked.
			textBoxWeightingVar.Enabled = checkBoxRespWeights.Checked;
			bIsDirty |= IProject.SetUseRespondentWeights(checkBoxRespWeights.Checked);
			FireDirtyChanged();
		}

		private void textBoxWeightingVar_TextChanged(object sender, System.EventArgs e)
		{
            // For example, "12" is stored as 12, while "0" or an empty box is stored as -1.
            int nQID = BRASATEC.Data.SafeConvert.ToInt32(textBoxWeightingVar.Text);
			// Zero or less, which includes text that converts to zero, is stored as -1 so it reads
			// back as an empty box on the next load.
			if (nQID <= 0)
				nQID = -1;
			bIsDirty |= IProject.SetWeightingVariable(nQID);
			FireDirtyChanged();
		}

		private void checkBoxStdErrors_CheckedChanged(object sender, System.EventArgs e)
		{
			// The three output options follow one pattern: pass Checked to the project, then
			// report the dirty state.
			bIsDirty |= IProject.SetReportStandardErrors(checkBoxStdErrors.Checked);
			FireDirtyChanged();
		}

		private void checkBoxTabulateSolutions_CheckedChanged(object sender, System.EventArgs e)
		{
			bIsDirty |= IProject.SetTabulateSolutions(checkBoxTabulateSolutions.Checked);
			FireDirtyChanged();
		}

		private void checkBoxDisplayUtils_CheckedChanged(object sender, System.EventArgs e)
		{
			bIsDirty |= IProject.SetDisplayRescaledUtils(checkBoxDisplayUtils.Checked);
			FireDirtyChanged();
		}

		private void textBoxRandomSeed_TextChanged(object sender, System.EventArgs e)
		{
			// The value entered is passed on as converted; the extender holds this box's range of
			// 0 to 10000 until Load replaces it.
			bIsDirty |= IProject.SetRandomSeed(BRASATEC.Data.SafeConvert.ToInt32(textBoxRandomSeed.Text));
			FireDirtyChanged();
		}
		
		/// <summary>
		/// A clean report from a dialog leaves the flag as it is; a dirty report sets it. Listeners
		/// of this control are then notified in both cases.
		/// </summary>
		private void SubForm_DirtyChanged(object sender, BRASATEC.Application.DirtyEventArgs e)
		{
			bIsDirty |= e.IsDirty;
			FireDirtyChanged();
		}

		private void timerTaskWeightCheck_Tick(object sender, System.EventArgs e)
		{
			// Runs every 1000 ms once Load has started the timer, so the task weight box is
			// enabled only while the project holds constant sum data.
			textBoxTaskWeight.Enabled = IProject.IsConstantSumData();
		}

		#endregion
		#region Utilities

		/// <summary>
		/// Used by Load and Restore defaults. Each assignment to Text raises TextChanged, so the
		/// value also reaches the project.
		/// </summary>
		private void SetTextBoxString(TextBox box, double dValue)
		{
			box.Text = dValue.ToString();
			// Boxes that allow decimals always show a separator, so a whole value 1 becomes "1.0"
			// under a culture using "."; integer boxes keep "2".
			if (numericTextBoxExtender[box].AllowDecimal && box.Text.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) == -1)
			{
				// This second assignment raises TextChanged a second time, so decimal boxes reach
				// their handler twice.
				box.Text = box.Text + System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "0";
			}
		}

		/// <summary>
		/// Integer settings pass through here widened to double. The project's default, min and max
		/// become the extender's rules for the box, and the later range checks use them.
		/// </summary>
		private void SetTextBoxExtenderProperties(TextBox box, double dValue, double dDefault, double dMin, double dMax)
		{
			// Text is set before the project's limits are applied, so the TextChanged handler that
			// fires here validates against the designer limits and writes the value straight back
			// to the project.
			SetTextBoxString(box, dValue);
			numericTextBoxExtender[box].Default = dDefault;
			numericTextBoxExtender[box].Min = dMin;
			numericTextBoxExtender[box].Max = dMax;
		}

		/// <summary>
		/// Attached in Load to the TextChanged events of five boxes, and also called once directly
		/// at the end of Load.
		/// </summary>
		private void UpdateSolutionsSummary(object sender, EventArgs e)
		{
			bool bIsValid = numericTextBoxExtender.IsValid(textBoxMinGroups) && numericTextBoxExtender.IsValid(textBoxMaxGroups) 
				&& numericTextBoxExtender.IsValid(textBoxNumReplications)
				&& Convert.ToInt32(textBoxMinGroups.Text) <= Convert.ToInt32(textBoxMaxGroups.Text);
			// Convert.ToInt32 runs only after the extender accepts all three boxes, so it is never
			// given text that would fail to parse. A minimum above the maximum is an error.
			if (bIsValid)
			{
				int nMin = Convert.ToInt32(textBoxMinGroups.Text);
				int nMax = Convert.ToInt32(textBoxMaxGroups.Text);
				int nReps = Convert.ToInt32(textBoxNumReplications.Text);
				// The total counts every group size from min to max inclusive, times the
				// replications; min 2, max 5 and 10 replications give (5 - 2 + 1) * 10 = 40.
				lblSolSummary.Text = string.Format(strSolutionsSummary, nMin, nMax, nReps, (nMax - nMin + 1) * nReps);
			}
			else 
			{
				lblSolSummary.Text = strSummaryError;
			}
		}

		/// <summary>
		/// Called when either check box changes, after each dialog closes, and at the end of Load.
		/// </summary>
		private void UpdateDataSummary(object sender, EventArgs e)
		{
			// An unticked option is summarised as zero even when the project holds constraints or
			// filters.
			int nConstraints = checkBoxUseConstraints.Checked ? IProject.GetConstraintCount() : 0;
			int nRespFilters = checkBoxRespFilters.Checked ? IProject.GetRespondentFilterCount() : 0;
			lblDataSummary.Text = string.Format(strDataSummary, nConstraints, nRespFilters);
		}

		/// <summary>
		/// With no subscribers, nothing is raised. Otherwise the shared Dirty or NotDirty argument
		/// is sent, matching the current flag.
		/// </summary>
		private void FireDirtyChanged()
		{
			if (DirtyChanged != null)
				DirtyChanged(this, bIsDirty ? BRASATEC.Application.DirtyEventArgs.Dirty : BRASATEC.Application.DirtyEventArgs.NotDirty);
		}

		#endregion
	}
}
