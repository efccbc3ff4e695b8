/*
 * Holds a latent class choice-analysis project. All of its settings live in one versioned
 * Parameters object, which is read from and written to an XML project file. Each setter compares
 * the new value with the stored one and marks the project dirty only when it actually changes.
 * Projects are made only through the static factories: each creates the object, fills Parameters
 * by import or by Load, and then ConnectProjectHooks wires up the child dirty events and
 * application settings. EstimateProject works in two stages: it validates with QueryErrors and
 * streams respondents into a temporary build file while writing a text log and a report grid, then
 * it unlocks the external engine, runs it on that file and writes the optional result files. The
 * temporary build file is deleted when estimation stops early, fails or finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC.LatentClass {
    using LegacyData = BRASATEC.Data.Conjoint;
    using NewData = BRASATEC.Data.CBC;

    #region LClassProject

    /// <summary>
    /// This represents the class that contains all the information regarding a user's LClass
    /// project.  When passing around a project, the ILClassProject interface is used instead of
    /// the specific LClassProject class.  This allows the passing objects to know the type of
    /// project without knowing the specific class.
    /// </summary>
    public class LClassProject : ILClassProject, BRASATEC.Application.IProject, BRASATEC.Application.ISupportErrorQueries, IEstimationSettings,
                                 IExportLegacyFiles, BRASATEC.Application.IRequireApplicationSettings, BRASATEC.Application.ISupportDirtyEvents {
        /// Latent Class project extension
        [System.Xml.Serialization.XmlIgnore()] public const string ProjectExtension = ".lclass";

        /// Latent Class project filter
        [System.Xml.Serialization.XmlIgnore()] public const string ProjectFilter = "Latent Class Project (*.lclass)|*.lclass||";

        /// Parameters used in this project
        public LClassProjectParams_v4_7_0 Parameters { get; private set; }
        /// <summary>
        /// Full path of the project file. Load, SaveAs and the factories set it, and every sibling
        /// output file (.val, .log, .prob, .csv and the rest) is derived from it with
        /// Path.ChangeExtension.
        /// </summary>
        private string strProjectFile = string.Empty;
        /// <summary>
        /// Starts true, so a project created by a factory counts as unsaved until Save or a Load
        /// branch clears it. Save writes the file only while this is set.
        /// </summary>
        private bool bIsDirty = true;
        /// <summary>
        /// While this is true, SetDirty does nothing. Setters still change Parameters but leave the
        /// dirty flag alone and raise no DirtyChanged. ClearDirty does not check this flag.
        /// </summary>
        private bool bUIInitialize = false;
        /// <summary>
        /// Backing store for ApplicationSettings. The property setter also passes the same value
        /// down to the CBC and demographic data objects.
        /// </summary>
        private BRASATEC.Application.IApplicationSettings appsettings = null;

        /// <summary>
        /// Protected, so outside code has to use CreateFrom... or OpenProject, which also call
        /// ConnectProjectHooks. An instance made here has a null Parameters until Load or an
        /// importer assigns one.
        /// </summary>
        protected LClassProject() {}

        /// <summary>
        /// Loads an LClassProject from the associated file name
        /// </summary>
        protected bool Load(string strProjectFile, BRASATEC.Application.IInterfaceRequest request) {
            // The path is stored first because each version branch below reopens the file through
            // GetProjectFileName instead of using this argument.
            this.strProjectFile = strProjectFile;

            // create a new project parameters
            Parameters = new LClassProjectParams_v4_7_0();

            // find out which version of data is stored
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, external entities and DTD references are not fetched while the
            // document is parsed only to read its root name.
            doc.XmlResolver = null;
            doc.Load(this.strProjectFile);
            // The file is parsed twice. This first full load only reads the name of the last
            // top-level node, which the serializer writes as the class name of the parameters
            // type, and that name picks the versioned type to deserialize. A name that matches
            // none of the four branches leaves Parameters at its fresh defaults and the project
            // still dirty, and Load still returns true.
            string strDataType = doc.LastChild.Name;

            // load the appropriate data file
            if (strDataType == typeof(LClassProjectParams_v4_7_0).Name) {
                // load v4.7 project
                System.Xml.Serialization.XmlSerializer xmlserializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(LClassProjectParams_v4_7_0), "LClassProject");
                // A second reader on the same file feeds the serializer. The "LClassProject"
                // default namespace given to the serializer has to match the one Save writes, or
                // deserialization of the elements fails.
                System.Xml.XmlTextReader xmlreader = new System.Xml.XmlTextReader(GetProjectFileName());
                // Prohibiting DTD processing makes the reader throw on a document type declaration
                // instead of processing it.
                xmlreader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                LClassProjectParams_v4_7_0 oldparams = null;
                try {
                    // 'as' gives null instead of throwing when the result is not the expected
                    // type, and that value goes straight into CopyValues.
                    oldparams = xmlserializer.Deserialize(xmlreader) as LClassProjectParams_v4_7_0;
                } finally {
                    // Closing in finally releases the file handle even when deserialization
                    // throws. The exception still leaves Load and reaches the caller.
                    xmlreader.Close();
                }

                // copy the data over
                Parameters.CopyValues(oldparams);
                // A current-format file already matches what Save would write, so the loaded
                // project starts clean.
                ClearDirty();
            }
            else if (strDataType == typeof(LClassProjectParams_v4_6_0).Name) {
                // load v4.6 project
                if (request != null) {
                    // The warning appears only when an interface is supplied. A null request, as
                    // in the first EstimateProject overload, loads older files silently.
                    request.Request("This project was created using an earlier version of Latent Class v4.x.  The project " +
                                    "can be opened, however if saved within this version it will be upgraded and will not " +
                                    "open in previous versions.", "Previous version", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // Same read pattern as the current version but against the v4.6 type. CopyValues
                // moves its values into the v4.7 Parameters created above, so everything after
                // Load sees only the current type.
                System.Xml.Serialization.XmlSerializer xmlserializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(LClassProjectParams_v4_6_0), "LClassProject");
                System.Xml.XmlTextReader xmlreader = new System.Xml.XmlTextReader(GetProjectFileName());
                xmlreader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                LClassProjectParams_v4_6_0 oldparams = null;
                try {
                    oldparams = xmlserializer.Deserialize(xmlreader) as LClassProjectParams_v4_6_0;
                } finally {
                    xmlreader.Close();
                }

                // copy the data over
                Parameters.CopyValues(oldparams);
                // The project is marked clean even though its data was upgraded in memory. The
                // file keeps its older format until something marks the project dirty and it is
                // saved.
                ClearDirty();
            }
            else if (strDataType == typeof(LClassProjectParams_v4_2_0).Name) {
                // load v4.2 project
                if (request != null) {
                    request.Request("This project was created using an earlier version of Latent Class v4.x.  The project " +
                                    "can be opened, however if saved within this version it will be upgraded and will not " +
                                    "open in previous versions.", "Previous version", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // v4.2 files follow the same steps as v4.6: sniff the root, deserialize the older
                // type, then copy into the current Parameters.
                System.Xml.Serialization.XmlSerializer xmlserializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(LClassProjectParams_v4_2_0), "LClassProject");
                System.Xml.XmlTextReader xmlreader = new System.Xml.XmlTextReader(GetProjectFileName());
                xmlreader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                LClassProjectParams_v4_2_0 oldparams = null;
                try {
                    oldparams = xmlserializer.Deserialize(xmlreader) as LClassProjectParams_v4_2_0;
                } finally {
                    xmlreader.Close();
                }

                // copy the data over
                Parameters.CopyValues(oldparams);
                // As with v4.6, the upgraded v4.2 project starts clean.
                ClearDirty();
            }
            else if (strDataType == typeof(LClassProjectParams_v4_0_0).Name) {
                // load v4.0 project
                if (request != null) {
                    // v4.0 files go through the same read and copy steps. They differ from the
                    // newer branches only in the dirty state set at the end.
                    request.Request("This project was created using an earlier version of Latent Class v4.x.  The project " +
                                    "can be opened, however if saved within this version it will be upgraded and will not " +
                                    "open in previous versions.", "Previous version", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                System.Xml.Serialization.XmlSerializer xmlserializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(LClassProjectParams_v4_0_0), "LClassProject");
                System.Xml.XmlTextReader xmlreader = new System.Xml.XmlTextReader(GetProjectFileName());
                xmlreader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                LClassProjectParams_v4_0_0 oldparams = null;
                try {
                    oldparams = xmlserializer.Deserialize(xmlreader) as LClassProjectParams_v4_0_0;
                } finally {
                    xmlreader.Close();
                }

                // copy the data over
                Parameters.CopyValues(oldparams);
                // Unlike the newer branches, a v4.0 project is marked dirty, so the next Save
                // writes the file in the current format. When called from OpenProject,
                // bUIInitialize is still false and no DirtyChanged handler is attached yet, so
                // only the flag changes.
                SetDirty();
            }

            // successfully load project
            return true;
        }

        /// <summary>
        /// This method is called when initializing the project settings dialog and after any of the
        /// set methods are called.  This capability is used so project settings will not
        /// modify the project unless the user actually modifies the values on the dialog.
        /// </summary>
        public void UIInitialize(bool bInitialize) {
            // Only toggles the flag that SetDirty reads. Between a true and a false call, every
            // setter stores its value but the project's dirty state does not change.
            bUIInitialize = bInitialize;
        }

        /// <summary>
        /// Sets the default bounds for the attribute table from the project's data file
        /// </summary>
        public void BuildAttributesFromDataFile() {
            // used for out fields
            int[] attlevels = null;
            // Each reader fills these arrays through ref: a level count and a coding method per
            // attribute, and labels for the CSV formats. The legacy CHO reader is not given
            // attlabels, so on that path it stays null.
            LegacyData.AttributeCodingMethod[] attcodings = null;
            string[] attlabels = null;
            // The reader is chosen by the data file's type. Both CSV readers take the current
            // culture from the data object's application settings, so those settings must already
            // be assigned.
            switch (Parameters.CBCData.GetFileType()) {
            case NewData.DataFileTypes.CHO:
                BRASATEC.Data.CBC.LegacyChoiceFileReader.BuildAttributeTable(Parameters.CBCData.DataFile,
                    ref attlevels, ref attcodings);
                break;
            case NewData.DataFileTypes.SingleCSV:
                BRASATEC.Data.CBC.CSVChoiceFile.BuildAttributeTable(Parameters.CBCData.DataFile, Parameters.CBCData.ApplicationSettings.CurrentCulture,
                    ref attlevels, ref attcodings, ref attlabels);
                break;
            case NewData.DataFileTypes.DualCSV:
                BRASATEC.Data.CBC.DualCSVChoiceFile.BuildAttributeTable(Parameters.CBCData.DataFile, Parameters.CBCData.ApplicationSettings.CurrentCulture,
                    ref attlevels, ref attcodings, ref attlabels);
                break;
            }

            // start filling in: the project's table is emptied and refilled, so it keeps its dirty
            // hook and its coding methods
            LegacyData.AttributeTable table = Parameters.AttributeTable;
            table.Attributes.Clear();
            // Interactions are cleared too, because they refer to attributes of the table that is
            // being rebuilt.
            table.Interactions.Clear();
            // One attribute is built for each entry in attlevels. For example, attlevels {3, 2}
            // with no labels gives "Attribute 1" with Level 1 to Level 3 (values 1 to 3) and
            // "Attribute 2" with Level 1 and Level 2 (values 1 and 2).
            for (int i = 0; i < attlevels.Length; ++i) {
                // create the attribute
                string strLabel = string.Format("Attribute {0}", i + 1);
                // Labels supplied by a CSV reader replace the numbered default name. The CHO path
                // always keeps "Attribute n".
                if (attlabels != null)
                    strLabel = attlabels[i];
                // New attributes are always created with best-to-worst rank order.
                LegacyData.Attribute att = new LegacyData.Attribute(strLabel, attcodings[i], LegacyData.AttributeRankOrder.BestToWorst);

                // add the levels
                for (int j = 0; j < attlevels[i]; ++j)
                    att.AddLevel(new LegacyData.AttributeLevel() { Label = string.Format("Level {0}", j + 1), Value = j + 1 });

                // add to table
                ((LegacyData.IAttributeInfo)table).AddAttribute(att);
            }
        }

        /// <summary>
        /// Retrieves the filename of the associated project
        /// </summary>
        public string GetProjectFileName() {
            // Returns a separate string instance with the same text as the stored path.
            return string.Copy(strProjectFile);
        }

        /// <summary>
        /// Retrieves the path of the current project
        /// </summary>
        public string GetProjectPath() {
            // Directory part of the stored project path. The VAL, log and result files derived
            // with ChangeExtension are written into this same folder.
            return System.IO.Path.GetDirectoryName(strProjectFile);
        }

        /// <summary>
        /// Retrieves the project's notes
        /// </summary>
        public string GetNotes() {
            return Parameters.Notes;
        }

        /// <summary>
        /// Sets the project's notes
        /// </summary>
        public bool SetNotes(string strNotes) {
            // string.Compare here is a culture-sensitive comparison. Only a difference stores the
            // notes and calls SetDirty, and SetDirty itself does nothing while bUIInitialize is
            // set.
            if (string.Compare(Parameters.Notes, strNotes) != 0) {
                Parameters.Notes = strNotes;
                SetDirty();
            }

            // Returns the overall dirty state, not whether these notes changed. A project that is
            // already dirty returns true even when strNotes equals the stored notes.
            return (IsDirty);
        }

        /// <summary>
        /// Asks the application to save any dirty project data and other associated files
        /// </summary>
        public System.Windows.Forms.DialogResult Save(BRASATEC.Application.IInterfaceRequest request = null) {
            // check to see if the project is dirty
            if (IsDirty) {
                // possibly ask the user to save
                if (request != null) {
                    // With an interface, the user is asked first. No and Cancel go back to the
                    // caller unchanged and nothing is written. Yes falls through to the write
                    // below.
                    System.Windows.Forms.DialogResult result =
                        request.Request(string.Format("The project '{0}' has changed.  Would you like to save your changes?",
                        strProjectFile), "Save Project",
                        System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);

                    // check for cancel
                    if (result == System.Windows.Forms.DialogResult.No ||
                        result == System.Windows.Forms.DialogResult.Cancel)
                        return (result);
                }

                // save project
                System.Xml.Serialization.XmlSerializer xmlserializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(LClassProjectParams_v4_7_0), "LClassProject");
                // The project file is overwritten with indented UTF-8 XML of the v4.7 Parameters,
                // under the same namespace that Load expects. A file loaded from an older version
                // therefore takes the current format the first time it is saved.
                System.Xml.XmlTextWriter xmlwriter = new System.Xml.XmlTextWriter(GetProjectFileName(), System.Text.Encoding.UTF8);
                xmlwriter.Formatting = System.Xml.Formatting.Indented;
                try {
                    xmlserializer.Serialize(xmlwriter, Parameters);
                } finally {
                    // Closing in finally releases the file even if serialization throws. In that
                    // case the exception leaves Save before ClearDirty runs, so the project stays
                    // dirty.
                    xmlwriter.Close();
                }

                // restore dirty bit
                ClearDirty();
            }

            // OK is returned both when nothing needed saving and after a completed write,
            // including after the user answered Yes.
            return (System.Windows.Forms.DialogResult.OK);
        }

        /// <summary>
        /// Asks the application to save its dirty project data and other associated files to a new project
        /// file.  The old project is not retained.
        /// </summary>
        public bool SaveAs(string strNewProjectFile) {
            // The new path replaces the old one before saving. The previous file is left on disk
            // as it was, and the project no longer refers to it.
            strProjectFile = strNewProjectFile;
            // Marking the project dirty forces Save to write even if nothing changed. Save gets no
            // request here, so no prompt appears. While bUIInitialize is set this call has no
            // effect, and Save then writes only if the project was already dirty.
            SetDirty();
            Save();
            // After any write, ClearDirty has run, so the usual result here is false.
            return (IsDirty);
        }

        /// <summary>
        /// Asks the application if the project is currently dirty
        /// </summary>
        public bool GetDirtyStatus() {
            return (IsDirty);
        }

        /// <summary>
        /// Gets or sets the UI location of UI settings
        /// </summary>
        public string UILocation {
            // The location is not stored. Reads always return an empty string, and writes are
            // discarded.
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// These expose parts of Parameters through narrower interfaces. DataInfo and TaskListInfo
        /// are the same CBCData object seen through two interfaces.
        /// </summary>
        public BRASATEC.Data.CBC.ICBCData DataInfo { get { return Parameters.CBCData; } }
        public BRASATEC.Data.IDemographicData DemographicData { get { return Parameters.DemographicData; } }
        public BRASATEC.Data.CBC.IChoiceTaskListInfo TaskListInfo { get { return Parameters.CBCData; } }
        public BRASATEC.Data.Conjoint.IAttributeInfo AttributeInfo { get { return Parameters.AttributeTable; } }

        /// <summary>
        /// Gets or sets the minimum number of latent groups
        /// </summary>
        public int MinGroups {
            // Parameters.MinGroups is a bounded setting with Value, Default, Min, Max and IsValid.
            // The getter and the comparison rely on its conversion to int. The setter stores any
            // value without a range check, and QueryErrors reports an out-of-range value later
            // through IsValid.
            get { return Parameters.MinGroups; }
            set {
                if (value != Parameters.MinGroups) {
                    Parameters.MinGroups.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets the default minimum number of latent groups
        /// </summary>
        public void GetMinGroupsDefault(ref int iDefault, ref int iMin, ref int iMax) {
            // The default and the bounds are read from the same setting object whose IsValid is
            // checked in QueryErrors.
            iDefault = Parameters.MinGroups.Default;
            iMin = Parameters.MinGroups.Min;
            iMax = Parameters.MinGroups.Max;
        }

        /// <summary>
        /// Gets or sets the maximum number of latent groups
        /// </summary>
        public int MaxGroups {
            // Same compare, store, then SetDirty pattern as MinGroups. The rule that MaxGroups
            // must be at least MinGroups is checked only in QueryErrors.
            get { return Parameters.MaxGroups; }
            set {
                if (value != Parameters.MaxGroups) {
                    Parameters.MaxGroups.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets the default maximum number of latent groups
        /// </summary>
        public void GetMaxGroupsDefault(ref int iDefault, ref int iMin, ref int iMax) {
            // Bounds for the maximum come from MaxGroups alone. They are independent of the
            // current MinGroups value.
            iDefault = Parameters.MaxGroups.Default;
            iMin = Parameters.MaxGroups.Min;
            iMax = Parameters.MaxGroups.Max;
        }

        /// <summary>
        /// Gets or sets the number of replications for each solution
        /// </summary>
        public int NumReplications {
            // Replications, iterations, convergence limit, task weight and random seed all follow
            // the same pattern: compare, store Value, then SetDirty. None of them checks its range
            // here.
            get { return Parameters.NumReplications; }
            set {
                if (value != Parameters.NumReplications) {
                    Parameters.NumReplications.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets the default number of replications for each solution
        /// </summary>
        public void GetNumReplicationsDefault(ref int iDefault, ref int iMin, ref int iMax) {
            iDefault = Parameters.NumReplications.Default;
            iMin = Parameters.NumReplications.Min;
            iMax = Parameters.NumReplications.Max;
        }

        /// <summary>
        /// Gets or sets the maximum number of iterations in latent class analysis
        /// </summary>
        public int MaxIterations {
            get { return Parameters.MaxIterations; }
            set {
                if (value != Parameters.MaxIterations) {
                    Parameters.MaxIterations.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets the default maximum number of iterations in latent class analysis
        /// </summary>
        public void GetMaxIterationsDefault(ref int iDefault, ref int iMin, ref int iMax) {
            iDefault = Parameters.MaxIterations.Default;
            iMin = Parameters.MaxIterations.Min;
            iMax = Parameters.MaxIterations.Max;
        }

        /// <summary>
        /// Gets or sets the convergence limit in latent class analysis
        /// </summary>
        public double ConvergenceLimit {
            // The double comparison is exact, so any difference in the value, however small,
            // counts as a change and marks the project dirty.
            get { return Parameters.ConvergenceLimit; }
            set {
                if (value != Parameters.ConvergenceLimit) {
                    Parameters.ConvergenceLimit.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets the default convergence limit in latent class analysis
        /// </summary>
        public void GetConvergenceLimitDefault(ref double dDefault, ref double dMin, ref double dMax) {
            dDefault = Parameters.ConvergenceLimit.Default;
            dMin = Parameters.ConvergenceLimit.Min;
            dMax = Parameters.ConvergenceLimit.Max;
        }

        /// <summary>
        /// Gets or sets the task weight in latent class analysis
        /// </summary>
        public double TaskWeight {
            // The stored task weight is used in estimation only for Rating response data. Every
            // other response type sends 1.0 both to the build file writer and in the engine
            // settings.
            get { return Parameters.TaskWeight; }
            set {
                if (value != Parameters.TaskWeight) {
                    Parameters.TaskWeight.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets the default task weight in latent class analysis
        /// </summary>
        public void GetTaskWeightDefault(ref double dDefault, ref double dMin, ref double dMax) {
            dDefault = Parameters.TaskWeight.Default;
            dMin = Parameters.TaskWeight.Min;
            dMax = Parameters.TaskWeight.Max;
        }

        /// <summary>
        /// Gets or sets whether or not 'none' should be estimated (if present)
        /// </summary>
        public bool EstimateNone {
            // Maps to EstimateNoneIfPresent. It matters only when the data actually contain a none
            // option: during estimation it clears IgnoreNone and adds one to the printed parameter
            // count.
            get { return Parameters.EstimateNoneIfPresent; }
            set {
                if (value != Parameters.EstimateNoneIfPresent) {
                    Parameters.EstimateNoneIfPresent.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets if 'none' is estimated (if present) by default
        /// </summary>
        public bool GetEstimateNoneDefault() {
            return Parameters.EstimateNoneIfPresent.Default;
        }

        /// <summary>
        /// Gets or sets the type of best/worst tasks to analyze
        /// </summary>
        public BestWorstBuildOptions BestWorstTaskType {
            // Unlike the other settings, this is assigned directly rather than through a Value
            // member. It affects the build only when the data's response type is BestWorst.
            get { return Parameters.BestWorstTaskType; }
            set {
                if (value != Parameters.BestWorstTaskType) {
                    Parameters.BestWorstTaskType = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets better/worst tasks to analyze by default
        /// </summary>
        public BestWorstBuildOptions GetBestWorstTaskTypeDefault() {
            // The default is fixed here at Both instead of being read from Parameters, so both
            // best and worst responses are kept unless this is changed.
            return (BestWorstBuildOptions.Both);
        }

        /// <summary>
        /// Gets or sets whether or not the standard errors of the estimates are reported
        /// </summary>
        public bool ReportStandardErrors {
            get { return Parameters.ReportStandardErrors; }
            set {
                if (value != Parameters.ReportStandardErrors) {
                    Parameters.ReportStandardErrors.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not constraints are used in latent class analysis
        /// </summary>
        public bool UseConstraints {
            // The flag lives on the constraint list itself. Turning it off keeps every defined
            // constraint, but CompileEngineSettings then writes a constraint count of zero and the
            // build report leaves them out.
            get { return (Parameters.ConstraintList.Enabled); }
            set {
                if (value != Parameters.ConstraintList.Enabled) {
                    Parameters.ConstraintList.Enabled = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets if constraints are used in latent class analysis by default
        /// </summary>
        public bool GetUseConstraintsDefault() {
            // A fixed default. It is not read from Parameters.
            return (false);
        }

        /// <summary>
        /// Gets or sets whether or not scale constraints are used in latent class analysis
        /// </summary>
        public bool UseScaleConstraints {
            // Scale constraints are a single flag, written as its own entry in the engine settings
            // after the constraint records.
            get { return (Parameters.UseScaleConstraints); }
            set {
                if (value != Parameters.UseScaleConstraints) {
                    Parameters.UseScaleConstraints.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets if scale constraints are used in latent class analysis by default
        /// </summary>
        public bool GetUseScaleConstraintsDefault() {
            return (false);
        }

        /// <summary>
        /// Gets or sets whether or not respondent filters are used
        /// </summary>
        public bool UseRespondentFilter {
            // The flag lives on the respondent filter list. During the build it alone decides
            // whether respondents are tested. Printing the filters also requires demographic data
            // to be available.
            get { return (Parameters.RespondentFilterList.Enabled); }
            set {
                if (value != Parameters.RespondentFilterList.Enabled) {
                    Parameters.RespondentFilterList.Enabled = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets if respondent filters are used by default
        /// </summary>
        public bool GetUseRespondentFilterDefault() {
            return (false);
        }

        /// <summary>
        /// Gets if standard errors are reported by default
        /// </summary>
        public bool GetReportStandardErrorsDefault() {
            // Unlike the constraint and filter defaults, this one is read from the setting object.
            return Parameters.ReportStandardErrors.Default;
        }

        /// <summary>
        /// Gets or sets whether or not to tabulate the solutions in total
        /// </summary>
        public bool TabulateSolutions {
            get { return Parameters.TabulateSolutions; }
            set {
                if (value != Parameters.TabulateSolutions) {
                    Parameters.TabulateSolutions.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets if the solutions are tabulated by default
        /// </summary>
        public bool GetTabulateSolutionsDefault() {
            return Parameters.TabulateSolutions.Default;
        }

        /// <summary>
        /// Gets or sets whether or not to display the solutions using rescaled utilities
        /// </summary>
        public bool DisplayRescaledUtils {
            get { return Parameters.DisplayRescaledUtils; }
            set {
                if (value != Parameters.DisplayRescaledUtils) {
                    Parameters.DisplayRescaledUtils.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets if rescaled utilitys are used by default
        /// </summary>
        public bool GetDisplayRescaledUtilsDefault() {
            return Parameters.DisplayRescaledUtils.Default;
        }

        /// <summary>
        /// Gets or sets the random seed used during estimation
        /// </summary>
        public int RandomSeed {
            // The seed is written last in the engine settings buffer.
            get { return Parameters.RandomSeed; }
            set {
                if (value != Parameters.RandomSeed) {
                    Parameters.RandomSeed.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets the default random seed
        /// </summary>
        public void GetRandomSeedDefault(ref int iDefault, ref int iMin, ref int iMax) {
            iDefault = Parameters.RandomSeed.Default;
            iMin = Parameters.RandomSeed.Min;
            iMax = Parameters.RandomSeed.Max;
        }

        /// <summary>
        /// Exposes the constraint list, filter list and weight info through their interfaces.
        /// EstimateProject and CompileEngineSettings read constraints, filters and weights through
        /// these properties.
        /// </summary>
        public BRASATEC.Data.CBC.IConstraintInfo ConstraintInfo { get { return Parameters.ConstraintList; } }
        public BRASATEC.Data.IRespondentFilterInfo RespondentFilterInfo { get { return Parameters.RespondentFilterList; } }
        public BRASATEC.Data.IRespondentWeightInfo RespondentWeightInfo { get { return Parameters.RespondentWeightInfo; } }

        /// <summary>
        /// Creates a '.val' file compatible with CBC's like files.  It simply lists the first and
        /// last levels of each linear or user-specified attribute.  It may be used to recreate
        /// these attributes in '.cho' styled files -- but it's not normally needed.
        /// </summary>
        public void CreateVALFile(BRASATEC.Application.IStatus status, BRASATEC.Application.IInterfaceRequest request) {
            // Any exception from the checks or the export is caught below and turned into one
            // generic message. The status line is then restored after the try.
            try {
                // make sure we have some linear attributes
                bool bHasLinear = false;
                // Linear and Specified both count for the first test. bUserSpecified tracks
                // Specified alone because, as the prompt says, those attributes need a scan of the
                // data for their minimum and maximum values.
                bool bUserSpecified = false;
                foreach (BRASATEC.Data.Conjoint.Attribute att in Parameters.AttributeTable.Attributes) {
                    bHasLinear |= att.CodingMethod == BRASATEC.Data.Conjoint.AttributeCodingMethod.Linear ||
                        att.CodingMethod == BRASATEC.Data.Conjoint.AttributeCodingMethod.Specified;
                    bUserSpecified |= att.CodingMethod == BRASATEC.Data.Conjoint.AttributeCodingMethod.Specified;
                }

                // check for errors
                if (!bHasLinear && request != null) {
                    // Without a request both confirmations are skipped, so a call with no
                    // interface always goes on to write the file. Answering No returns at once,
                    // before the status message is changed or restored.
                    if (request.Request("There are no linear or user-specified attributes, so there is no need "
                        + "to create a VAL file.  Do you wish to continue?", "Create VAL File",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                        return;
                    }
                }

                // ask for user-specified warnings
                if (bUserSpecified && request != null) {
                    if (request.Request("One or more attributes have user-specified values.  In order to create the VAL file, the data file must scan " +
                        "the minimum and maximum values for those attributes.  These two values will then be used in the VAL output.  Do you wish " +
                        "to continue?", "Create VAL File", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                        return;
                    }
                }

                // status has to be non-null, because it is used here and after the try without a
                // check.
                status.SetMessage("Creating VAL file, please wait...");
                // The VAL file sits next to the project file with only the extension changed, so
                // study.lclass gives study.val. This project is passed to VALFileExport as its
                // source.
                VALFileExport.Create(System.IO.Path.ChangeExtension(strProjectFile, ".val"), this);

                // write success message
                if (request != null) {
                    // The success message rebuilds the same path with ChangeExtension, so it names
                    // exactly the file that was written.
                    request.Request(System.String.Format("The file '{0}' was written successfully.",
                        System.IO.Path.ChangeExtension(strProjectFile, ".val")), "Create VAL File",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            } catch {
                // Every failure, including one in VALFileExport, gets this one message. The
                // exception's own text is not shown.
                if (request != null) {
                    request.Request("There was an error creating the VAL file.  Please check the project or data file for errors.",
                        "Create VAL File", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }

            // don't forget to restore the status
            status.RestoreDefaultMessage();
        }

        #region IRequireApplicationSettings Members

        /// <summary>
        /// Gets or sets the application settings used by this project
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()] public BRASATEC.Application.IApplicationSettings ApplicationSettings {
            // appsettings is a cached reference. The data objects keep their own references, which
            // this setter and ConnectProjectHooks update.
            get { return appsettings; }
            set {
                // Setting this requires Parameters to be assigned, because the value is passed on
                // to the CBC and demographic data as well.
                appsettings = value;
                Parameters.CBCData.ApplicationSettings = value;
                Parameters.DemographicData.ApplicationSettings = value;
            }
        }

        #endregion

        #region ISupportDirtyEvents Members

        /// <summary>
        /// Raised when the dirty state of the model has changed
        /// </summary>
        public event BRASATEC.Application.DirtyEventHandler DirtyChanged;

        /// <summary>
        /// Returns the current dirty state of the model
        /// </summary>
        public bool IsDirty { get { return (bIsDirty); } }

        /// <summary>
        /// Sets the project to a dirty state
        /// </summary>
        public void SetDirty() {
            if (!bUIInitialize) {
                // The event fires on every call that passes the gate, even when the project was
                // already dirty, so listeners can receive repeated Dirty notifications.
                bIsDirty = true;
                if (DirtyChanged != null)
                    DirtyChanged(this, bIsDirty ? BRASATEC.Application.DirtyEventArgs.Dirty : BRASATEC.Application.DirtyEventArgs.NotDirty);
            }
        }

        /// <summary>
        /// Clears the dirty bit in the project
        /// </summary>
        public void ClearDirty() {
            // Unlike SetDirty, this ignores bUIInitialize. Because bIsDirty has just been set to
            // false, the event below always carries NotDirty.
            bIsDirty = false;
            if (DirtyChanged != null)
                DirtyChanged(this, bIsDirty ? BRASATEC.Application.DirtyEventArgs.Dirty : BRASATEC.Application.DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Processes the changed event from the model's parameters
        /// </summary>
        private void Parameter_DirtyChanged(object sender, BRASATEC.Application.DirtyEventArgs e) {
            // ConnectProjectHooks subscribes this handler to the data, demographics, attribute
            // table, constraint list, filter list and weight info. Only a change to dirty is
            // passed on, so a child becoming clean never clears the project.
            if (e.IsDirty)
                SetDirty();
        }

        #endregion

        #region ISupportErrorQueries Members

        /// <summary>
        /// Queries the current model for errors, warnings or messages.
        /// </summary>
        public IEnumerable<BRASATEC.Application.ErrorQueryInfo> QueryErrors(object obj = null) {
            // Messages from the child objects are collected first, then the project-level checks
            // are added. EstimateProject stops at the first entry of type Error and ignores
            // warnings and notes.
            BRASATEC.Application.ErrorQueryList strErrors = new BRASATEC.Application.ErrorQueryList();

            // ask the parameters to query their errors
            strErrors.AddRange(((BRASATEC.Application.ISupportErrorQueries)Parameters.CBCData).QueryErrors());
            strErrors.AddRange(((BRASATEC.Application.ISupportErrorQueries)Parameters.DemographicData).QueryErrors());
            strErrors.AddRange(((BRASATEC.Application.ISupportErrorQueries)Parameters.AttributeTable).QueryErrors());

            // check for all attributes excluded
            if (Parameters.AttributeTable.Attributes.Where(a => a.CodingMethod == LegacyData.AttributeCodingMethod.Exclude).Count() ==
                ((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).AttributeCount) {
                // An empty attribute table also triggers this message, because a count of zero
                // excluded attributes equals an attribute count of zero.
                strErrors.Add("All attributes are set to 'Excluded'.");
            }

            // verify all other parameters
            if (((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).AttributeCount > 1000) {
                // The limit is 1000 attributes. Per-attribute level checks run only when the count
                // is between 1 and 1000.
                strErrors.Add("Error: There are more attributes than your license allows.");
            } else if (((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).AttributeCount > 0) {
                // Levels are limited to 1000 for Linear and PartWorth attributes. Exclude and
                // Specified have no level limit, and any other coding method falls through the
                // switch without a message.
                foreach (LegacyData.Attribute att in Parameters.AttributeTable.Attributes) {
                    switch (att.CodingMethod) {
                    case LegacyData.AttributeCodingMethod.Exclude:
                    case LegacyData.AttributeCodingMethod.Linear:
                    case LegacyData.AttributeCodingMethod.Specified:
                        if (att.CodingMethod == LegacyData.AttributeCodingMethod.Linear && att.LevelCount > 1000) {
                            strErrors.Add(string.Format("Error: '{0}' [Linear] has more levels than your license allows.", att.Label));
                        }
                        break;
                    case LegacyData.AttributeCodingMethod.PartWorth:
                        if (att.LevelCount > 1000) {
                            strErrors.Add(string.Format("Error: '{0}' [Part Worth] has more levels than your license allows.", att.Label));
                        }
                        break;
                    }
                }
            }

            // Counts the dummy-coded parameters from the attribute table, plus one whenever the
            // data contain any kind of none option, whether or not EstimateNone is on. For
            // example, 10 coded parameters with a dual-response none give 11.
            int paramtotal = ((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).GetCodedParameterCount(BRASATEC.Data.VariableCodingMethod.Dummy, false);
            if (Parameters.CBCData.GetNoneOption() != BRASATEC.Data.CBC.ChoiceTaskNoneOption.NotPresent) {
                // increase parameter count due to none estimation
                ++paramtotal;
            }
            if (paramtotal > 1000) {
                strErrors.Add("Error: The number of parameters to estimate is more than your license allows.");
            }
            // The length of TaskInfoList is the task count, checked against the same limit of
            // 1000.
            if (Parameters.CBCData.TaskInfoList.Length > 1000) {
                strErrors.Add("Error: There are more tasks than your license allows.");
            }

            // Each range message shows the failing setting's Value, Min and Max.
            if (!Parameters.MinGroups.IsValid) {
                strErrors.Add(string.Format("Error: The 'Minimum number of groups' ({0}) must be between {1} and {2}.",
                    Parameters.MinGroups.Value, Parameters.MinGroups.Min, Parameters.MinGroups.Max));
            }

            if (!Parameters.MaxGroups.IsValid) {
                strErrors.Add(string.Format("Error: The 'Maximum number of groups' ({0}) must be between {1} and {2}.",
                    Parameters.MaxGroups.Value, Parameters.MaxGroups.Min, Parameters.MaxGroups.Max));
            }

            // This is checked separately from the range tests, so MinGroups 4 with MaxGroups 2
            // gives an error even when both lie inside their own bounds.
            if (Parameters.MaxGroups.Value < Parameters.MinGroups.Value) {
                strErrors.Add(string.Format("Error: The 'Maximum number of groups' ({0}) must be greater than or equal to the 'Minimum number of groups' ({1}).",
                    Parameters.MaxGroups.Value, Parameters.MinGroups.Value));
            }

            if (!Parameters.NumReplications.IsValid) {
                strErrors.Add(string.Format("Error: The 'Number of replications for each solution' ({0}) must be between {1} and {2}.",
                    Parameters.NumReplications.Value, Parameters.NumReplications.Min, Parameters.NumReplications.Max));
            }

            if (!Parameters.MaxIterations.IsValid) {
                strErrors.Add(string.Format("Error: The 'Maximum number of iterations' ({0}) must be between {1} and {2}.",
                    Parameters.MaxIterations.Value, Parameters.MaxIterations.Min, Parameters.MaxIterations.Max));
            }

            if (!Parameters.ConvergenceLimit.IsValid) {
                strErrors.Add(string.Format("Error: The 'Convergence limit for log likelihood' ({0}) must be between {1} and {2}.",
                    Parameters.ConvergenceLimit.Value, Parameters.ConvergenceLimit.Min, Parameters.ConvergenceLimit.Max));
            }

            if (!Parameters.TaskWeight.IsValid) {
                // This Add overload takes the format string and its arguments directly. When the
                // weight is in range, any value other than exactly 1.0 still gives a warning; 5.0,
                // for example, gives one.
                strErrors.Add("Error: The 'Total task weight' ({0}) must be between {1} and {2}.", Parameters.TaskWeight.Value,
                    Parameters.TaskWeight.Min, Parameters.TaskWeight.Max);
            } else if (Parameters.TaskWeight.Value != 1.0d) {
                strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: The 'Total task weight' ({0}) should be 1.0 if the data are " +
                    "discrete choice.", Parameters.TaskWeight.Value);
            }

            // Only a warning. It is raised when all four conditions hold: best/worst responses, a
            // dual-response none, only worst tasks kept, and none estimation turned on.
            if (DataInfo.GetResponseType() == BRASATEC.Data.CBC.ChoiceTaskResponseType.BestWorst &&
                DataInfo.GetNoneOption() == BRASATEC.Data.CBC.ChoiceTaskNoneOption.DualResponse &&
                Parameters.BestWorstTaskType == BestWorstBuildOptions.Worst && Parameters.EstimateNoneIfPresent) {
                // warn about dual response none worst estimation
                strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Estimating a dual response none with only worst " +
                    "tasks is not recommended.  Please consider turning off \"Include 'none' parameter if available\".");
            }

            // The constraint list checks itself against the attribute table even when constraints
            // are disabled. The per-constraint checks below run only while constraints are
            // enabled.
            strErrors.AddRange(((BRASATEC.Application.ISupportErrorQueries)Parameters.ConstraintList).QueryErrors(Parameters.AttributeTable));
            if (Parameters.ConstraintList.Enabled) {
                // Constraints that are enabled but empty give only a warning.
                // CompileEngineSettings then writes a constraint count of zero.
                if (((BRASATEC.Data.CBC.IConstraintInfo)Parameters.ConstraintList).ConstraintCount == 0) {
                    strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Constraints are enabled, but will be ignored because none are defined.");
                }

                // For each constraint the checks run in order, and only the first failure is
                // reported: the attribute index must exist, then any levels must exist, then the
                // attribute must not be excluded, then its coding must suit the constraint type.
                // Missing items and excluded attributes are warnings. A coding mismatch is an
                // error that stops estimation.
                for (int i = 0; i < ((BRASATEC.Data.CBC.IConstraintInfo)Parameters.ConstraintList).ConstraintCount; ++i) {
                    switch (((BRASATEC.Data.CBC.IConstraintInfo)Parameters.ConstraintList).GetConstraintType(i)) {
                    case BRASATEC.Data.CBC.ConstraintType.Level:
                        int attribute = 0, fromlevel = 0, tolevel = 0;
                        ((BRASATEC.Data.CBC.IConstraintInfo)Parameters.ConstraintList).GetLevelConstraint(i, ref attribute, ref fromlevel, ref tolevel);
                        // Level constraints use 0-based attribute and level indexes. With three
                        // levels, for example, tolevel 3 is out of range and the constraint is
                        // ignored with a warning.
                        if (attribute < 0 || attribute >= ((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).AttributeCount) {
                            strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because the attribute does not exist.", i + 1);
                        } else if (fromlevel < 0 || fromlevel >= Parameters.AttributeTable[attribute].LevelCount ||
                            tolevel < 0 || tolevel >= Parameters.AttributeTable[attribute].LevelCount) {
                                strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because one of the levels does not exist.", i + 1);
                        } else if (Parameters.AttributeTable[attribute].CodingMethod == LegacyData.AttributeCodingMethod.Exclude) {
                            strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because the attribute is excluded.", i + 1);
                        } else if (Parameters.AttributeTable[attribute].CodingMethod != LegacyData.AttributeCodingMethod.PartWorth) {
                            // Level constraints need part-worth coding, so Linear and Specified
                            // attributes give an error here.
                            strErrors.Add("Error: Constraint #{0} is not compatible with the attribute coding method (Linear/User-specified).", i + 1);
                        }
                        break;
                    case BRASATEC.Data.CBC.ConstraintType.OneLinearZero:
                        int attribute1 = 0;
                        BRASATEC.Data.CBC.ConstraintComparator comp1 = BRASATEC.Data.CBC.ConstraintComparator.GreaterEqual;
                        ((BRASATEC.Data.CBC.IConstraintInfo)Parameters.ConstraintList).GetLinearZeroConstraint(i, ref attribute1, ref comp1);
                        if (attribute1 < 0 || attribute1 >= ((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).AttributeCount) {
                            strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because the attribute does not exist.", i + 1);
                        } else if (Parameters.AttributeTable[attribute1].CodingMethod == LegacyData.AttributeCodingMethod.Exclude) {
                            strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because the attribute is excluded.", i + 1);
                        } else if (Parameters.AttributeTable[attribute1].CodingMethod == LegacyData.AttributeCodingMethod.PartWorth) {
                            // A linear-against-zero constraint needs an attribute that is not
                            // part-worth coded, the reverse of the level case.
                            strErrors.Add("Error: Constraint #{0} is not compatible with the attribute coding method (Part Worth).", i + 1);
                        }
                        break;
                    case BRASATEC.Data.CBC.ConstraintType.TwoLinears:
                        int attribute2 = 0, attribute3 = 0;
                        BRASATEC.Data.CBC.ConstraintComparator comp2 = BRASATEC.Data.CBC.ConstraintComparator.GreaterEqual;
                        ((BRASATEC.Data.CBC.IConstraintInfo)Parameters.ConstraintList).GetTwoLinearsConstraint(i, ref attribute2, ref comp2, ref attribute3);
                        // Both attributes of a two-linears constraint are range-checked together.
                        // Each is then checked in turn for exclusion, and after that for
                        // part-worth coding.
                        if (attribute2 < 0 || attribute2 >= ((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).AttributeCount ||
                            attribute3 < 0 || attribute3 >= ((BRASATEC.Data.Conjoint.IAttributeInfo)Parameters.AttributeTable).AttributeCount) {
                                strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because one of the attributes does not exist.", i + 1);
                        } else if (Parameters.AttributeTable[attribute2].CodingMethod == LegacyData.AttributeCodingMethod.Exclude) {
                            strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because one of the attributes is excluded.", i + 1);
                        } else if (Parameters.AttributeTable[attribute3].CodingMethod == LegacyData.AttributeCodingMethod.Exclude) {
                            strErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring constraint #{0} because one of the attributes is excluded.", i + 1);
                        } else if (Parameters.AttributeTable[attribute2].CodingMethod == LegacyData.AttributeCodingMethod.PartWorth) {
                            strErrors.Add("Error: Constraint #{0} is not compatible with the attribute coding method (Part Worth).", i + 1);
                        } else if (Parameters.AttributeTable[attribute3].CodingMethod == LegacyData.AttributeCodingMethod.PartWorth) {
                            strErrors.Add("Error: Constraint #{0} is not compatible with the attribute coding method (Part Worth).", i + 1);
                        }
                        break;
                    }
                }
            }

            // The respondent filters report their own problems whether or not filtering is
            // enabled.
            strErrors.AddRange(((BRASATEC.Application.ISupportErrorQueries)Parameters.RespondentFilterList).QueryErrors());

            // The seed is range-checked like the other bounded settings, with Add taking its
            // format arguments directly.
            if (!Parameters.RandomSeed.IsValid) {
                strErrors.Add("Error: The 'Random seed' ({0}) must be between {1} and {2}.", Parameters.RandomSeed.Value,
                    Parameters.RandomSeed.Min, Parameters.RandomSeed.Max);
            }

            // warn user about dirty project
            if (IsDirty)
                strErrors.Add(BRASATEC.Application.ErrorQueryType.Note, "The project has not been saved.");

            // The unsaved-project note, when present, is the last entry in the list.
            return (strErrors);
        }

        #endregion

        /// <summary>
        /// Takes a string of a data file and returns the associated .LClass project filename
        /// </summary>
        public static string CreateProjectFileName(string strDataFile) {
            // For example, survey.csv becomes survey.lclass in the same folder, and a path with no
            // extension simply gains .lclass.
            return (System.IO.Path.ChangeExtension(strDataFile, ProjectExtension));
        }

        /// <summary>
        /// Creates a new project by converting the old project files to a new project
        /// </summary>
        public static ILClassProject CreateFromLegacyCho(string strDataFile, string[] astrImportFiles, bool bAddBakExtensions,
                                                         BRASATEC.Application.IStatus status, BRASATEC.Application.IInterfaceRequest request,
                                                         BRASATEC.Application.IApplicationSettings appsettings) {
            // The new project keeps its initial dirty state, so it stays unsaved until Save. The
            // project file is named after the data file but is not written here.
            LClassProject project = new LClassProject();
            project.strProjectFile = CreateProjectFileName(strDataFile);
            // The legacy importer builds a complete Parameters from the data file and the import
            // file list. Hooks are connected only after this assignment, because
            // ConnectProjectHooks subscribes to objects inside Parameters.
            project.Parameters = LClassv2Import.Import(strDataFile, astrImportFiles, bAddBakExtensions, status, request);
            ConnectProjectHooks(ref project, appsettings);
            return (project);
        }

        /// <summary>
        /// Creates a new project from a single CSV data file
        /// </summary>
        public static ILClassProject CreateFromSingleCSV(string strDataFile, BRASATEC.Application.IStatus status,
                                                         BRASATEC.Application.IInterfaceRequest request,
                                                         BRASATEC.Application.IApplicationSettings appsettings) {
            LClassProject project = new LClassProject();
            project.strProjectFile = CreateProjectFileName(strDataFile);
            // Same sequence for a single CSV file. This importer also receives the application
            // settings.
            project.Parameters = SingleCSVImport.Import(strDataFile, status, request, appsettings);
            ConnectProjectHooks(ref project, appsettings);
            return (project);
        }

        /// <summary>
        /// Creates a new project from two input CSV files: desgin and response
        /// </summary>
        public static ILClassProject CreateFromDualCSV(string strDesignFile, string strResponseFile, BRASATEC.Data.CBC.ChoiceTaskNoneOption enumNone,
                                                       BRASATEC.Data.CBC.ChoiceTaskResponseType enumResponse, BRASATEC.Application.IStatus status,
                                                       BRASATEC.Application.IInterfaceRequest request, BRASATEC.Application.IApplicationSettings appsettings) {
            LClassProject project = new LClassProject();
            // With two CSV files, the project is named after the design file. The none option and
            // the response type given by the caller are passed on to the importer.
            project.strProjectFile = CreateProjectFileName(strDesignFile);
            project.Parameters = DualCSVImport.Import(strDesignFile, strResponseFile, enumNone, enumResponse, status, request, appsettings);
            ConnectProjectHooks(ref project, appsettings);
            return (project);
        }

        /// <summary>
        /// Opens a normal Latent Class project
        /// </summary>
        public static ILClassProject OpenProject(string strProjectFile, BRASATEC.Application.IInterfaceRequest request, BRASATEC.Application.IApplicationSettings appsettings) {
            // Load throws on unreadable XML or a failed deserialization. The exception reaches the
            // caller, and the path-based EstimateProject catches and reports it.
            LClassProject project = new LClassProject();
            // Load always returns true, so the null return is never reached.
            if (!project.Load(strProjectFile, request))
                return (null);
            // Hooks are connected after Load because Parameters exists only once Load has created
            // it.
            ConnectProjectHooks(ref project, appsettings);
            return (project);
        }

        /// Holds the available coding methods for this project
        [System.Xml.Serialization.XmlIgnore()]
        public static readonly LegacyData.AttributeCodingMethod[] AvailableAttributeCodings = new LegacyData.AttributeCodingMethod[4] {
            LegacyData.AttributeCodingMethod.PartWorth, LegacyData.AttributeCodingMethod.Linear,
            LegacyData.AttributeCodingMethod.Specified, LegacyData.AttributeCodingMethod.Exclude
        };

        /// <summary>
        /// Connects the appropriate project hooks to a project
        /// </summary>
        private static void ConnectProjectHooks(ref LClassProject project, BRASATEC.Application.IApplicationSettings appsettings) {
            // The null test covers the project argument only. Every child of Parameters used below
            // has to be non-null for the subscriptions and casts to work.
            if (project != null) {
                // Every project gets the same shared four-entry array of coding methods: part
                // worth, linear, user-specified and excluded.
                project.AttributeInfo.AvailableCodingMethods = AvailableAttributeCodings;
                ((BRASATEC.Application.ISupportDirtyEvents)project.Parameters.CBCData).DirtyChanged += project.Parameter_DirtyChanged;
                ((BRASATEC.Application.ISupportDirtyEvents)project.Parameters.DemographicData).DirtyChanged += project.Parameter_DirtyChanged;
                ((BRASATEC.Application.ISupportDirtyEvents)project.Parameters.AttributeTable).DirtyChanged += project.Parameter_DirtyChanged;
                ((BRASATEC.Application.ISupportDirtyEvents)project.Parameters.ConstraintList).DirtyChanged += project.Parameter_DirtyChanged;
                ((BRASATEC.Application.ISupportDirtyEvents)project.Parameters.RespondentFilterList).DirtyChanged += project.Parameter_DirtyChanged;
                ((BRASATEC.Application.ISupportDirtyEvents)project.Parameters.RespondentWeightInfo).DirtyChanged += project.Parameter_DirtyChanged;
                // Settings go to both data objects before DemographicData.Initialize runs, so the
                // demographic side is set up against CBCData with its settings already in place.
                project.Parameters.CBCData.ApplicationSettings = appsettings;
                project.Parameters.DemographicData.ApplicationSettings = appsettings;
                project.Parameters.DemographicData.Initialize(project.Parameters.CBCData);
            }
        }

        #region Estimation

        /// <summary>
        /// Estimates the model in the specified file using csv output
        /// </summary>
        public static bool EstimateProject(string strProject, BRASATEC.Application.Licensing.IRequireUnlock unlock,
                                           BRASATEC.Application.Licensing.ILicense license, BRASATEC.Application.IStatus status,
                                           BRASATEC.Application.IApplicationSettings appsettings) {
            // Short form: results go to a grid that discards everything, and with no request there
            // are no prompts, so a failed build ends the run instead of asking the user.
            return EstimateProject(strProject, unlock, license, new DummyReportGrid(), status, null, appsettings);
        }

        /// <summary>
        /// Estimates the model in the specified file using the specified output method.
        /// Note: this function does not handle module unlocking, dependent modules may need to be unlocked.
        /// </summary>
        public static bool EstimateProject(string strProject, BRASATEC.Application.Licensing.IRequireUnlock unlock,
                                           BRASATEC.Application.Licensing.ILicense license, BRASATEC.Analysis.IReportGrid reportgrid,
                                           BRASATEC.Application.IStatus status, BRASATEC.Application.IInterfaceRequest request,
                                           BRASATEC.Application.IApplicationSettings appsettings) {
            try {
                // Checked first so that a missing file produces a plain message. Exceptions from
                // OpenProject, and any the inner overload lets through, are caught below.
                if (!System.IO.File.Exists(strProject))
                    throw new System.Exception("The project file '" + strProject + "' does not exist.");

                ILClassProject project = OpenProject(strProject, request, appsettings);
                return EstimateProject(project, unlock, license, reportgrid, status, request, appsettings);
            } catch (Exception e) {
                if (request != null) {
                    request.Request(e.Message, "Build error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // This outer handler also ends the status, which the inner build handler does not
                // do.
                if (status != null) {
                    status.RestoreDefaultMessage();
                    status.End();
                }

                return false;
            }
        }

        /// <summary>
        /// Estimates the model in the specified model using the specified output method.
        /// </summary>
        public static bool EstimateProject(ILClassProject project, BRASATEC.Application.Licensing.IRequireUnlock unlock,
                                           BRASATEC.Application.Licensing.ILicense license, BRASATEC.Analysis.IReportGrid reportgrid,
                                           BRASATEC.Application.IStatus status, BRASATEC.Application.IInterfaceRequest request,
                                           BRASATEC.Application.IApplicationSettings appsettings) {
            // The unlock handshake runs before any file is created. A refusal returns false after
            // VerifyUnlock has shown its own message.
            if (!VerifyUnlock(unlock, request))
                return false;

            ////// estimate the project ///////
            System.Text.StringBuilder logfile = new System.Text.StringBuilder();
            BRASATEC.Analysis.ReportGridData errorfile = new BRASATEC.Analysis.ReportGridData();
            // GetTempFileName creates an empty temporary file and returns its path. The build
            // writer fills it, and the exit paths below delete it.
            string strBuildFile = System.IO.Path.GetTempFileName();
            try {
                // copy over application settings directive
                ((BRASATEC.Application.IRequireApplicationSettings)project).ApplicationSettings = appsettings;

                // verify parameters
                foreach (BRASATEC.Application.ErrorQueryInfo error in ((BRASATEC.Application.ISupportErrorQueries)project).QueryErrors()) {
                    // The first Error entry ends the build through the catch below, which shows
                    // its text. Warnings and notes do not stop the build.
                    if (error.Type == BRASATEC.Application.ErrorQueryType.Error)
                        throw new System.Exception(error.Text);
                }

                // create build file //
                if (status != null)
                    status.SetMessage("Preparing project data...");

                // Build flags limit what reaches the build file. IgnoreNone is set when the none
                // option is not estimated. For best/worst data, keeping Best filters out the worst
                // responses and keeping Worst filters out the best ones, while Both adds nothing.
                BuildRespondentOptions builder = BuildRespondentOptions.None;
                if (!project.EstimateNone)
                    builder |= BuildRespondentOptions.IgnoreNone;
                if (project.DataInfo.GetResponseType() == BRASATEC.Data.CBC.ChoiceTaskResponseType.BestWorst) {
                    switch (project.BestWorstTaskType) {
                    case BestWorstBuildOptions.Best:
                        builder |= BuildRespondentOptions.FilterOutWorsts;
                        break;
                    case BestWorstBuildOptions.Worst:
                        builder |= BuildRespondentOptions.FilterOutBests;
                        break;
                    }
                }

                // compile project settings into a byte array
                byte[] abEngineSettings = CompileEngineSettings(project, license, appsettings);

                // create a temporary project file
                CBCBuildFileWriter writer = CBCBuildFileWriter.Create(strBuildFile, project.AttributeInfo,
                    project.TaskListInfo, project.DataInfo.GetNoneOption(), builder, BRASATEC.Data.VariableCodingMethod.Dummy,
                    project.DataInfo.GetResponseType(), false, project.DataInfo.GetResponseType() == BRASATEC.Data.CBC.ChoiceTaskResponseType.Rating ?
                    project.TaskWeight : 1.0d, abEngineSettings, null);
                // The using block disposes the writer when it ends. The cancel path inside also
                // calls Dispose itself before returning.
                using (writer) {
                    // print project file information
                    errorfile.BeginWriting(true);
                    // Two reports are built side by side from here: logfile is plain text for the
                    // .log file, and errorfile is the grid handed to request once the build is
                    // done.
                    logfile.AppendFormat("\n\nLatent Class Build Process ({0})\n=====================================================\n{1}\n\n",
                        System.DateTime.Now, project.DataInfo.GetDataFileString());
                    errorfile.Write(String.Format("Latent Class Build Process ({0})", System.DateTime.Now), StringAlignment.Near,
                        FontStyle.Regular, ReportGridCellStyles.Tab | ReportGridCellStyles.Bold);
                    errorfile.LineFeed();
                    if (project.DataInfo.GetFileType() == NewData.DataFileTypes.DualCSV) {
                        // Splitting on CR and LF with empty entries removed turns "a\r\nb" into
                        // two entries, and the first two go on separate grid rows. At least two
                        // lines are needed here.
                        string[] astr = project.DataInfo.GetDataFileString().Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        errorfile.Write(astr[0]); errorfile.LineFeed(); errorfile.Write(astr[1]);
                    } else {
                        errorfile.Write(project.DataInfo.GetDataFileString());
                    }
                    errorfile.LineFeed(2);

                    // print attribute information
                    BRASATEC.Data.Conjoint.IAttributeInfo att = project.AttributeInfo;
                    logfile.Append("Attribute              Coding           Levels\n-----------------------------------------------------\n");
                    errorfile.Write("Attribute", StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Bold);
                    errorfile.Write("Coding", StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Bold);
                    errorfile.Write("Levels", StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Bold);
                    errorfile.LineFeed();

                    for (int i = 0; i < att.AttributeCount; ++i) {
                        // Labels are padded and then cut to a 20-character column, so "Price"
                        // gains 15 spaces and a 25-character label loses its last 5.
                        logfile.Append(att.GetAttributeLabel(i).PadRight(20).Substring(0, 20));
                        errorfile.Write(att.GetAttributeLabel(i), StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.RightBorder);
                        errorfile.Write(att.GetAttributeCodingMethod(i).ToDescription(), StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Normal);
                        // The log line lays out the coding and level columns by hand, while the
                        // grid uses ToDescription for the coding column. Linear attributes show
                        // centered values instead of a level count.
                        switch (att.GetAttributeCodingMethod(i)) {
                        case LegacyData.AttributeCodingMethod.PartWorth:
                            logfile.AppendFormat("   Part Worth       {0}\n", att.GetAttributeLevelCount(i));
                            errorfile.Write(att.GetAttributeLevelCount(i), StringAlignment.Far, FontStyle.Regular, ReportGridCellStyles.Normal);
                            break;
                        case LegacyData.AttributeCodingMethod.Linear:
                            logfile.Append("   Linear           N/A (Values centered)\n");
                            errorfile.Write("N/A (Values centered)", StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Normal);
                            break;
                        case LegacyData.AttributeCodingMethod.Specified:
                            logfile.Append("   User-specified   N/A\n");
                            errorfile.Write("N/A", StringAlignment.Far, FontStyle.Regular, ReportGridCellStyles.Normal);
                            break;
                        case LegacyData.AttributeCodingMethod.Exclude:
                            logfile.Append("   Excluded         N/A\n");
                            errorfile.Write("N/A", StringAlignment.Far, FontStyle.Regular, ReportGridCellStyles.Normal);
                            break;
                        }
                        errorfile.LineFeed();
                    }

                    // print attribute interactions
                    for (int i = 0; i < att.InteractionCount; ++i) {
                        int attribute1 = 0, attribute2 = 0;
                        // Interaction endpoints are attribute indexes, turned back into labels for
                        // both reports.
                        att.GetInteraction(i, out attribute1, out attribute2);
                        logfile.AppendFormat("'{0}' interacts with '{1}'\n", att.GetAttributeLabel(attribute1), att.GetAttributeLabel(attribute2));
                        errorfile.Write(String.Format("'{0}' interacts with '{1}'", att.GetAttributeLabel(attribute1),
                            att.GetAttributeLabel(attribute2)));
                        errorfile.LineFeed();
                    }
                    errorfile.LineFeed();

                    // print parameter count
                    int iParameterCount = att.GetCodedParameterCount(BRASATEC.Data.VariableCodingMethod.Dummy, false);
                    // Here the none parameter is counted only when it is both estimated and
                    // present. For example, 12 coded parameters with EstimateNone on and a none
                    // option in the data print 13.
                    if (project.EstimateNone && project.DataInfo.GetNoneOption() != BRASATEC.Data.CBC.ChoiceTaskNoneOption.NotPresent) {
                        ++iParameterCount;

                        logfile.AppendFormat("\nThe number of parameters to be estimated (including 'None') is {0}.\n", iParameterCount);
                        errorfile.Write(String.Format("The number of parameters to be estimated (including 'None') is {0}.", iParameterCount));
                        errorfile.LineFeed(2);
                    } else {
                        logfile.AppendFormat("\nThe number of parameters to be estimated is {0}.\n", iParameterCount);
                        errorfile.Write(String.Format("The number of parameters to be estimated is {0}.", iParameterCount));
                        errorfile.LineFeed(2);
                    }

                    // print constraint information
                    if (project.UseConstraints && project.ConstraintInfo.ConstraintCount > 0) {
                        logfile.AppendFormat("\nThe number of constraints to be used is {0}.\n", project.ConstraintInfo.ConstraintCount);
                        errorfile.Write(String.Format("The number of constraints to be used is {0}.", project.ConstraintInfo.ConstraintCount));
                        errorfile.LineFeed();
                    }

                    // print scale constraint information
                    if (project.UseScaleConstraints) {
                        logfile.AppendFormat("\nGroups will be constrained to a common scale.\n");
                        errorfile.Write("Groups will be constrained to a common scale.");
                        errorfile.LineFeed();
                    }

                    // add a linefeed
                    if ((project.UseConstraints && project.ConstraintInfo.ConstraintCount > 0) || project.UseScaleConstraints)
                        errorfile.LineFeed();

                    // add in respondent filters
                    if (project.DemographicData.IsDemographicDataAvailable && project.RespondentFilterInfo.Enabled) {
                        // print respondent filters
                        if (status != null)
                            status.SetMessage("Building respondent filters...");

                        logfile.Append("\nRespondent Filters\n-----------------------------------------------------\n");
                        errorfile.Write("Respondent Filters", StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Tab | ReportGridCellStyles.Bold);
                        errorfile.LineFeed();

                        // Filter demographic indexes are 1-based, so iDemographic - 1 picks the
                        // label. An index of 1 names the first demographic.
                        string[] astrFilters = project.DemographicData.DemographicLabels.ToArray();
                        for (int i = 0; i < project.RespondentFilterInfo.FilterCount; ++i) {
                            // Only filters that report themselves valid are printed. Invalid ones
                            // are left out of both reports without a message.
                            if (project.RespondentFilterInfo.IsFilterValid(i)) {
                                int iDemographic = 0;
                                BRASATEC.Data.RespondentFilterComparator comparator = 0;
                                double dValue = 0;
                                project.RespondentFilterInfo.GetRespondentFilter(i, ref iDemographic, ref comparator, ref dValue);
                                // Each comparator writes the same line to both reports with its
                                // own symbol, for example "Age >= 30".
                                switch (comparator) {
                                case BRASATEC.Data.RespondentFilterComparator.EqualTo:
                                    logfile.AppendFormat("{0} = {1}\n", astrFilters[iDemographic - 1], dValue);
                                    errorfile.Write(String.Format("{0} = {1}", astrFilters[iDemographic - 1], dValue));
                                    break;
                                case BRASATEC.Data.RespondentFilterComparator.NotEqualTo:
                                    logfile.AppendFormat("{0} != {1}\n", astrFilters[iDemographic - 1], dValue);
                                    errorfile.Write(String.Format("{0} != {1}", astrFilters[iDemographic - 1], dValue));
                                    break;
                                case BRASATEC.Data.RespondentFilterComparator.GreaterThan:
                                    logfile.AppendFormat("{0} > {1}\n", astrFilters[iDemographic - 1], dValue);
                                    errorfile.Write(String.Format("{0} > {1}", astrFilters[iDemographic - 1], dValue));
                                    break;
                                case BRASATEC.Data.RespondentFilterComparator.GreaterThanOrEqualTo:
                                    logfile.AppendFormat("{0} >= {1}\n", astrFilters[iDemographic - 1], dValue);
                                    errorfile.Write(String.Format("{0} >= {1}", astrFilters[iDemographic - 1], dValue));
                                    break;
                                case BRASATEC.Data.RespondentFilterComparator.LessThan:
                                    logfile.AppendFormat("{0} < {1}\n", astrFilters[iDemographic - 1], dValue);
                                    errorfile.Write(String.Format("{0} < {1}", astrFilters[iDemographic - 1], dValue));
                                    break;
                                case BRASATEC.Data.RespondentFilterComparator.LessThanOrEqualTo:
                                    logfile.AppendFormat("{0} <= {1}\n", astrFilters[iDemographic - 1], dValue);
                                    errorfile.Write(String.Format("{0} <= {1}", astrFilters[iDemographic - 1], dValue));
                                    break;
                                }
                                errorfile.LineFeed();
                            }
                        }
                        errorfile.LineFeed();
                    }

                    // add in weighting variables
                    if (project.RespondentWeightInfo.GetRespondentWeightingVariable() != 0) {
                        string[] astrWeights = project.DemographicData.DemographicLabels.ToArray();
                        // A weighting variable of 0 means respondents are unweighted. Any other
                        // value is a 1-based demographic index, as with the filters.
                        logfile.AppendFormat("\nRespondents weighted by {0}\n", astrWeights[project.RespondentWeightInfo.GetRespondentWeightingVariable() - 1]);
                        errorfile.Write(String.Format("Respondents weighted by {0}", astrWeights[project.RespondentWeightInfo.GetRespondentWeightingVariable() - 1]));
                        errorfile.LineFeed();
                    }

                    // check for best/worst limitation
                    if (project.DataInfo.GetResponseType() == BRASATEC.Data.CBC.ChoiceTaskResponseType.BestWorst) {
                        switch (project.BestWorstTaskType) {
                        case BestWorstBuildOptions.Both:
                            logfile.AppendLine("Best and worst responses for each task are included.");
                            errorfile.Write("Best and worst responses for each task are included.");
                            break;
                        case BestWorstBuildOptions.Best:
                            logfile.AppendLine("Only the best responses for each task are included.");
                            errorfile.Write("Only the best responses for each task are included.");
                            break;
                        case BestWorstBuildOptions.Worst:
                            logfile.AppendLine("Only the worst responses for each task are included.");
                            errorfile.Write("Only the worst responses for each task are included.");
                            break;
                        }
                        errorfile.LineFeed();
                    }

                    // add in task filters
                    if (project.TaskListInfo.TaskCount != project.TaskListInfo.IncludedTaskCount) {
                        // build task list
                        if (status != null)
                            status.SetMessage("Building task list...");

                        logfile.Append("\nIncluded Tasks\n-----------------------------------------------------\n");
                        errorfile.Write("Included Tasks", StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Tab | ReportGridCellStyles.Bold);
                        errorfile.LineFeed();

                        // The task list is printed only when some tasks are excluded. Otherwise a
                        // single line says that all tasks are included.
                        string[] astrFilters = project.TaskListInfo.IncludedTaskLabels.ToArray();
                        foreach (string strFilter in astrFilters) {
                            logfile.AppendFormat("{0}\n", strFilter);
                            errorfile.Write(strFilter, StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Normal);
                            errorfile.LineFeed();
                        }
                    } else {
                        logfile.Append("\nAll tasks are included in estimation.\n");
                        errorfile.Write("All tasks are included in estimation.");
                        errorfile.LineFeed();
                    }

                    // build respondents
                    if (status != null)
                        status.SetMessage("Preparing respondent data...");
                    // The respondent cap has no practical limit by default, is 250 for academic
                    // licenses and 50 in demo mode. Math.Min keeps the smaller cap. The cap counts
                    // every respondent read, including those the filters exclude.
                    int iMaxRespondents = Int32.MaxValue;
                    if (license.LicenseType == BRASATEC.Application.Licensing.LicenseTypes.Academic) {
                        iMaxRespondents = Math.Min(iMaxRespondents, 250);
                        logfile.AppendFormat("\nAcademic licenses are limited to {0} respondents.\n", 250);
                        errorfile.Write(String.Format("Academic licenses are limited to {0} respondents.", 250));
                        errorfile.LineFeed();
                    }
                    if (license.LicenseType == BRASATEC.Application.Licensing.LicenseTypes.Demo) {
                        iMaxRespondents = Math.Min(iMaxRespondents, 50);
                        logfile.AppendFormat("\nDemonstration mode is limited to {0} respondents.\n", 50);
                        errorfile.Write(String.Format("Demonstration mode is limited to {0} respondents.", 50));
                        errorfile.LineFeed();
                    }

                    // import respondents
                    NewData.ICBCData data = project.DataInfo;
                    // The data file is opened here. The cancel path, the normal end of the loop
                    // and the catch below each call CloseDataFile.
                    data.OpenDataFile();

                    BRASATEC.Data.IDemographicData demo = project.DemographicData;
                    // When a separate demographics file exists, it is read once here and then
                    // takes precedence over the demographics stored in each respondent record.
                    bool bHasDemoFile = System.IO.File.Exists(demo.GetDemographicFile());
                    if (bHasDemoFile)
                        demo.ReadDemographicFile(status);

                    if (status != null) {
                        // Cancel is enabled only around the respondent loop, which polls
                        // CheckForCancel after each respondent.
                        status.EnableCancel(true);
                        status.EnableVisualProgress(true);
                        status.SetParameters(0, iMaxRespondents, 1);
                        status.SetPosition(0, "");
                        status.Begin();
                    }

                    // Reads respondents until the data file runs out or the cap is reached. i
                    // counts every respondent read, so the progress text shows the read position.
                    for (int i = 0; i < iMaxRespondents; ++i) {
                        NewData.CBCRespondent respondent;
                        if (!data.ReadNextRespondent(out respondent))
                            break;

                        // make sure filter isn't too big
                        if (respondent.TaskCount > project.TaskListInfo.TaskCount)
                            throw new System.Exception("A respondent has more tasks than are found in the task filter.  Please rebuild the task filter before continuing.");

                        // locate the demographics
                        double[] demoResponses = respondent.Demographics;
                        // A respondent missing from the demographics file stops the whole build.
                        // Without that file, the record's own demographics are used.
                        if (bHasDemoFile && !demo.GetRespondent(respondent.ID, out demoResponses))
                            throw new System.Exception(string.Format("Respondent {0} could not be located in the demographics file.  Please check the file before continuing.", respondent.ID));

                        // check the respondent filters
                        bool bQualified = true;
                        if (project.RespondentFilterInfo.Enabled) {
                            // When filtering is off, every respondent qualifies.
                            bQualified = project.RespondentFilterInfo.IsQualified(demoResponses);
                        }

                        // write out the respondent
                        if (bQualified) {
                            if (status != null)
                                status.IncrementPosition(string.Format("Building respondent {0} ({1})...", respondent.ID, i + 1));

                            // find the respondent weight
                            double dWeight = 1.0d;
                            if (project.RespondentWeightInfo.GetRespondentWeightingVariable() != 0) {
                                // The weight comes from the same demographic vector the filter
                                // used. It stays 1.0 when no weighting variable is set.
                                dWeight = project.RespondentWeightInfo.GetRespondentWeight(demoResponses);
                            }

                            // write the respondent
                            string strReason = String.Empty;
                            // A rejected respondent does not stop the build. The writer's reason
                            // goes into both reports and the loop continues.
                            if (!writer.AddRespondent(respondent, dWeight, ref strReason)) {
                                logfile.AppendLine(strReason);
                                errorfile.Write(strReason);
                                errorfile.LineFeed();
                            }
                        } else {
                            logfile.AppendLine(String.Format("**Respondent '{0}' was excluded by the respondent filters.", respondent.ID));
                            errorfile.Write(String.Format("**Respondent '{0}' was excluded by the respondent filters.", respondent.ID));
                            errorfile.LineFeed();
                        }

                        // check for cancel
                        if (status != null && status.CheckForCancel()) {
                            // On cancel, the status is closed, the data file closed, the writer
                            // disposed and the temporary file deleted before returning false. A
                            // failed delete is ignored.
                            status.End();
                            status.RestoreDefaultMessage();
                            data.CloseDataFile();
                            writer.Dispose();
                            try { System.IO.File.Delete(strBuildFile); } catch {}
                            return (false);
                        }
                    }

                    if (status != null) {
                        status.End();
                        status.RestoreDefaultMessage();
                    }
                    data.CloseDataFile();

                    int iTotalRespondents = 0, iDroppedRespondents = 0;
                    string strDroppedReasons = string.Empty;
                    // EndBuild returns the totals, the dropped count and the drop reasons through
                    // ref. Its result (Failed, Warnings or another value) decides the log handling
                    // and the prompt icon below.
                    CBCBuildFileWriter.BuildResult result = writer.EndBuild(true, ref iTotalRespondents, ref iDroppedRespondents, ref strDroppedReasons);
                    // The writer's report is added to both the text log and the grid.
                    logfile.Append(writer.GetReport());
                    errorfile.LineFeed();
                    writer.GetReport(errorfile);

                    // check use prefers to write the log file or not
                    if (result != CBCBuildFileWriter.BuildResult.Failed) {
                        // The log file is appended to, not replaced, and only after a build that
                        // did not fail. Newlines become CRLF when it is written.
                        if (((BRASATEC.Application.IOptionalFiles)appsettings).GetFileOption("log")) {
                            System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(
                                project.GetProjectFileName(), ".log"), true, System.Text.Encoding.UTF8);
                            try {
                                sw.Write(logfile.ToString().Replace("\n", "\r\n"));
                            } finally {
                                sw.Close();
                            }
                        } else {
                            errorfile.Write("*Warning: Writing to log file has been turned off.");
                            errorfile.LineFeed();
                        }
                    } else {
                        // On failure, the drop reasons go into the in-memory log, which is not
                        // written to disk on this path.
                        logfile.Append(strDroppedReasons);
                    }
                    errorfile.FinishedWriting();

                    // ask the user if we should continue estimating
                    if (request != null) {
                        if (status != null)
                            status.SetMessage("Waiting...");

                        // The icon follows the build result: asterisk by default, exclamation for
                        // warnings, hand for a failure.
                        MessageBoxIcon icon = MessageBoxIcon.Asterisk;
                        if (result == CBCBuildFileWriter.BuildResult.Warnings)
                            icon = MessageBoxIcon.Exclamation;
                        else if (result == CBCBuildFileWriter.BuildResult.Failed)
                            icon = MessageBoxIcon.Hand;

                        // The grid is passed to the request under the "build" key. A Cancel result
                        // stops estimation and deletes the build file.
                        if (request.Request("build", errorfile, MessageBoxButtons.YesNo, icon) == DialogResult.Cancel) {
                            if (status != null) {
                                status.RestoreDefaultMessage();
                            }

                            try { System.IO.File.Delete(strBuildFile); } catch {}
                            return (false);
                        }
                    } else if (result == CBCBuildFileWriter.BuildResult.Failed) {
                        // no interface to continue, so just abort
                        if (status != null) {
                            status.RestoreDefaultMessage();
                        }

                        // With no interface, a failed build ends the run here. A build with
                        // warnings goes on to estimation.
                        try { System.IO.File.Delete(strBuildFile); } catch {}
                        return (false);
                    }
                }
            } catch (Exception e) {
                // If the exception came from the respondent loop, the data file may still be open,
                // so it is closed before the error is reported.
                project.DataInfo.CloseDataFile();
                if (request != null) {
                    request.Request(e.Message, "Build error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                if (status != null) {
                    status.RestoreDefaultMessage();
                }

                // The delete runs only if the file exists, and any failure during it is ignored.
                if (System.IO.File.Exists(strBuildFile)) {
                    try {
                        System.IO.File.Delete(strBuildFile);
                    } catch { }
                }

                return false;
            }


            // estimate the build file //
            try {
                // A new engine is created and unlocked for each estimation. An unlock failure
                // throws and is reported by the catch below.
                CoLClassEngineLib.ILClassEngine engine = GetEstimationEngine();
                if (status != null)
                            status.SetMessage("Estimating...");

                // convert progress and grid classes to unmanaged C++
                ProgressAdapter progress = new ProgressAdapter(status);
                // The adapters wrap the managed status and report grid so the engine can use them.
                // The progress adapter also keeps a log, which is saved below.
                ReportGridAdapter grid = new ReportGridAdapter(reportgrid);

                // Result files are written only when Estimate returns true. Each one is controlled
                // by its own option name in the application settings.
                if (engine.Estimate(strBuildFile, progress, grid)) {
                    // write out any relevant files (exceptions are ignored)
                    BRASATEC.Application.IOptionalFiles optionalfiles = (BRASATEC.Application.IOptionalFiles)appsettings;
                    // ChangeExtension with null removes the extension, so study.lclass gives study
                    // and the CSV becomes study_solutions.csv. The PXX export is given that same
                    // bare base path.
                    if (optionalfiles.GetFileOption("csv"))
                        CSVFileExport.Write(System.IO.Path.ChangeExtension(project.GetProjectFileName(), null) + "_solutions.csv", project,
                            project.DataInfo.GetNoneOption(), (CoLClassEngineLib.ILClassResults)engine, request, appsettings.CurrentCulture);
                    if (optionalfiles.GetFileOption("prob"))
                        PROBFileExport.Write(System.IO.Path.ChangeExtension(project.GetProjectFileName(), ".prob"), (CoLClassEngineLib.ILClassResults)engine, request, appsettings.CurrentCulture);
                    if (optionalfiles.GetFileOption("indv"))
                        INDVFileExport.Write(System.IO.Path.ChangeExtension(project.GetProjectFileName(), ".indv"), project,
                            optionalfiles.GetFileOption(".lay"), (CoLClassEngineLib.ILClassResults)engine, request, appsettings.CurrentCulture);
                    if (optionalfiles.GetFileOption("lcu"))
                        LCUFileExport.Write(System.IO.Path.ChangeExtension(project.GetProjectFileName(), ".lcu"), project,
                            project.DataInfo.GetNoneOption(), (CoLClassEngineLib.ILClassResults)engine, request);
                    if (optionalfiles.GetFileOption("id"))
                        IDFileExport.Write(System.IO.Path.ChangeExtension(project.GetProjectFileName(), ".id"), (CoLClassEngineLib.ILClassResults)engine, request);
                    if (optionalfiles.GetFileOption("pxx"))
                        PXXFileExport.Write(System.IO.Path.ChangeExtension(project.GetProjectFileName(), null), (CoLClassEngineLib.ILClassResults)engine, request);

                    // The engine's progress log is saved to the same .log path the build stage
                    // appended to.
                    if (optionalfiles.GetFileOption("log") && progress != null)
                        ((IExportLogFile)progress).SaveLog(System.IO.Path.ChangeExtension(project.GetProjectFileName(), ".log"));
                }
            } catch (Exception e) {
                if (request != null)
                    request.Request(e.Message, "Estimation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // Only an exception in this stage returns false here. Reaching the end of the
                // method returns true.
                return false;
            } finally {
                if (status != null)
                    status.RestoreDefaultMessage();

                // The finally runs on every exit from this stage, so the build file is removed
                // here. Delete errors are ignored.
                try { System.IO.File.Delete(strBuildFile); } catch {}
            }

            return true;
        }

        /// <summary>
        /// Verifies the module is unlocked
        /// </summary>
        private static bool VerifyUnlock(BRASATEC.Application.Licensing.IRequireUnlock unlock, BRASATEC.Application.IInterfaceRequest request) {
            // unlock / evaluate module
            if (unlock != null) {
                // A two-round handshake with the caller. Round A verifies the caller's key and
                // answers with a server key. Round B verifies the caller's second key and reports
                // the result. A null unlock means the module is locked and no handshake takes
                // place.
                BRASATEC.Application.Licensing.UnlockModule unlockModule = new BRASATEC.Application.Licensing.UnlockModule();
                unlockModule.Init();
                unlockModule.SetPrimes(ModulePrimes.LClassProject_v4);
                int[] unlockkey = null;
                // RequestUnlockA fills the key array by ref, and the same array is reused for
                // every later round.
                unlock.RequestUnlockA(ref unlockkey);

                if (unlockModule.VerifyClientUnlockAKey(unlockkey)) {
                    unlockModule.GenerateServerUnlockAKey(ref unlockkey);
                    // If ReturnUnlockA returns false, the caller refused the server key, and this
                    // is reported as a rejected connection.
                    if (unlock.ReturnUnlockA(true, unlockkey)) {
                        // check key
                        unlock.RequestUnlockB(ref unlockkey);
                        if (unlockModule.VerifyClientUnlockBKey(unlockkey)) {
                            // The caller is told the round B result whether it passed or failed,
                            // before this method returns.
                            unlock.ReturnUnlockB(true);
                        } else {
                            unlock.ReturnUnlockB(false);
                            if (request != null)
                                request.Request("The client could not be validated.", "Module Locked", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                    } else {
                        if (request != null)
                            request.Request("The client rejected the connection to this module.  The client may be newer than this module.", "Module Locked", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                } else {
                    // A client key that fails verification is refused back to the caller with a
                    // null key.
                    unlock.ReturnUnlockA(false, null);
                    if (request != null)
                        request.Request("The client could not be validated.", "Module Locked", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            } else {
                if (request != null)
                    request.Request("This module is locked.", "Module Locked", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlocks and returns the estimation engine to be used in estimation
        /// </summary>
        private static CoLClassEngineLib.ILClassEngine GetEstimationEngine() {
            // Unlock and create the estimation engine
            CoLClassEngineLib.LClassEngineClass engine = new CoLClassEngineLib.LClassEngineClass();
            // Here this side acts as the client. The engine object is cast to its unlock
            // interface, and the key exchange runs in the opposite direction to VerifyUnlock,
            // using the engine's own primes.
            BRASATECUnlockModuleLib.IUnlockModule unlockable = (BRASATECUnlockModuleLib.IUnlockModule)engine;
            BRASATEC.Application.Licensing.UnlockModule unlockModule = new BRASATEC.Application.Licensing.UnlockModule();
            unlockModule.Init();
            unlockModule.SetPrimes(ModulePrimes.LClassEngine_v4);
            int[] unlockkey = null;
            unlockModule.GenerateClientUnlockAKey(ref unlockkey);
            // Every round has to pass: the engine accepts the client A key, the key it returns
            // verifies, and the engine accepts the client B key. Any failure throws the same
            // message, which EstimateProject shows.
            if (unlockable.UnlockA(ref unlockkey)) {
                if (unlockModule.VerifyServerUnlockAKey(unlockkey)) {
                    unlockModule.GenerateClientUnlockBKey(ref unlockkey);
                    if (!unlockable.UnlockB(ref unlockkey))
                        throw new System.Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                } else {
                    throw new System.Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                }
            } else {
                throw new System.Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }
            return engine;
        }

        /// <summary>
        /// Compiles all the estimation parameters into a byte array
        /// </summary>
        private static byte[] CompileEngineSettings(ILClassProject project, BRASATEC.Application.Licensing.ILicense license, BRASATEC.Application.IApplicationSettings appsettings) {
            BRASATEC.Data.IO.MemoryFile memfile = new BRASATEC.Data.IO.MemoryFile();
            // The buffer layout is positional: two fixed integers, two strings, then the settings
            // in the exact order below. The consumer reads it in this order, so adding, removing
            // or reordering writes changes the format.
            memfile.Write(0xE2E2E2E2);
            memfile.Write(0x00040700);
            // A title string, then the project path without its extension, so study.lclass gives
            // study.
            memfile.Write("Estimate - " + project.GetProjectFileName());
            memfile.Write(System.IO.Path.ChangeExtension(project.GetProjectFileName(), null));
            // Demo licenses override the group range with a minimum of 1 and a maximum of at most
            // 3. MaxGroups 5 becomes 3, while 2 stays 2.
            if (license.LicenseType != BRASATEC.Application.Licensing.LicenseTypes.Demo) {
                memfile.Write(project.MinGroups);
                memfile.Write(project.MaxGroups);
            } else {
                memfile.Write(1);
                memfile.Write(Math.Min(project.MaxGroups, 3));
            }
            // Replications, iterations and the convergence limit are written in their own types,
            // followed by the none flag.
            memfile.Write(project.NumReplications);
            memfile.Write(project.MaxIterations);
            memfile.Write(project.ConvergenceLimit);
            memfile.Write(project.EstimateNone);
            // The task weight only applies to constant-sum (Rating) data; every other response
            // type sends 1.0. The same rule is applied to the build file writer, so the two must stay
            // in step.
            memfile.Write(project.DataInfo.GetResponseType() == BRASATEC.Data.CBC.ChoiceTaskResponseType.Rating ? project.TaskWeight : 1.0d);
            if (project.UseConstraints && project.ConstraintInfo.ConstraintCount > 0) {
                // The constraint count and every constraint field are narrowed to Int16.
                // Convert.ToInt16 throws OverflowException above 32767, and that exception ends
                // the build through its catch.
                memfile.Write(Convert.ToInt16(project.ConstraintInfo.ConstraintCount));
                for (int i = 0; i < project.ConstraintInfo.ConstraintCount; ++i) {
                    // Each constraint is its type code followed by its own fields. Level writes
                    // attribute, from level and to level. OneLinearZero writes attribute and
                    // comparator. TwoLinears writes attribute, comparator and attribute.
                    memfile.Write(project.ConstraintInfo.GetConstraintType(i).ToInt16());
                    switch (project.ConstraintInfo.GetConstraintType(i)) {
                    case BRASATEC.Data.CBC.ConstraintType.Level:
                        int attribute = 0, fromlevel = 0, tolevel = 0;
                        project.ConstraintInfo.GetLevelConstraint(i, ref attribute, ref fromlevel, ref tolevel);
                        memfile.Write(Convert.ToInt16(attribute));
                        memfile.Write(Convert.ToInt16(fromlevel));
                        memfile.Write(Convert.ToInt16(tolevel));
                        break;
                    case BRASATEC.Data.CBC.ConstraintType.OneLinearZero:
                        int attribute1 = 0;
                        BRASATEC.Data.CBC.ConstraintComparator comp1 = BRASATEC.Data.CBC.ConstraintComparator.GreaterEqual;
                        project.ConstraintInfo.GetLinearZeroConstraint(i, ref attribute1, ref comp1);
                        memfile.Write(Convert.ToInt16(attribute1));
                        memfile.Write(Convert.ToInt16(comp1));
                        break;
                    case BRASATEC.Data.CBC.ConstraintType.TwoLinears:
                        int attribute2 = 0, attribute3 = 0;
                        BRASATEC.Data.CBC.ConstraintComparator comp2 = BRASATEC.Data.CBC.ConstraintComparator.GreaterEqual;
                        project.ConstraintInfo.GetTwoLinearsConstraint(i, ref attribute2, ref comp2, ref attribute3);
                        memfile.Write(Convert.ToInt16(attribute2));
                        memfile.Write(Convert.ToInt16(comp2));
                        memfile.Write(Convert.ToInt16(attribute3));
                        break;
                    }
                }
            } else {
                // Disabled or empty constraints are written as a single zero count, so no
                // constraint records follow.
                memfile.Write(Convert.ToInt16(0));
            }
            // Four flags and then the random seed close the buffer.
            memfile.Write(project.UseScaleConstraints);
            memfile.Write(project.ReportStandardErrors);
            memfile.Write(project.TabulateSolutions);
            memfile.Write(project.DisplayRescaledUtils);
            memfile.Write(project.RandomSeed);

            // The buffer contents are passed to CBCBuildFileWriter.Create along with the attribute
            // and task data.
            return (memfile.BufferContents);
        }

        /// <summary>
        /// Special report grid class that does nothing
        /// </summary>
        private class DummyReportGrid : BRASATEC.Analysis.IReportGrid {
            /// <summary>
            /// Accepts every call and discards it. Precision is fixed at 5 because the interface
            /// requires a value.
            /// </summary>
            public int Precision { get { return (5); } }
            public void Clear() {}
            public void BeginWriting(bool bAddTab, string strTitle = "") {}
            public void AddTab(string strTitle = "") {}
            public void Write(object obj, System.Drawing.StringAlignment alignment = System.Drawing.StringAlignment.Near, System.Drawing.FontStyle fstyle = System.Drawing.FontStyle.Regular, BRASATEC.Analysis.ReportGridCellStyles cstyle = BRASATEC.Analysis.ReportGridCellStyles.Normal) {}
            public void Write() {}
            public void LineFeed(int iNumRows = 1) {}
            public void FinishedWriting() { }
        }

        #endregion
    }
    #endregion
}
