#pragma warning disable
namespace BRASATEC.Forms.Controls.CBC.LatentClass
{
    partial class EstimationSettingsView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.numRandomSeed = new NumberSetting();
            this.numTaskWeight = new NumberSetting();
            this.ckEstimateNone = new System.Windows.Forms.CheckBox();
            this.numConvergenceLimit = new NumberSetting();
            this.numNumReplications = new NumberSetting();
            this.numMaxGroups = new NumberSetting();
            this.numMinGroups = new NumberSetting();
            this.lblSummary = new System.Windows.Forms.Label();
            this.groupSolutions = new GroupPanel();
            this.panelIterations = new System.Windows.Forms.Panel();
            this.numMaxIterations = new NumberSetting();
            this.groupData = new GroupPanel();
            this.panelBuild = new System.Windows.Forms.Panel();
            this.lblBestWorst = new System.Windows.Forms.Label();
            this.cbBestWorst = new System.Windows.Forms.ComboBox();
            this.groupRespFilters = new GroupPanel();
            this.ckpRespFilters = new CheckBoxPanel();
            this.viewRespondentFilters = new RespondentFilterView();
            this.groupConstraints = new GroupPanel();
            this.ckpUseConstraints = new CheckBoxPanel();
            this.viewConstraints = new ConstraintView();
            this.groupOther = new GroupPanel();
            this.panelOther = new System.Windows.Forms.Panel();
            this.ckTabulateSolutions = new System.Windows.Forms.CheckBox();
            this.ckDisplayRescaledUtils = new System.Windows.Forms.CheckBox();
            this.ckReportStandardErrors = new System.Windows.Forms.CheckBox();
            this.groupRespWeights = new GroupPanel();
            this.viewRespondentWeights = new RespondentWeightView();
            this.panelScaleConstraints = new System.Windows.Forms.Panel();
            this.ckUseScaleConstraints = new System.Windows.Forms.CheckBox();
            this.groupSolutions.SuspendLayout();
            this.panelIterations.SuspendLayout();
            this.groupData.SuspendLayout();
            this.panelBuild.SuspendLayout();
            this.groupRespFilters.SuspendLayout();
            this.ckpRespFilters.SuspendLayout();
            this.groupConstraints.SuspendLayout();
            this.ckpUseConstraints.SuspendLayout();
            this.groupOther.SuspendLayout();
            this.panelOther.SuspendLayout();
            this.groupRespWeights.SuspendLayout();
            this.panelScaleConstraints.SuspendLayout();
            this.SuspendLayout();
            // 
            // numRandomSeed
            // 
            this.numRandomSeed.AllowDecimal = false;
            this.numRandomSeed.AllowNegative = false;
            this.numRandomSeed.Default = 0D;
            this.numRandomSeed.ErrorColor = System.Drawing.Color.Red;
            this.numRandomSeed.Location = new System.Drawing.Point(6, 84);
            this.numRandomSeed.Max = 0D;
            this.numRandomSeed.Min = 0D;
            this.numRandomSeed.Name = "numRandomSeed";
            this.numRandomSeed.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numRandomSeed.NumberFieldWidth = 75;
            this.numRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numRandomSeed.Size = new System.Drawing.Size(453, 20);
            this.numRandomSeed.TabIndex = 3;
            this.numRandomSeed.Text = "Starting seed (0 = use random)";
            this.numRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
            this.numRandomSeed.Value = 0D;
            // 
            // numTaskWeight
            // 
            this.numTaskWeight.AllowDecimal = true;
            this.numTaskWeight.AllowNegative = false;
            this.numTaskWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.numTaskWeight.Default = 0D;
            this.numTaskWeight.ErrorColor = System.Drawing.Color.Red;
            this.numTaskWeight.Location = new System.Drawing.Point(6, 6);
            this.numTaskWeight.Max = 0D;
            this.numTaskWeight.Min = 0D;
            this.numTaskWeight.Name = "numTaskWeight";
            this.numTaskWeight.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numTaskWeight.NumberFieldWidth = 75;
            this.numTaskWeight.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numTaskWeight.Size = new System.Drawing.Size(453, 20);
            this.numTaskWeight.TabIndex = 0;
            this.numTaskWeight.Text = "Total task weight for constant sum data";
            this.numTaskWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numTaskWeight.TextColor = System.Drawing.SystemColors.ControlText;
            this.numTaskWeight.Value = 0D;
            // 
            // ckEstimateNone
            // 
            this.ckEstimateNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckEstimateNone.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckEstimateNone.Location = new System.Drawing.Point(71, 35);
            this.ckEstimateNone.Name = "ckEstimateNone";
            this.ckEstimateNone.Size = new System.Drawing.Size(327, 20);
            this.ckEstimateNone.TabIndex = 1;
            this.ckEstimateNone.Text = "Include 'none' parameter if available";
            this.ckEstimateNone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckEstimateNone.CheckedChanged += new System.EventHandler(this.ckEstimateNone_CheckedChanged);
            // 
            // numConvergenceLimit
            // 
            this.numConvergenceLimit.AllowDecimal = true;
            this.numConvergenceLimit.AllowNegative = false;
            this.numConvergenceLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.numConvergenceLimit.Default = 0D;
            this.numConvergenceLimit.ErrorColor = System.Drawing.Color.Red;
            this.numConvergenceLimit.Location = new System.Drawing.Point(6, 110);
            this.numConvergenceLimit.Max = 0D;
            this.numConvergenceLimit.Min = 0D;
            this.numConvergenceLimit.Name = "numConvergenceLimit";
            this.numConvergenceLimit.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numConvergenceLimit.NumberFieldWidth = 75;
            this.numConvergenceLimit.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numConvergenceLimit.Size = new System.Drawing.Size(453, 20);
            this.numConvergenceLimit.TabIndex = 4;
            this.numConvergenceLimit.Text = "Convergence limit for log likelihood";
            this.numConvergenceLimit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numConvergenceLimit.TextColor = System.Drawing.SystemColors.ControlText;
            this.numConvergenceLimit.Value = 0D;
            // 
            // numNumReplications
            // 
            this.numNumReplications.AllowDecimal = false;
            this.numNumReplications.AllowNegative = false;
            this.numNumReplications.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.numNumReplications.Default = 0D;
            this.numNumReplications.ErrorColor = System.Drawing.Color.Red;
            this.numNumReplications.Location = new System.Drawing.Point(6, 58);
            this.numNumReplications.Max = 0D;
            this.numNumReplications.Min = 0D;
            this.numNumReplications.Name = "numNumReplications";
            this.numNumReplications.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numNumReplications.NumberFieldWidth = 75;
            this.numNumReplications.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numNumReplications.Size = new System.Drawing.Size(453, 20);
            this.numNumReplications.TabIndex = 2;
            this.numNumReplications.Text = "Number of replications for each solution";
            this.numNumReplications.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numNumReplications.TextColor = System.Drawing.SystemColors.ControlText;
            this.numNumReplications.Value = 0D;
            // 
            // numMaxGroups
            // 
            this.numMaxGroups.AllowDecimal = false;
            this.numMaxGroups.AllowNegative = false;
            this.numMaxGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.numMaxGroups.Default = 0D;
            this.numMaxGroups.ErrorColor = System.Drawing.Color.Red;
            this.numMaxGroups.Location = new System.Drawing.Point(6, 32);
            this.numMaxGroups.Max = 0D;
            this.numMaxGroups.Min = 0D;
            this.numMaxGroups.Name = "numMaxGroups";
            this.numMaxGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numMaxGroups.NumberFieldWidth = 75;
            this.numMaxGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMaxGroups.Size = new System.Drawing.Size(453, 20);
            this.numMaxGroups.TabIndex = 1;
            this.numMaxGroups.Text = "Maximum number of groups";
            this.numMaxGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numMaxGroups.TextColor = System.Drawing.SystemColors.ControlText;
            this.numMaxGroups.Value = 0D;
            // 
            // numMinGroups
            // 
            this.numMinGroups.AllowDecimal = false;
            this.numMinGroups.AllowNegative = false;
            this.numMinGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.numMinGroups.Default = 0D;
            this.numMinGroups.ErrorColor = System.Drawing.Color.Red;
            this.numMinGroups.Location = new System.Drawing.Point(6, 6);
            this.numMinGroups.Max = 0D;
            this.numMinGroups.Min = 0D;
            this.numMinGroups.Name = "numMinGroups";
            this.numMinGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numMinGroups.NumberFieldWidth = 75;
            this.numMinGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMinGroups.Size = new System.Drawing.Size(453, 20);
            this.numMinGroups.TabIndex = 0;
            this.numMinGroups.Text = "Minimum number of groups";
            this.numMinGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numMinGroups.TextColor = System.Drawing.SystemColors.ControlText;
            this.numMinGroups.Value = 0D;
            // 
            // lblSummary
            // 
            this.lblSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblSummary.Location = new System.Drawing.Point(6, 133);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(488, 44);
            this.lblSummary.TabIndex = 5;
            this.lblSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxx" +
                "xx iterations while saving each xth iteration, for a total of xxxxxx iterations" +
                ".";
            // 
            // groupSolutions
            // 
            this.groupSolutions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSolutions.BackColor = System.Drawing.SystemColors.Window;
            this.groupSolutions.Controls.Add(this.panelIterations);
            this.groupSolutions.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupSolutions.Location = new System.Drawing.Point(0, 0);
            this.groupSolutions.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupSolutions.Name = "groupSolutions";
            this.groupSolutions.Size = new System.Drawing.Size(500, 200);
            this.groupSolutions.StartColor = System.Drawing.SystemColors.Control;
            this.groupSolutions.TabIndex = 0;
            this.groupSolutions.TabStop = false;
            this.groupSolutions.Text = "Solutions";
            this.groupSolutions.SizeChanged += new System.EventHandler(this.groupSolutions_SizeChanged);
            // 
            // panelIterations
            // 
            this.panelIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelIterations.Controls.Add(this.numMaxIterations);
            this.panelIterations.Controls.Add(this.numConvergenceLimit);
            this.panelIterations.Controls.Add(this.numMinGroups);
            this.panelIterations.Controls.Add(this.numNumReplications);
            this.panelIterations.Controls.Add(this.numMaxGroups);
            this.panelIterations.Controls.Add(this.lblSummary);
            this.panelIterations.Location = new System.Drawing.Point(0, 20);
            this.panelIterations.Margin = new System.Windows.Forms.Padding(0);
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new System.Windows.Forms.Padding(3);
            this.panelIterations.Size = new System.Drawing.Size(500, 180);
            this.panelIterations.TabIndex = 0;
            // 
            // numMaxIterations
            // 
            this.numMaxIterations.AllowDecimal = false;
            this.numMaxIterations.AllowNegative = false;
            this.numMaxIterations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.numMaxIterations.Default = 0D;
            this.numMaxIterations.ErrorColor = System.Drawing.Color.Red;
            this.numMaxIterations.Location = new System.Drawing.Point(6, 84);
            this.numMaxIterations.Max = 0D;
            this.numMaxIterations.Min = 0D;
            this.numMaxIterations.Name = "numMaxIterations";
            this.numMaxIterations.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numMaxIterations.NumberFieldWidth = 75;
            this.numMaxIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMaxIterations.Size = new System.Drawing.Size(453, 20);
            this.numMaxIterations.TabIndex = 3;
            this.numMaxIterations.Text = "Maximum number of iterations";
            this.numMaxIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numMaxIterations.TextColor = System.Drawing.SystemColors.ControlText;
            this.numMaxIterations.Value = 0D;
            // 
            // groupData
            // 
            this.groupData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupData.BackColor = System.Drawing.SystemColors.Window;
            this.groupData.Controls.Add(this.panelBuild);
            this.groupData.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupData.Location = new System.Drawing.Point(0, 205);
            this.groupData.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupData.Name = "groupData";
            this.groupData.Size = new System.Drawing.Size(500, 125);
            this.groupData.StartColor = System.Drawing.SystemColors.Control;
            this.groupData.TabIndex = 1;
            this.groupData.TabStop = false;
            this.groupData.Text = "Data Coding";
            this.groupData.SizeChanged += new System.EventHandler(this.groupData_SizeChanged);
            // 
            // panelBuild
            // 
            this.panelBuild.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelBuild.Controls.Add(this.lblBestWorst);
            this.panelBuild.Controls.Add(this.cbBestWorst);
            this.panelBuild.Controls.Add(this.numTaskWeight);
            this.panelBuild.Controls.Add(this.ckEstimateNone);
            this.panelBuild.Location = new System.Drawing.Point(0, 20);
            this.panelBuild.Margin = new System.Windows.Forms.Padding(0);
            this.panelBuild.Name = "panelBuild";
            this.panelBuild.Padding = new System.Windows.Forms.Padding(3);
            this.panelBuild.Size = new System.Drawing.Size(500, 105);
            this.panelBuild.TabIndex = 0;
            // 
            // lblBestWorst
            // 
            this.lblBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBestWorst.Location = new System.Drawing.Point(6, 59);
            this.lblBestWorst.Name = "lblBestWorst";
            this.lblBestWorst.Size = new System.Drawing.Size(372, 23);
            this.lblBestWorst.TabIndex = 2;
            this.lblBestWorst.Text = "Tasks to include for best/worst data";
            this.lblBestWorst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbBestWorst
            // 
            this.cbBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBestWorst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBestWorst.FormattingEnabled = true;
            this.cbBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
            this.cbBestWorst.Location = new System.Drawing.Point(384, 61);
            this.cbBestWorst.Name = "cbBestWorst";
            this.cbBestWorst.Size = new System.Drawing.Size(110, 21);
            this.cbBestWorst.TabIndex = 3;
            this.cbBestWorst.SelectedIndexChanged += new System.EventHandler(this.cbBestWorst_SelectedIndexChanged);
            // 
            // groupRespFilters
            // 
            this.groupRespFilters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupRespFilters.BackColor = System.Drawing.SystemColors.Window;
            this.groupRespFilters.Controls.Add(this.ckpRespFilters);
            this.groupRespFilters.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupRespFilters.Location = new System.Drawing.Point(0, 640);
            this.groupRespFilters.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupRespFilters.Name = "groupRespFilters";
            this.groupRespFilters.Size = new System.Drawing.Size(500, 200);
            this.groupRespFilters.StartColor = System.Drawing.SystemColors.Control;
            this.groupRespFilters.TabIndex = 3;
            this.groupRespFilters.TabStop = false;
            this.groupRespFilters.Text = "Respondent Filters";
            this.groupRespFilters.SizeChanged += new System.EventHandler(this.groupRespFilters_SizeChanged);
            // 
            // ckpRespFilters
            // 
            this.ckpRespFilters.BackColor = System.Drawing.SystemColors.Window;
            this.ckpRespFilters.ButtonAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.ckpRespFilters.CheckBoxCenterOffset = 135;
            this.ckpRespFilters.Controls.Add(this.viewRespondentFilters);
            this.ckpRespFilters.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.ckpRespFilters.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.ckpRespFilters.HeaderTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Left;
            this.ckpRespFilters.Location = new System.Drawing.Point(0, 20);
            this.ckpRespFilters.Name = "ckpRespFilters";
            this.ckpRespFilters.ShowClose = false;
            this.ckpRespFilters.Size = new System.Drawing.Size(500, 180);
            this.ckpRespFilters.TabIndex = 0;
            this.ckpRespFilters.TabStop = false;
            this.ckpRespFilters.Text = "Use respondent filters";
            this.ckpRespFilters.CheckedChanged += new System.EventHandler(this.ckpRespFilters_CheckedChanged);
            // 
            // viewRespondentFilters
            // 
            this.viewRespondentFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewRespondentFilters.Location = new System.Drawing.Point(0, 20);
            this.viewRespondentFilters.Name = "viewRespondentFilters";
            this.viewRespondentFilters.ReadOnly = false;
            this.viewRespondentFilters.Size = new System.Drawing.Size(500, 160);
            this.viewRespondentFilters.TabIndex = 0;
            // 
            // groupConstraints
            // 
            this.groupConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupConstraints.BackColor = System.Drawing.SystemColors.Window;
            this.groupConstraints.Controls.Add(this.panelScaleConstraints);
            this.groupConstraints.Controls.Add(this.ckpUseConstraints);
            this.groupConstraints.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupConstraints.Location = new System.Drawing.Point(0, 335);
            this.groupConstraints.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupConstraints.Name = "groupConstraints";
            this.groupConstraints.Size = new System.Drawing.Size(500, 300);
            this.groupConstraints.StartColor = System.Drawing.SystemColors.Control;
            this.groupConstraints.TabIndex = 2;
            this.groupConstraints.TabStop = false;
            this.groupConstraints.Text = "Constraints";
            this.groupConstraints.SizeChanged += new System.EventHandler(this.groupConstraints_SizeChanged);
            // 
            // ckpUseConstraints
            // 
            this.ckpUseConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ckpUseConstraints.BackColor = System.Drawing.SystemColors.Window;
            this.ckpUseConstraints.ButtonAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.ckpUseConstraints.CheckBoxCenterOffset = 135;
            this.ckpUseConstraints.Controls.Add(this.viewConstraints);
            this.ckpUseConstraints.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.ckpUseConstraints.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.ckpUseConstraints.HeaderTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Left;
            this.ckpUseConstraints.Location = new System.Drawing.Point(0, 20);
            this.ckpUseConstraints.Margin = new System.Windows.Forms.Padding(0);
            this.ckpUseConstraints.Name = "ckpUseConstraints";
            this.ckpUseConstraints.ShowClose = false;
            this.ckpUseConstraints.Size = new System.Drawing.Size(500, 230);
            this.ckpUseConstraints.TabIndex = 0;
            this.ckpUseConstraints.TabStop = false;
            this.ckpUseConstraints.Text = "Use constraints";
            this.ckpUseConstraints.CheckedChanged += new System.EventHandler(this.ckpUseConstraints_CheckedChanged);
            // 
            // viewConstraints
            // 
            this.viewConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.viewConstraints.Location = new System.Drawing.Point(0, 23);
            this.viewConstraints.Name = "viewConstraints";
            this.viewConstraints.Size = new System.Drawing.Size(500, 207);
            this.viewConstraints.TabIndex = 0;
            // 
            // groupOther
            // 
            this.groupOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupOther.BackColor = System.Drawing.SystemColors.Window;
            this.groupOther.Controls.Add(this.panelOther);
            this.groupOther.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupOther.Location = new System.Drawing.Point(0, 1010);
            this.groupOther.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupOther.Name = "groupOther";
            this.groupOther.Size = new System.Drawing.Size(500, 140);
            this.groupOther.StartColor = System.Drawing.SystemColors.Control;
            this.groupOther.TabIndex = 5;
            this.groupOther.TabStop = false;
            this.groupOther.Text = "Miscellaneous";
            this.groupOther.SizeChanged += new System.EventHandler(this.groupOther_SizeChanged);
            // 
            // panelOther
            // 
            this.panelOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelOther.Controls.Add(this.ckTabulateSolutions);
            this.panelOther.Controls.Add(this.ckDisplayRescaledUtils);
            this.panelOther.Controls.Add(this.ckReportStandardErrors);
            this.panelOther.Controls.Add(this.numRandomSeed);
            this.panelOther.Location = new System.Drawing.Point(0, 20);
            this.panelOther.Margin = new System.Windows.Forms.Padding(0);
            this.panelOther.Name = "panelOther";
            this.panelOther.Padding = new System.Windows.Forms.Padding(3);
            this.panelOther.Size = new System.Drawing.Size(500, 120);
            this.panelOther.TabIndex = 0;
            // 
            // ckTabulateSolutions
            // 
            this.ckTabulateSolutions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckTabulateSolutions.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckTabulateSolutions.Location = new System.Drawing.Point(71, 58);
            this.ckTabulateSolutions.Name = "ckTabulateSolutions";
            this.ckTabulateSolutions.Size = new System.Drawing.Size(327, 20);
            this.ckTabulateSolutions.TabIndex = 2;
            this.ckTabulateSolutions.Text = "Tabulate all pairs of solutions";
            this.ckTabulateSolutions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckTabulateSolutions.CheckedChanged += new System.EventHandler(this.ckTabulateSolutions_CheckedChanged);
            // 
            // ckDisplayRescaledUtils
            // 
            this.ckDisplayRescaledUtils.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckDisplayRescaledUtils.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckDisplayRescaledUtils.Location = new System.Drawing.Point(71, 32);
            this.ckDisplayRescaledUtils.Name = "ckDisplayRescaledUtils";
            this.ckDisplayRescaledUtils.Size = new System.Drawing.Size(327, 20);
            this.ckDisplayRescaledUtils.TabIndex = 1;
            this.ckDisplayRescaledUtils.Text = "Display rescaled utilities and attribute importances";
            this.ckDisplayRescaledUtils.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckDisplayRescaledUtils.CheckedChanged += new System.EventHandler(this.ckDisplayRescaledUtils_CheckedChanged);
            // 
            // ckReportStandardErrors
            // 
            this.ckReportStandardErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckReportStandardErrors.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckReportStandardErrors.Location = new System.Drawing.Point(71, 6);
            this.ckReportStandardErrors.Name = "ckReportStandardErrors";
            this.ckReportStandardErrors.Size = new System.Drawing.Size(327, 20);
            this.ckReportStandardErrors.TabIndex = 0;
            this.ckReportStandardErrors.Text = "Report standard errors";
            this.ckReportStandardErrors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckReportStandardErrors.CheckedChanged += new System.EventHandler(this.ckReportStandardErrors_CheckedChanged);
            // 
            // groupRespWeights
            // 
            this.groupRespWeights.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupRespWeights.BackColor = System.Drawing.SystemColors.Window;
            this.groupRespWeights.Controls.Add(this.viewRespondentWeights);
            this.groupRespWeights.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupRespWeights.Location = new System.Drawing.Point(0, 845);
            this.groupRespWeights.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupRespWeights.Name = "groupRespWeights";
            this.groupRespWeights.Size = new System.Drawing.Size(500, 160);
            this.groupRespWeights.StartColor = System.Drawing.SystemColors.Control;
            this.groupRespWeights.TabIndex = 4;
            this.groupRespWeights.TabStop = false;
            this.groupRespWeights.Text = "Respondent Weights";
            this.groupRespWeights.SizeChanged += new System.EventHandler(this.groupRespWeights_SizeChanged);
            // 
            // viewRespondentWeights
            // 
            this.viewRespondentWeights.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.viewRespondentWeights.FormattingEnabled = true;
            this.viewRespondentWeights.IntegralHeight = false;
            this.viewRespondentWeights.Location = new System.Drawing.Point(0, 20);
            this.viewRespondentWeights.Name = "viewRespondentWeights";
            this.viewRespondentWeights.NoneText = "Do not weight respondents";
            this.viewRespondentWeights.Size = new System.Drawing.Size(500, 140);
            this.viewRespondentWeights.TabIndex = 0;
            // 
            // panelScaleConstraints
            // 
            this.panelScaleConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelScaleConstraints.Controls.Add(this.ckUseScaleConstraints);
            this.panelScaleConstraints.Location = new System.Drawing.Point(0, 253);
            this.panelScaleConstraints.Margin = new System.Windows.Forms.Padding(0);
            this.panelScaleConstraints.Name = "panelScaleConstraints";
            this.panelScaleConstraints.Padding = new System.Windows.Forms.Padding(3);
            this.panelScaleConstraints.Size = new System.Drawing.Size(500, 47);
            this.panelScaleConstraints.TabIndex = 1;
            // 
            // ckUseScaleConstraints
            // 
            this.ckUseScaleConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckUseScaleConstraints.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckUseScaleConstraints.Location = new System.Drawing.Point(71, 6);
            this.ckUseScaleConstraints.Name = "ckUseScaleConstraints";
            this.ckUseScaleConstraints.Size = new System.Drawing.Size(327, 20);
            this.ckUseScaleConstraints.TabIndex = 0;
            this.ckUseScaleConstraints.Text = "Constrain groups to a common scale";
            this.ckUseScaleConstraints.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckUseScaleConstraints.CheckedChanged += new System.EventHandler(this.ckUseScaleConstraints_CheckedChanged);
            // 
            // EstimationSettingsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupSolutions);
            this.Controls.Add(this.groupData);
            this.Controls.Add(this.groupConstraints);
            this.Controls.Add(this.groupRespFilters);
            this.Controls.Add(this.groupRespWeights);
            this.Controls.Add(this.groupOther);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EstimationSettingsView";
            this.Size = new System.Drawing.Size(500, 1150);
            this.groupSolutions.ResumeLayout(false);
            this.panelIterations.ResumeLayout(false);
            this.groupData.ResumeLayout(false);
            this.panelBuild.ResumeLayout(false);
            this.groupRespFilters.ResumeLayout(false);
            this.ckpRespFilters.ResumeLayout(false);
            this.groupConstraints.ResumeLayout(false);
            this.ckpUseConstraints.ResumeLayout(false);
            this.groupOther.ResumeLayout(false);
            this.panelOther.ResumeLayout(false);
            this.groupRespWeights.ResumeLayout(false);
            this.panelScaleConstraints.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private NumberSetting numRandomSeed;
        private NumberSetting numTaskWeight;
        private System.Windows.Forms.CheckBox ckEstimateNone;
        private NumberSetting numConvergenceLimit;
        private NumberSetting numNumReplications;
        private NumberSetting numMaxGroups;
        private NumberSetting numMinGroups;
        private System.Windows.Forms.Label lblSummary;
        private GroupPanel groupSolutions;
        private System.Windows.Forms.Panel panelIterations;
        private GroupPanel groupData;
        private System.Windows.Forms.Panel panelBuild;
        private GroupPanel groupRespFilters;
        private GroupPanel groupConstraints;
        private GroupPanel groupOther;
        private System.Windows.Forms.Panel panelOther;
        private CheckBoxPanel ckpUseConstraints;
        private ConstraintView viewConstraints;
        private NumberSetting numMaxIterations;
        private System.Windows.Forms.Label lblBestWorst;
        private System.Windows.Forms.ComboBox cbBestWorst;
        private CheckBoxPanel ckpRespFilters;
        private RespondentFilterView viewRespondentFilters;
        private System.Windows.Forms.CheckBox ckTabulateSolutions;
        private System.Windows.Forms.CheckBox ckDisplayRescaledUtils;
        private System.Windows.Forms.CheckBox ckReportStandardErrors;
        private GroupPanel groupRespWeights;
        private RespondentWeightView viewRespondentWeights;
        private System.Windows.Forms.Panel panelScaleConstraints;
        private System.Windows.Forms.CheckBox ckUseScaleConstraints;
    }
}
