/*
 * Holds one latent class estimation project in memory: the choice data file path, attribute table,
 * task list, estimation settings, constraints, respondent filters and notes. It saves them to disk
 * as XML through a flat parameter class. A project is made in one of two ways: Open reads an
 * existing project file, and Create merges a choice data file with legacy setting files into new
 * state. Every setter compares the new value with the stored one, sets a shared dirty flag only on
 * a real change and returns that flag; Save writes only while the flag is set. QueryErrors checks
 * the whole state before a run. The static Estimate reloads the saved project, passes a handshake
 * with each native module, streams everything into a temporary build file, shows a build report
 * and hands that file to the estimation engine, which writes the chosen result files.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Application;
using BRASATEC.Application.Licensing;
using BRASATEC.Data;
using BRASATEC.Data.IO;
using BRASATEC.Data.ConjointAttributes;
using BRASATEC.Forms;

using CoLegacyFileLib;

using Attribute = BRASATEC.Data.ConjointAttributes.Attribute;
using ATTFile = CoLegacyFileLib.ATTFile;
using CONFile = CoLegacyFileLib.CONFile;
using EFFFile = CoLegacyFileLib.EFFFile;
using ImportFile = CoLegacyFileLib.ImportFile;
using PARFile = CoLegacyFileLib.PARFile;
using QALFile = CoLegacyFileLib.QALFile;
using SUBFile = CoLegacyFileLib.SUBFile;
using VALFile = CoLegacyFileLib.VALFile;
using WTFile = CoLegacyFileLib.WTFile;

namespace LClassWin.LClassProject
{
    /// <summary>
    /// All project interfaces are served from one set of private fields. The Params property is the
    /// only place those fields are mapped to and from the serialized form. A new setting must be
    /// added to the field list, to both halves of Params and to the parameter class, or it will not
    /// survive a save and reload.
    /// </summary>
    public class LClassProject : ILClassProject, IChoiceData, IAttributeInfo, IAttributeLevelInfo, IAttributeInteractionInfo,
                                 IChoiceTaskInfo, IEstimationSettings, IConstraints, IRespondentFilters, IExportLegacyFiles,
                                 ISupportErrorQueries
    {
        /// <summary>
        /// Flat, public-field snapshot that XmlSerializer writes and reads. Its class name is also
        /// the root element name that Load compares against to recognise a readable file, so
        /// renaming the class stops Load from reading files saved under the old name.
        /// </summary>
        public class LClassProjectParams_v4_0_0
        {
            /// <summary>
            /// These initialisers take effect only for elements missing from the XML being read. On
            /// save, the Params getter overwrites every field from the live project.
            /// </summary>
            public string DataFile = string.Empty;
            public AttributeTable AttributeTable = new AttributeTable();
            public ChoiceTaskList TaskList = new ChoiceTaskList();
            public int MinGroups = 2;
            public int MaxGroups = 5;
            public int NumReplications = 1;
            public int MaxIterations = 100;
            public double ConvergenceLimit = 0.01;
            public bool EstimateNoneIfPresent = true;
            public double TaskWeight = 5;
            public ConstraintList ConstraintList = new ConstraintList();
            public RespondentFilterList RespondentFilterList = new RespondentFilterList();
            public bool UseRespondentWeights = false;
            /// <summary>
            /// -1 means no weighting variable has been chosen. Elsewhere a chosen variable is a
            /// 1-based position in a respondent's demographics.
            /// </summary>
            public int WeightingVariable = -1;
            public bool ReportStandardErrors = false;
            public bool TabulateSolutions = false;
            public bool DisplayRescaledUtils = true;
            public int RandomSeed = 0;
            public string Notes = string.Empty;
        }

        /// <summary>
        /// Value type that bundles a setting with its default and its inclusive range. Fields of
        /// this type are changed through .Value on the field itself, because a struct copied into a
        /// local variable would not carry the change back.
        /// </summary>
        private struct IntegerSetting
        {
            private int iValue;
            private int iDefault;
            private int iMin;
            private int iMax;

            /// <summary>
            /// The value starts at the default. For example, (2, 1, 30) gives Value 2, Default 2,
            /// Min 1 and Max 30.
            /// </summary>
            public IntegerSetting(int iDefault, int iMin, int iMax)
            {
                iValue = iDefault;
                this.iDefault = iDefault;
                this.iMin = iMin;
                this.iMax = iMax;
            }

            /// <summary>
            /// The setter stores any integer without clamping. A value outside the range is only
            /// detected through Valid, which QueryErrors reads.
            /// </summary>
            public int Value { get { return iValue; } set { iValue = value; } }
            public int Default { get { return iDefault; } }
            public int Min { get { return iMin; } }
            public int Max { get { return iMax; } }
            /// <summary>
            /// Both ends are inclusive. With Min 1 and Max 30, the values 1 and 30 pass, while 0
            /// and 31 fail.
            /// </summary>
            public bool Valid { get { return iValue >= iMin && iValue <= iMax; } }

            /// <summary>
            /// Lets a setting stand wherever an int is expected, as in the inequality tests of the
            /// Set methods and in the Get methods that hand back the current value.
            /// </summary>
            public static implicit operator int(IntegerSetting setting)
            {
                return setting.Value;
            }
        }

        /// <summary>
        /// Same shape as IntegerSetting for real numbers. Valid also uses inclusive bounds, so a
        /// convergence limit of exactly 0.00001 or exactly 1.0 passes.
        /// </summary>
        private struct DoubleSetting
        {
            private double dValue;
            private double dDefault;
            private double dMin;
            private double dMax;

            public DoubleSetting(double dDefault, double dMin, double dMax)
            {
                dValue = dDefault;
                this.dDefault = dDefault;
                this.dMin = dMin;
                this.dMax = dMax;
            }

            public double Value { get { return dValue; } set { dValue = value; } }
            public double Default { get { return dDefault; } }
            public double Min { get { return dMin; } }
            public double Max { get { return dMax; } }
            public bool Valid { get { return dValue >= dMin && dValue <= dMax; } }

            public static implicit operator double(DoubleSetting setting)
            {
                return setting.Value;
            }
        }

        /// <summary>
        /// Boolean counterpart with no range and no Valid property, because both values are
        /// acceptable. Only the default is kept beside the value.
        /// </summary>
        private struct BooleanSetting
        {
            private bool bValue;
            private bool bDefault;

            public BooleanSetting(bool bDefault)
            {
                bValue = bDefault;
                this.bDefault = bDefault;
            }

            public bool Value { get { return bValue; } set { bValue = value; } }
            public bool Default { get { return bDefault; } }

            public static implicit operator bool(BooleanSetting setting)
            {
                return setting.Value;
            }
        }

        /// <summary>
        /// Used by CreateProjectFileName to derive a project path from a data file path.
        /// </summary>
        public const string FILE_EXT = ".lclass";
        /// <summary>
        /// Dialog filter strings in description|pattern form. They are exposed through the static
        /// properties near the end of the class.
        /// </summary>
        public const string FILE_FILTER = "Latent Class Project (*.lclass)|*.lclass||";
        public const string DATA_FILTER = "Choice Data (*.cho;*.chs)|*.cho;*.chs|All Files (*.*)|*.*||";

        /// <summary>
        /// The getter packs the current fields into a new parameter object for Save, and the setter
        /// unpacks one after Load. The setting structs take part only through their Value, so
        /// defaults and ranges always come from the field initialisers below and never from a file.
        /// </summary>
        private LClassProjectParams_v4_0_0 Params
        {
            get
            {
                LClassProjectParams_v4_0_0 p = new LClassProjectParams_v4_0_0();

                p.DataFile = strDataFile;
                p.AttributeTable = oAttributeTable;
                p.TaskList = oTaskList;
                p.MinGroups = iMinGroups;
                p.MaxGroups = iMaxGroups;
                p.NumReplications = iNumReplications;
                p.MaxIterations = iMaxIterations;
                p.ConvergenceLimit = dConvergenceLimit;
                p.EstimateNoneIfPresent = bEstimateNoneIfPresent;
                p.TaskWeight = dTaskWeight;
                p.ConstraintList = oConstraintList;
                p.RespondentFilterList = oRespondentFilterList;
                p.UseRespondentWeights = bUseRespondentWeights;
                p.WeightingVariable = iWeightingVariable;
                p.ReportStandardErrors = bReportStandardErrors;
                p.TabulateSolutions = bTabulateSolutions;
                p.DisplayRescaledUtils = bDisplayRescaledUtils;
                p.RandomSeed = iRandomSeed;
                p.Notes = strNotes;

                return p;
            }
            set
            {
                strDataFile = value.DataFile;
                oAttributeTable = value.AttributeTable;
                oTaskList = value.TaskList;
                // Only Value is assigned, so MinGroups keeps its declared default of 2 and its
                // range 1..30 whatever the file held.
                iMinGroups.Value = value.MinGroups;
                iMaxGroups.Value = value.MaxGroups;
                iNumReplications.Value = value.NumReplications;
                iMaxIterations.Value = value.MaxIterations;
                dConvergenceLimit.Value = value.ConvergenceLimit;
                bEstimateNoneIfPresent.Value = value.EstimateNoneIfPresent;
                dTaskWeight.Value = value.TaskWeight;
                oConstraintList = value.ConstraintList;
                oRespondentFilterList = value.RespondentFilterList;
                bUseRespondentWeights.Value = value.UseRespondentWeights;
                iWeightingVariable = value.WeightingVariable;
                bReportStandardErrors.Value = value.ReportStandardErrors;
                bTabulateSolutions.Value = value.TabulateSolutions;
                bDisplayRescaledUtils.Value = value.DisplayRescaledUtils;
                iRandomSeed.Value = value.RandomSeed;
                strNotes = value.Notes;
            }
        }

        /// <summary>
        /// Path to the choice data file. It is empty until Import or Load sets it, and QueryErrors
        /// reports an empty path as an error.
        /// </summary>
        private string strDataFile = string.Empty;                      // Data/anal spec section
        private AttributeTable oAttributeTable = new AttributeTable();
        private ChoiceTaskList oTaskList = new ChoiceTaskList();

        /// <summary>
        /// Declared defaults and inclusive ranges: groups 1..30, replications 1..1000, iterations
        /// 1..10000, convergence 0.00001..1.0, task weight 1.0..10.0. Setters accept values outside
        /// these ranges, and QueryErrors flags them.
        /// </summary>
        private IntegerSetting iMinGroups = new IntegerSetting(2, 1, 30);           // Estimation settings section
        private IntegerSetting iMaxGroups = new IntegerSetting(5, 1, 30);
        private IntegerSetting iNumReplications = new IntegerSetting(5, 1, 1000);
        private IntegerSetting iMaxIterations = new IntegerSetting(100, 1, 10000);
        private DoubleSetting dConvergenceLimit = new DoubleSetting(0.01, 0.00001, 1.0);
        private BooleanSetting bEstimateNoneIfPresent = new BooleanSetting(true);
        /// <summary>
        /// Estimate applies this weight only when the data file is constant-sum data; otherwise it
        /// passes 1.
        /// </summary>
        private DoubleSetting dTaskWeight = new DoubleSetting(5.0, 1.0, 10.0);

        private ConstraintList oConstraintList = new ConstraintList();      // Constraints/filters section
        private RespondentFilterList oRespondentFilterList = new RespondentFilterList();

        private BooleanSetting bUseRespondentWeights = new BooleanSetting(false);   // Other settings section
        /// <summary>
        /// Plain int rather than a setting struct, so it has no range or default of its own. -1
        /// means none. Estimate uses it only for respondents whose demographics are long enough to
        /// contain it.
        /// </summary>
        private int iWeightingVariable = -1;
        private BooleanSetting bReportStandardErrors = new BooleanSetting(false);
        private BooleanSetting bTabulateSolutions = new BooleanSetting(false);
        private BooleanSetting bDisplayRescaledUtils = new BooleanSetting(true);
        /// <summary>
        /// Seed range 0..10000, checked only in QueryErrors.
        /// </summary>
        private IntegerSetting iRandomSeed = new IntegerSetting(0, 0, 10000);

        private string strNotes = string.Empty;                         // Notes section

        /// <summary>
        /// Extensions QueryErrors accepts for the data file, matched case-insensitively against the
        /// end of the path.
        /// </summary>
        public readonly string[] DATA_EXTS = { ".cho", ".chs" };
        /// <summary>
        /// Save writes to this path. It is set by Load, by Import when a valid choice file is among
        /// the inputs, and by SaveAs.
        /// </summary>
        private string strProjectFile = string.Empty;
        /// <summary>
        /// Dirty flag shared by every mutator. It starts true, so a project made by Create counts
        /// as unsaved. Load clears it, Save clears it after a successful write, and QueryErrors
        /// warns while it is set.
        /// </summary>
        private bool bNeedsSave = true;

        #region Internal methods

        /// <summary>
        /// Protected, so outside callers get instances only through the static Create and Open
        /// methods, which run Import or Load on the new object.
        /// </summary>
        protected LClassProject()
        {
        }

        /// <summary>
        /// Reads a project file in two passes. First an XmlDocument learns the root element name;
        /// then, if that name matches the parameter class, a serializer reads the contents. For any
        /// other root the fields keep their initial values and the dirty flag stays set, and the
        /// method still returns true.
        /// </summary>
        protected bool Load(string strProjectFile)
        {
            // Store project file name
            this.strProjectFile = strProjectFile;

            // Check to see if the project has been opened before
            XmlDocument doc = new XmlDocument();
            // A missing or malformed file throws here, and the exception reaches whoever called
            // Open or Estimate.
            doc.Load(this.strProjectFile);
            // Uses the document's last child rather than its first, so a leading XML declaration
            // (the first child) is passed over to reach the root element.
            string strRootNode = doc.LastChild.Name;

            // Read known projects
            if (strRootNode == typeof(LClassProjectParams_v4_0_0).Name)
            {
                // Open the XML file
                XmlSerializer serializer = new XmlSerializer(typeof(LClassProjectParams_v4_0_0), "LClassProject");
                // Opens a second reader on the path stored just above, returned by
                // GetProjectFileName. The serializer's default namespace must match the one Save
                // writes, or the elements would not bind.
                XmlTextReader reader = new XmlTextReader(GetProjectFileName());

                // Read the data
                LClassProjectParams_v4_0_0 p = null;
                try
                {
                    // If deserialization throws, the finally block closes the reader before the
                    // exception leaves Load.
                    p = serializer.Deserialize(reader) as LClassProjectParams_v4_0_0;
                }
                finally
                {
                    // Close the XML file
                    reader.Close();
                }

                // Unpacks into the live fields and marks the project clean, since memory now
                // matches the file.
                Params = p;
                bNeedsSave = false;
            }

            // Return success
            return true;
        }

        /// <summary>
        /// Builds a new project from a list of files. A valid choice file sets the data path and
        /// the project path; every other file is opened as a legacy import file, and its content is
        /// held in a local. Merging starts only after all files are read, in a fixed order:
        /// attributes, VAL values and labels, coding from EFF, interactions, task list with the SUB
        /// mask, CON, QAL, WT, PAR, then the EFF None flag. So the order of astrFiles sets no
        /// priority, except that a later file of the same kind replaces an earlier one.
        /// </summary>
        protected bool Import(string[] astrFiles, bool bAddBakExtensions, IProgressMeter IProgress)
        {
            try
            {
                // A null local means that kind of legacy file was not among the inputs, and the
                // matching merge step below is skipped.
                Attribute[] aAtts = null;
                ChoiceTaskList oTaskList = null;
                CONFile.CONFileInfo[] aConst = null;
                EFFFile.EFFFileInfo[] aMainEffs = null;
                AttributeInteraction[] aInteracts = null;
                // Starts true, so without an EFF file the project estimates None whenever the data
                // contains a None option.
                bool bEstimateNone = true;
                RespondentFilterList oRespFilters = null;
                PARFile.PARFileInfo oParams = null;
                int[] aTasks = null;
                VALFile.VALFileInfo[] aValInfo = null;
                // -1 marks that no WT file was read, the same value the project uses for "no
                // weighting variable".
                int iWeightVariable = -1;

                // Report start of import
                if (IProgress != null)
                {
                    // The meter is optional throughout; every call on it is guarded by a null
                    // test.
                    IProgress.Begin();
                    IProgress.SetPosition(0, "Creating a new project, please wait...");
                }

                // Import the files
                foreach (string strFile in astrFiles)
                {
                    // Get the data file (if the file is not a valid choice file, assume it is imported)
                    if (ChoiceDataFile.IsValidChoiceFile(strFile))
                    {
                        // Get the data file and create the project file
                        strDataFile = strFile;
                        // Only the extension changes, so the project sits beside its data file.
                        // For example, shoes.cho gives shoes.lclass.
                        strProjectFile = CreateProjectFileName(strFile);
                    }
                    else
                    {
                        // Create the import file
                        using (ImportFile importFile = ImportFile.CreateImportFile(strFile))
                        {
                            // Give the user a hint of what we are doing
                            if (IProgress != null)
                                IProgress.IncrementPosition(String.Format("Reading '{0}'...", strFile));

                            // Read ATT file
                            if (importFile is ATTFile)
                            {
                                // An ATT file supplies both the attributes and a task list. The
                                // task list is used further down only if it holds at least one
                                // task.
                                ATTFile att = importFile as ATTFile;
                                aAtts = att.Attributes;
                                oTaskList = att.TaskList;
                            }
                            // Read CON file
                            else if (importFile is CONFile)
                            {
                                CONFile con = importFile as CONFile;
                                // Raw constraint records. They become typed constraints only in
                                // the CON merge step near the end.
                                aConst = con.Constraints.ToArray();
                            }
                            // Read EFF file
                            else if (importFile is EFFFile)
                            {
                                EFFFile eff = importFile as EFFFile;
                                // An EFF file carries three things: the main effects with their
                                // coding, the interactions, and whether None is estimated.
                                aMainEffs = eff.MainEffects.ToArray();
                                aInteracts = eff.Interactions.ToArray();
                                bEstimateNone = eff.EstimateNone;
                            }
                            // Read PAR file
                            else if (importFile is PARFile)
                            {
                                PARFile par = importFile as PARFile;
                                // PAR settings are held until the very end. That way they override
                                // the use-weights flag that a WT file sets just before them.
                                oParams = par.SettingsInfo;
                            }
                            // Read QAL file
                            else if (importFile is QALFile)
                            {
                                QALFile qal = importFile as QALFile;
                                // A respondent filter list taken as a whole. Its filters are
                                // appended to the project's own list later.
                                oRespFilters = qal.FilterList;
                            }
                            // Read SUB file
                            else if (importFile is SUBFile)
                            {
                                SUBFile sub = importFile as SUBFile;
                                // 1-based numbers of the tasks to keep. They are applied as a mask
                                // only after the task list has been built.
                                aTasks = sub.TasksToInclude.ToArray();
                            }
                            // Read VAL file
                            else if (importFile is VALFile)
                            {
                                VALFile val = importFile as VALFile;
                                // One entry per attribute in table order, each holding a label and
                                // level values. The entries are checked against the attribute
                                // table once it exists.
                                aValInfo = val.Values.ToArray();
                            }
                            // Read WT file
                            else if (importFile is WTFile)
                            {
                                WTFile wt = importFile as WTFile;
                                // 1-based demographic variable number for respondent weights.
                                iWeightVariable = wt.Variable;
                            }
                        }

                        // Back the files up if required
                        if (bAddBakExtensions)
                        {
                            // Copying with overwrite and then deleting acts as a rename to
                            // name.bak that also replaces an older backup. It runs after the using
                            // block, so the import file has been disposed first.
                            File.Copy(strFile, strFile + ".bak", true);
                            File.Delete(strFile);
                        }
                    }
                }

                // Set up a flag to see if we should initialize the level values to the defaults later.  The 
                // defaults equal the label 'Level#'.  This depends on the order that the files are imported.
                bool bUseValInfo = false;
                // Two pairs of flags decide how VAL contents meet the table. "Use" means the table
                // already has values or labels of its own, so a mismatch is put to the user.
                // "Force" means it has none, so the VAL contents are written without asking.
                // Without a VAL file all four flags stay false.
                bool bForceValInfo = false;

                bool bUseValLabel = false;
                bool bForceValLabel = false;

                // Set up the attribute table
                if (aAtts != null)
                {
                    // Add all of the attributes
                    oAttributeTable.AddAttributeArray(aAtts);

                    // Use the VAL info (if present) to set up the defaults
                    // Force the values from the VAL file to be those found when importing.  We use the VAL file to
                    // verify the information from the ATT file, so the VAL method will take priority.
                    bUseValInfo = aValInfo != null && oAttributeTable.AttributeLevelValuesInitialized;
                    // For example, an ATT with level values plus a VAL file gives Use true and
                    // Force false; an ATT without values plus a VAL file gives Use false and Force
                    // true.
                    bForceValInfo = aValInfo != null && !oAttributeTable.AttributeLevelValuesInitialized;

                    bUseValLabel = aValInfo != null && oAttributeTable.AttributeLabelsInitialized;
                    bForceValLabel = aValInfo != null && !oAttributeTable.AttributeLabelsInitialized;

                    // Default values if the table was not initialize
                    if (!oAttributeTable.AttributeLevelValuesInitialized && aValInfo == null)
                    {
                        // With no VAL file to fall back on, each attribute whose levels lack
                        // values gets the values 1, 2, 3 and so on in level order. Attributes that
                        // already have values are left alone.
                        for (int iAttIdx = 0; iAttIdx < oAttributeTable.AttributeCount; iAttIdx++)
                        {
                            Attribute att = oAttributeTable[iAttIdx];
                            if (!att.LevelValuesInitialized)
                            {
                                for (int iLevIdx = 0; iLevIdx < att.LevelCount; iLevIdx++)
                                    att[iLevIdx].Value = iLevIdx + 1;
                            }
                        }
                    }

                    // Default label if the table was not initialize
                    if (!oAttributeTable.AttributeLabelsInitialized && aValInfo == null)
                    {
                        // Only empty or null labels are replaced; for example, an unlabelled third
                        // attribute becomes 'Attribute 3'.
                        for (int iAttIdx = 0; iAttIdx < oAttributeTable.AttributeCount; iAttIdx++)
                        {
                            Attribute att = oAttributeTable[iAttIdx];
                            if (att.Label == null || att.Label.Length == 0)
                                att.Label = String.Format("Attribute {0}", iAttIdx + 1);
                        }
                    }
                }
                // Build attribute table from the CBC data file itself
                else if (strDataFile != null && strDataFile.Length > 0)
                {
                    // Without an ATT file the table is derived from the data file. The data file
                    // reports how many attributes there are, the level count of each and a coding
                    // for each, all indexed in the same order.
                    int iAttCount = 0;
                    int[] aAttLevels = null;
                    AttributeCodingMethod[] aCodings = null;

                    // When this branch runs, no ATT task list exists either, so the task list step
                    // below reads the data file a second time.
                    ChoiceDataFile oChoiceFile = new ChoiceDataFile(strDataFile);
                    oChoiceFile.Read(IProgress);
                    oChoiceFile.BuildAttributeTable(out iAttCount, out aAttLevels, out aCodings);
                    oChoiceFile.Close();

                    for (int iAtt = 0; iAtt < iAttCount; iAtt++)
                    {
                        // Now create the attribute
                        Attribute att = new Attribute(String.Format("Attribute {0}", iAtt + 1), aCodings[iAtt],
                            AttributeRankOrder.None);

                        // Generated labels and values are 1-based; for example, three levels
                        // become 'Level 1'..'Level 3' with values 1..3.
                        for (int iLev = 0; iLev < aAttLevels[iAtt]; iLev++)
                            att.AddLevel(new AttributeLevel { Label = String.Format("Level {0}", iLev + 1), Value = iLev + 1 });

                        // Add the attribute to the table
                        oAttributeTable.AddAttribute(att);
                    }

                    // If the user choose to use output from a VAL file then we want to default to those values as 
                    // well (see below).
                    bUseValInfo = false;
                    // A table built from data has only generated values and labels, so any VAL
                    // contents replace them without prompting.
                    bForceValInfo = aValInfo != null;

                    bUseValLabel = false;
                    bForceValLabel = aValInfo != null;
                }

                // Init. the attributes with the scaling if it was not initted with an ATT file
                // Give priority to the VAL file
                if (aValInfo != null)
                {
                    // The VAL file must describe exactly the attributes in the table. A count
                    // mismatch throws, and the exception leaves Import through its rethrow, so
                    // Create fails.
                    if (aValInfo.Length != oAttributeTable.AttributeCount)
                        throw new Exception("The number of attributes from the VAL file does not match the ATT");

                    for (int iAttIdx = 0; iAttIdx < oAttributeTable.AttributeCount; iAttIdx++)
                    {
                        Attribute att = oAttributeTable[iAttIdx];
                        VALFile.VALFileInfo valInfo = aValInfo[iAttIdx];

                        // Level counts must also agree per attribute. The message uses a 1-based
                        // attribute number, e.g. index 0 is reported as attribute 1.
                        if (att.LevelCount != valInfo.Values.Length)
                            throw new Exception(String.Format("The number of levels for attribute {0} from the VAL file" +
                                " does not match the ATT", iAttIdx + 1));

                        if (bUseValInfo)
                        {
                            // The values count as equal only if every level's value matches its
                            // VAL counterpart exactly. One differing level is enough to raise the
                            // prompt.
                            bool bAttEqual = true;
                            for (int iLevIdx = 0; iLevIdx < att.LevelCount; iLevIdx++)
                            {
                                if (att[iLevIdx].Value != valInfo.Values[iLevIdx])
                                    bAttEqual = false;
                            }

                            if (!bAttEqual)
                            {
                                string strPrompt = String.Format("The level values for attribute {0} found in the ATT file do not match those found in the VAL file.  Would you like to use the label from the ATT file or the VAL file?",
                                    iAttIdx + 1, att.Label, valInfo.Label);
                                // Option2 is the 'VAL File' button. Only that answer copies all of
                                // the VAL level values over the ATT ones; any other answer keeps
                                // the ATT values.
                                if (ChoiceMessageBox.Show(strPrompt, "Level Value Mismatch", "ATT File", "VAL File") == ChoiceMessageBox.ChoiceMessageBoxResult.Option2)
                                {
                                    for (int iLevIdx = 0; iLevIdx < att.LevelCount; iLevIdx++)
                                        att[iLevIdx].Value = valInfo.Values[iLevIdx];
                                }
                            }
                        }
                        else if (bForceValInfo)
                        {
                            for (int iLevIdx = 0; iLevIdx < att.LevelCount; iLevIdx++)
                                att[iLevIdx].Value = valInfo.Values[iLevIdx];
                        }

                        if (bUseValLabel)
                        {
                            // An exact, case-sensitive string comparison. A label differing only
                            // in case or spacing still triggers the prompt.
                            if (att.Label != valInfo.Label)
                            {
                                string strPrompt = String.Format("The label for attribute {0} found in the ATT file\n\n   '{1}'\n\ndoes not match the one found in the VAL file\n\n   '{2}'\n\nWould you like to use the label from the ATT file or the VAL file?",
                                    iAttIdx + 1, att.Label, valInfo.Label);
                                if (ChoiceMessageBox.Show(strPrompt, "Label Mismatch", "ATT File", "VAL File") == ChoiceMessageBox.ChoiceMessageBoxResult.Option2)
                                    att.Label = valInfo.Label;
                            }
                        }
                        else if (bForceValLabel)
                            att.Label = valInfo.Label;
                    }
                }

                // Import the coding types
                {
                    // First default to Part Worth
                    for (int iAtt = 0; iAtt < oAttributeTable.AttributeCount; iAtt++)
                        oAttributeTable[iAtt].CodingMethod = AttributeCodingMethod.PartWorth;

                    // Set the coding using an EFF file
                    if (aMainEffs != null)
                    {
                        // The empty catch swallows any failure. Codings then stay as far as the
                        // loop got, with the attributes not yet reached still Part Worth from the
                        // default step above.
                        try
                        {
                            // Each attribute is first set to Exclude and then raised to the coding
                            // of a matching EFF main effect. Attributes the EFF file does not list
                            // therefore end up excluded. EFF attribute numbers are 1-based, so
                            // entry 3 sets table index 2, and if an attribute appears twice, the
                            // later entry wins.
                            for (int iAtt = 0; iAtt < oAttributeTable.AttributeCount; iAtt++)
                            {
                                // First default to exclude
                                oAttributeTable[iAtt].CodingMethod = AttributeCodingMethod.Exclude;

                                // Now find the corresponding attribute
                                for (int iEff = 0; iEff < aMainEffs.Length; iEff++)
                                {
                                    if (iAtt == aMainEffs[iEff].Attribute - 1)
                                        oAttributeTable[iAtt].CodingMethod = aMainEffs[iEff].Coding;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Import the interactions
                if (aInteracts != null)
                    foreach (AttributeInteraction interaction in aInteracts)
                        oAttributeTable.AddInteraction(interaction);

                // Set up a task list
                {
                    // Create and populate the task list
                    if (oTaskList != null && oTaskList.TaskCount > 0)
                        this.oTaskList = oTaskList;
                    else if (strDataFile != null && strDataFile.Length > 0)
                    {
                        // Build a task list from it
                        ChoiceDataFile oChoiceFile = new ChoiceDataFile(strDataFile);
                        // Reached only when no ATT task list with at least one task was read. The
                        // list is then built from the task structure of the data file.
                        oChoiceFile.Read(IProgress);
                        this.oTaskList = oChoiceFile.BuildChoiceTaskList();
                        oChoiceFile.Close();
                    }

                    // Now, mask out un-wanted tasks
                    if (aTasks != null)
                    {
                        // SUB mask: every task is excluded first, then the listed 1-based numbers
                        // are included again. Numbers outside 1..TaskCount are skipped without
                        // notice. For example, SUB 1, 3, 9 over five tasks includes only tasks 1
                        // and 3, and duplicates have no extra effect.
                        int iTaskCount = this.oTaskList.TaskCount;

                        for (int iTask = 0; iTask < iTaskCount; iTask++)
                            this.oTaskList[iTask].IncludeTask = false;

                        foreach (int iTask in aTasks)
                        {
                            // Mask in the used tasks
                            int iTaskIdx = iTask - 1;
                            if (iTaskIdx >= 0 && iTaskIdx < iTaskCount)
                                this.oTaskList[iTaskIdx].IncludeTask = true;
                        }
                    }
                }

                // Info from the CON file
                if (aConst != null)
                {
                    // Constraints are switched on only when the CON file actually lists some. Each
                    // record is passed to Constraint.Import as its three raw fields and appended
                    // to the project's list.
                    oConstraintList.Enabled = aConst.Length > 0;
                    foreach (CONFile.CONFileInfo constraint in aConst)
                        oConstraintList.Add(Constraint.Import(constraint.Field1, constraint.Field2, constraint.Field3));
                }

                // Info from the QAL file
                if (oRespFilters != null)
                {
                    // Same pattern as constraints: enabled only if the QAL file had filters, with
                    // each filter appended to the existing list.
                    oRespondentFilterList.Enabled = oRespFilters.FilterCount > 0;
                    foreach (RespondentFilter filter in oRespFilters.Filters)
                        oRespondentFilterList.Add(filter);
                }

                // Info from the WT file
                if (iWeightVariable != -1)
                {
                    // A WT file both switches weighting on and names the variable. A PAR file read
                    // in the same import can switch the flag off again below, but the variable
                    // number stays.
                    bUseRespondentWeights.Value = true;
                    iWeightingVariable = iWeightVariable;
                }

                // Info from the PAR file
                if (oParams != null)
                {
                    // PAR values are copied as they are, without range checks; QueryErrors later
                    // reports any that fall outside their ranges. Task weight and the None flag
                    // are not among them.
                    iMinGroups.Value = oParams.MinGroups;
                    iMaxGroups.Value = oParams.MaxGroups;
                    bUseRespondentWeights.Value = oParams.UseRespondentWeights;
                    bReportStandardErrors.Value = oParams.ReportStandardErrors;
                    bTabulateSolutions.Value = oParams.TabulateSolutions;
                    bDisplayRescaledUtils.Value = oParams.DisplayRescaledUtils;
                    iMaxIterations.Value = oParams.MaxIterations;
                    dConvergenceLimit.Value = oParams.ConvergenceLimit;
                    iNumReplications.Value = oParams.NumReplications;
                    iRandomSeed.Value = oParams.RandomSeed;
                }

                // Info from the EFF file
                this.bEstimateNoneIfPresent.Value = bEstimateNone;

                // Notify
                if (IProgress != null)
                    IProgress.End();

                // Save the file for the first time
                bNeedsSave = true;
            }
            catch (Exception)
            {
                // Rethrows the original exception, so Create never hands back a partly imported
                // project; the caller receives the exception instead.
                throw;
            }

            // Return success
            return true;
        }

        #endregion

        #region Low-level project access

        /// <summary>
        /// Returns the stored path, which is empty until Import (with a choice file), Load or
        /// SaveAs sets it.
        /// </summary>
        public string GetProjectFileName()
        {
            return String.Copy(strProjectFile);
        }

        public string GetProjectPath()
        {
            return Path.GetDirectoryName(strProjectFile);
        }

        public string GetNotes()
        {
            return strNotes;
        }

        /// <summary>
        /// String.Compare here is case-sensitive, so a change of case counts as a change. Like
        /// every setter in this class, it returns the dirty flag rather than whether this call
        /// changed anything; the flag may already be true from an earlier edit.
        /// </summary>
        public bool SetNotes(string strNotes)
        {
            if (String.Compare(this.strNotes, strNotes) != 0)
            {
                this.strNotes = strNotes;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Writes only while dirty; a clean project returns false straight away. The file uses the
        /// same parameter class and default namespace that Load expects, written as indented UTF-8.
        /// The flag is cleared only after Serialize returns, so a failed write keeps the project
        /// dirty and lets the exception reach the caller.
        /// </summary>
        public bool Save()
        {
            // Save only if we need to
            if (bNeedsSave)
            {
                // Get the file params
                LClassProjectParams_v4_0_0 p = Params;

                // Write the file to disk
                XmlSerializer serializer = new XmlSerializer(typeof(LClassProjectParams_v4_0_0), "LClassProject");
                XmlTextWriter writer = new XmlTextWriter(GetProjectFileName(), Encoding.UTF8);

                writer.Formatting = Formatting.Indented;
                try
                {
                    serializer.Serialize(writer, p);
                }
                finally
                {
                    writer.Close();
                }

                // Don't need to save anymore
                bNeedsSave = false;
            }

            // Return whether the file needs to be saved
            return bNeedsSave;
        }

        /// <summary>
        /// Forces the dirty flag so the write happens even for an unchanged project. The new path
        /// stays in effect even if the write then throws.
        /// </summary>
        public bool SaveAs(string strNewProjectFile)
        {
            strProjectFile = strNewProjectFile;
            bNeedsSave = true;

            return Save();
        }

        public bool GetDirtyStatus()
        {
            return bNeedsSave;
        }

        #endregion

        #region Data file

        public string GetDataFile()
        {
            return strDataFile;
        }

        /// <summary>
        /// The comparison ignores case, so changing only the letter case of the path neither stores
        /// it nor marks the project dirty.
        /// </summary>
        public bool SetDataFile(string strDataFile)
        {
            if (String.Compare(this.strDataFile, strDataFile, true) != 0)
            {
                this.strDataFile = strDataFile;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Checks the file at the current path each time. Estimate uses the answer to decide
        /// whether the task weight is applied or replaced by 1.
        /// </summary>
        public bool IsConstantSumData()
        {
            return ChoiceDataFile.IsConstantSumData(strDataFile);
        }

        /// <summary>
        /// Reads the whole data file to produce a text summary. Any read or analysis failure is
        /// turned into a message string that includes the exception text, so callers always get a
        /// string back and never an exception.
        /// </summary>
        public string GetChoiceDataSummary(IProgressMeter IProgress)
        {
            string strSummary = String.Empty;

            try
            {
                // Create the choice data file
                ChoiceDataFile oChoiceFile = new ChoiceDataFile(strDataFile);

                // Read the data file
                oChoiceFile.Read(IProgress);

                // Analyze the file
                strSummary = oChoiceFile.Analyze();

                // Close the choice data file
                oChoiceFile.Close();
            }
            catch (Exception e)
            {
                return String.Format("The data file could not be read, or the file is not a valid data file.\n{0}",
                    e.Message);
            }

            return strSummary;
        }

        #endregion

        #region Attributes

        public int GetAttributeCount()
        {
            // Return the number of attributes
            return oAttributeTable.AttributeCount;
        }

        /// <summary>
        /// Attribute indexes are 0-based, and an index outside 0..AttributeCount-1 throws
        /// ArgumentException before the table is touched. The same guard opens most of the
        /// per-attribute methods below.
        /// </summary>
        public string GetAttributeLabel(int iAtt)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();

            // Return the attribute label
            return oAttributeTable[iAtt].Label;
        }

        /// <summary>
        /// The label is trimmed before both the comparison and the store, so passing ' Price ' when
        /// 'Price' is stored changes nothing and leaves the flag as it was.
        /// </summary>
        public bool SetAttributeLabel(int iAtt, string strLabel)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();

            // Set the attribute label
            if (strLabel.Trim() != oAttributeTable[iAtt].Label)
            {
                oAttributeTable[iAtt].Label = strLabel.Trim();
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public AttributeCodingMethod GetAttributeCodingMethod(int iAtt)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();

            // Return the corresponding attribute coding method
            return oAttributeTable[iAtt].CodingMethod;
        }

        /// <summary>
        /// Only a different coding is stored. Note that QueryErrors ties constraint validity to
        /// coding, so changing it can turn existing constraints into errors.
        /// </summary>
        public bool SetAttributeCodingMethod(int iAtt, AttributeCodingMethod coding)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();

            // Set the attribute coding method
            if (coding != oAttributeTable[iAtt].CodingMethod)
            {
                oAttributeTable[iAtt].CodingMethod = coding;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Maps each of the four codings to its display text. Any other enum value throws rather
        /// than returning an empty string.
        /// </summary>
        public string GetAttributeCodingMethodString(AttributeCodingMethod coding)
        {
            // Return the string
            switch (coding)
            {
                case AttributeCodingMethod.PartWorth:       return "Part Worth";
                case AttributeCodingMethod.Linear:          return "Linear";
                case AttributeCodingMethod.UserSpecified:   return "User-specified";
                case AttributeCodingMethod.Exclude:         return "Excluded";
            }

            // ERROR!
            throw new Exception("Invalid Coding Method");
        }

        /// <summary>
        /// The index is range-checked inside GetAttributeCodingMethod before the mapping is done.
        /// </summary>
        public string GetAttributeCodingMethodString(int iAtt)
        {
            return GetAttributeCodingMethodString(GetAttributeCodingMethod(iAtt));
        }

        public AttributeRankOrder GetAttributeRankOrder(int iAtt)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();

            // Return the corresponding attribute rank order
            return oAttributeTable[iAtt].RankOrder;
        }

        /// <summary>
        /// Maps each of the three rank orders to its display text; any other value throws.
        /// </summary>
        public string GetAttributeRankOrderString(AttributeRankOrder order)
        {
            // Return the string
            switch (order)
            {
                case AttributeRankOrder.None:           return "None";
                case AttributeRankOrder.BestToWorst:    return "Best to Worst";
                case AttributeRankOrder.WorstToBest:    return "Worst to Best";
            }

            // ERROR!
            throw new Exception("Invalid Rank Order");
        }

        public string GetAttributeRankOrderString(int iAtt)
        {
            return GetAttributeRankOrderString(GetAttributeRankOrder(iAtt));
        }

        /// <summary>
        /// Replaces the whole attribute table, including its interactions, with one derived from
        /// the data file. The new table has generated 'Attribute n' and 'Level n' labels and values
        /// 1..n. Nothing happens when the path is not a valid choice file, and exceptions are
        /// swallowed. A false result therefore means the project was clean and nothing was rebuilt.
        /// </summary>
        public bool BuildAttributeTableFromDataFile()
        {
            try
            {
                // Only build the attribute table if there is a valid data file
                if (ChoiceDataFile.IsValidChoiceFile(strDataFile))
                {
                    // Create the choice data file
                    ChoiceDataFile oChoiceFile = new ChoiceDataFile(strDataFile);

                    // Read the data file in
                    oChoiceFile.Read();

                    // Build the attribute table
                    oAttributeTable = new AttributeTable();

                    // Filled by the data file: the attribute count, the level count per attribute
                    // and a coding per attribute, all indexed alike from 0.
                    int iAttCount = 0;
                    int[] aAttLevels = null;
                    AttributeCodingMethod[] aCodings = null;

                    oChoiceFile.BuildAttributeTable(out iAttCount, out aAttLevels, out aCodings);

                    for (int iAtt = 0; iAtt < iAttCount; iAtt++)
                    {
                        // Now create the attribute
                        Attribute att = new Attribute(String.Format("Attribute {0}", iAtt+1), aCodings[iAtt], AttributeRankOrder.None);

                        for (int iLev = 0; iLev < aAttLevels[iAtt]; iLev++)
                            att.AddLevel(new AttributeLevel { Label = String.Format("Level {0}", iLev+1), Value = iLev+1 });

                        // Add the attribute to the table
                        oAttributeTable.AddAttribute(att);
                    }

                    // Table needs saving
                    bNeedsSave = true;

                    // Close the data file
                    oChoiceFile.Close();
                }
            }
            catch (Exception)
            {
                // Don't do anything
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Always marks the project dirty. No check is made for an existing attribute with the same
        /// label.
        /// </summary>
        public bool AddAttribute(string strLabel, AttributeCodingMethod coding, AttributeRankOrder order)
        {
            oAttributeTable.AddAttribute(new Attribute(strLabel, coding, order));
            bNeedsSave = true;

            return bNeedsSave;
        }

        /// <summary>
        /// The constraint list is not touched. Constraints keep their stored attribute numbers, and
        /// QueryErrors warns about any that point past the end of the shortened table.
        /// </summary>
        public bool RemoveAttribute(int iAtt)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();

            // Remove the attribute from the table
            oAttributeTable.RemoveAttribute(iAtt);
            bNeedsSave = true;

            return bNeedsSave;
        }

        #endregion

        #region Attribute levels

        /// <summary>
        /// Unlike the setters, the level getters have no guard of their own; a bad index fails
        /// inside the table's indexer.
        /// </summary>
        public int GetAttributeLevelCount(int iAtt)
        {
            // Return the number of levels for the given attribute
            return oAttributeTable[iAtt].LevelCount;
        }

        public string GetAttributeLevelLabel(int iAtt, int iLev)
        {
            // Return the level label
            return oAttributeTable[iAtt][iLev].Label;
        }

        /// <summary>
        /// The attribute index is checked first, because the valid level range depends on which
        /// attribute it is. The label is trimmed the same way as attribute labels.
        /// </summary>
        public bool SetAttributeLevelLabel(int iAtt, int iLev, string strLabel)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();
            if (iLev < 0 || iLev >= oAttributeTable[iAtt].LevelCount)
                throw new ArgumentException();

            // Set the attribute level label
            if (strLabel.Trim() != oAttributeTable[iAtt][iLev].Label)
            {
                oAttributeTable[iAtt][iLev].Label = strLabel.Trim();
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public double GetAttributeLevelValue(int iAtt, int iLev)
        {
            // Return the attribute level value
            return oAttributeTable[iAtt][iLev].Value;
        }

        /// <summary>
        /// Uses exact double comparison, so any difference, however small, is stored and marks the
        /// project dirty.
        /// </summary>
        public bool SetAttributeLevelValue(int iAtt, int iLev, double dValue)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();
            if (iLev < 0 || iLev >= oAttributeTable[iAtt].LevelCount)
                throw new ArgumentException();

            // Set the attribute level value
            if (dValue != oAttributeTable[iAtt][iLev].Value)
            {
                oAttributeTable[iAtt][iLev].Value = dValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// The label is stored exactly as given, without the trimming that SetAttributeLevelLabel
        /// applies.
        /// </summary>
        public bool AddAttributeLevel(int iAtt, string strLabel, double dValue)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();

            // Find the attribute
            Attribute att = oAttributeTable[iAtt];

            // Create the attribute level
            AttributeLevel level = new AttributeLevel();
            level.Label = strLabel;
            level.Value = dValue;

            // Add the level
            att.AddLevel(level);
            bNeedsSave = true;

            return bNeedsSave;
        }

        /// <summary>
        /// Both indexes are range-checked first, attribute before level. Level constraints store
        /// level numbers and are not renumbered here, so QueryErrors reports any that now point
        /// past the last level.
        /// </summary>
        public bool RemoveAttributeLevel(int iAtt, int iLev)
        {
            // Check out parameters
            if (iAtt < 0 || iAtt >= oAttributeTable.AttributeCount)
                throw new ArgumentException();
            if (iLev < 0 || iLev >= oAttributeTable[iAtt].LevelCount)
                throw new ArgumentException();

            // Remove the level
            oAttributeTable[iAtt].RemoveLevel(iLev);
            bNeedsSave = true;

            return bNeedsSave;
        }

        #endregion

        #region Attribute interactions

        public int GetInteractionCount()
        {
            return oAttributeTable.InteractionCount;
        }

        /// <summary>
        /// Returns the two attribute indexes of one interaction through ref parameters. These are
        /// 0-based table indexes: QueryErrors range-checks them against 0..AttributeCount-1, and
        /// Estimate indexes the table with them directly.
        /// </summary>
        public void GetInteraction(int iIdx, ref int iAtt1, ref int iAtt2)
        {
            // Check out parameters
            if (iIdx < 0 || iIdx >= oAttributeTable.InteractionCount)
                throw new ArgumentException();

            // Get the interaction
            iAtt1 = oAttributeTable.Interactions[iIdx].Attribute1;
            iAtt2 = oAttributeTable.Interactions[iIdx].Attribute2;
        }

        /// <summary>
        /// Stores both attributes if either differs. Neither is checked against the attribute table
        /// here; QueryErrors warns about out-of-range ones later.
        /// </summary>
        public bool SetInteraction(int iIdx, int iAtt1, int iAtt2)
        {
            // Check out parameters
            if (iIdx < 0 || iIdx >= oAttributeTable.InteractionCount)
                throw new ArgumentException();

            // Set the interaction
            if (iAtt1 != oAttributeTable.Interactions[iIdx].Attribute1 ||
                iAtt2 != oAttributeTable.Interactions[iIdx].Attribute2)
            {
                oAttributeTable.Interactions[iIdx].Attribute1 = iAtt1;
                oAttributeTable.Interactions[iIdx].Attribute2 = iAtt2;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// The project is marked dirty only when the table's AddInteraction returns true. The OR
        /// keeps a change still waiting to be saved from being forgotten when it returns false.
        /// </summary>
        public bool AddInteraction(int iAtt1, int iAtt2)
        {
            // Add the interaction
            bNeedsSave |= oAttributeTable.AddInteraction(new AttributeInteraction(iAtt1, iAtt2));
            
            return bNeedsSave;
        }

        /// <summary>
        /// The index is checked against the current interaction count before removal.
        /// </summary>
        public bool RemoveInteraction(int iIdx)
        {
            // Check out parameters
            if (iIdx < 0 || iIdx >= oAttributeTable.InteractionCount)
                throw new ArgumentException();

            // Remove the interaction
            oAttributeTable.RemoveInteraction(iIdx);
            bNeedsSave = true;

            return bNeedsSave;
        }


        #endregion

        #region Tasks

        public int GetTaskCount()
        {
            return oTaskList.TaskCount;
        }

        /// <summary>
        /// Task indexes are 0-based and are checked against TaskCount in each task method below.
        /// </summary>
        public string GetTaskLabel(int iTask)
        {
            if (iTask < 0 || iTask >= oTaskList.TaskCount)
                throw new ArgumentException();

            return oTaskList[iTask].TaskLabel;
        }

        /// <summary>
        /// The label is trimmed before comparison and storage, as with attribute labels.
        /// </summary>
        public bool SetTaskLabel(int iTask, string strLabel)
        {
            if (iTask < 0 || iTask >= oTaskList.TaskCount)
                throw new ArgumentException();

            if (oTaskList[iTask].TaskLabel != strLabel.Trim())
            {
                oTaskList[iTask].TaskLabel = strLabel.Trim();
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public ChoiceTaskType GetTaskType(int iTask)
        {
            if (iTask < 0 || iTask >= oTaskList.TaskCount)
                throw new ArgumentException();

            return oTaskList[iTask].TaskType;
        }

        public bool SetTaskType(int iTask, ChoiceTaskType type)
        {
            if (iTask < 0 || iTask >= oTaskList.TaskCount)
                throw new ArgumentException();

            if (oTaskList[iTask].TaskType != type)
            {
                oTaskList[iTask].TaskType = type;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public bool GetIncludeTask(int iTask)
        {
            if (iTask < 0 || iTask >= oTaskList.TaskCount)
                throw new ArgumentException();

            return oTaskList[iTask].IncludeTask;
        }

        /// <summary>
        /// Estimate counts the included tasks for each respondent and skips excluded ones by
        /// position, so this flag decides directly what is sent to the build engine.
        /// </summary>
        public bool SetIncludeTask(int iTask, bool bInclude)
        {
            if (iTask < 0 || iTask >= oTaskList.TaskCount)
                throw new ArgumentException();

            if (oTaskList[iTask].IncludeTask != bInclude)
            {
                oTaskList[iTask].IncludeTask = bInclude;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Replaces the task list with one built from the data file, discarding any labels, types
        /// and include flags. Nothing happens for an invalid data file, and exceptions are
        /// swallowed; a false result means the project was clean and nothing was rebuilt.
        /// </summary>
        public bool BuildTaskListFromDataFile()
        {
            try
            {
                // Only build the task list if there is a valid data file
                if (ChoiceDataFile.IsValidChoiceFile(strDataFile))
                {
                    // Create the choice data file
                    ChoiceDataFile oChoiceFile = new ChoiceDataFile(strDataFile);

                    // Read the data file in
                    oChoiceFile.Read();

                    // Build the task list
                    oTaskList = oChoiceFile.BuildChoiceTaskList();

                    // Table needs saving
                    bNeedsSave = true;

                    // Close the data file
                    oChoiceFile.Close();
                }
            }
            catch (Exception)
            {
                // Don't do anything
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Appends a task and always marks the project dirty.
        /// </summary>
        public bool AddTask(string strLabel, ChoiceTaskType type, bool bInclude)
        {
            oTaskList.Add(new ChoiceTaskList.ChoiceTaskListItem(strLabel, type, bInclude));
            bNeedsSave = true;

            return bNeedsSave;
        }

        /// <summary>
        /// Estimate matches respondent tasks to list entries by position. Removing an entry in the
        /// middle shifts which respondent task each later entry controls.
        /// </summary>
        public bool RemoveTask(int iTask)
        {
            if (iTask < 0 || iTask >= oTaskList.TaskCount)
                throw new ArgumentException();

            oTaskList.Remove(iTask);
            bNeedsSave = true;

            return bNeedsSave;
        }

        #endregion

        #region Estimation settings

        /// <summary>
        /// Hands back the value together with its default and range, so a caller can set up an
        /// input control in one call. The conversion operator supplies iValue.
        /// </summary>
        public void GetMinGroups(out int iValue, out int iDefault, out int iMin, out int iMax)
        {
            iValue = iMinGroups;
            iDefault = iMinGroups.Default;
            iMin = iMinGroups.Min;
            iMax = iMinGroups.Max;
        }

        /// <summary>
        /// No range check: values outside 1..30 are stored. QueryErrors reports them, and also
        /// reports MaxGroups below MinGroups.
        /// </summary>
        public bool SetMinGroups(int iValue)
        {
            if (iValue != iMinGroups)
            {
                iMinGroups.Value = iValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetMaxGroups(out int iValue, out int iDefault, out int iMin, out int iMax)
        {
            iValue = iMaxGroups;
            iDefault = iMaxGroups.Default;
            iMin = iMaxGroups.Min;
            iMax = iMaxGroups.Max;
        }

        /// <summary>
        /// Same pattern as SetMinGroups; the ordering against MinGroups is checked only in
        /// QueryErrors.
        /// </summary>
        public bool SetMaxGroups(int iValue)
        {
            if (iValue != iMaxGroups)
            {
                iMaxGroups.Value = iValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetNumReplications(out int iValue, out int iDefault, out int iMin, out int iMax)
        {
            iValue = iNumReplications;
            iDefault = iNumReplications.Default;
            iMin = iNumReplications.Min;
            iMax = iNumReplications.Max;
        }

        /// <summary>
        /// Stored without a range check; QueryErrors enforces 1..1000.
        /// </summary>
        public bool SetNumReplications(int iValue)
        {
            if (iValue != iNumReplications)
            {
                iNumReplications.Value = iValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetMaxIterations(out int iValue, out int iDefault, out int iMin, out int iMax)
        {
            iValue = iMaxIterations;
            iDefault = iMaxIterations.Default;
            iMin = iMaxIterations.Min;
            iMax = iMaxIterations.Max;
        }

        /// <summary>
        /// Stored without a range check; QueryErrors enforces 1..10000.
        /// </summary>
        public bool SetMaxIterations(int iValue)
        {
            if (iValue != iMaxIterations)
            {
                iMaxIterations.Value = iValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetConvergenceLimit(out double dValue, out double dDefault, out double dMin, out double dMax)
        {
            dValue = dConvergenceLimit;
            dDefault = dConvergenceLimit.Default;
            dMin = dConvergenceLimit.Min;
            dMax = dConvergenceLimit.Max;
        }

        /// <summary>
        /// Exact double comparison through the implicit conversion; QueryErrors enforces
        /// 0.00001..1.0.
        /// </summary>
        public bool SetConvergenceLimit(double dValue)
        {
            if (dConvergenceLimit != dValue)
            {
                dConvergenceLimit.Value = dValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Returns the current flag and its declared default of true.
        /// </summary>
        public void GetEstimateNone(out bool bValue, out bool bDefault)
        {
            bValue = bEstimateNoneIfPresent;
            bDefault = bEstimateNoneIfPresent.Default;
        }

        public bool SetEstimateNone(bool bValue)
        {
            if (bEstimateNoneIfPresent != bValue)
            {
                bEstimateNoneIfPresent.Value = bValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetTaskWeight(out double dValue, out double dDefault, out double dMin, out double dMax)
        {
            dValue = dTaskWeight;
            dDefault = dTaskWeight.Default;
            dMin = dTaskWeight.Min;
            dMax = dTaskWeight.Max;
        }

        /// <summary>
        /// Exact double comparison; QueryErrors enforces 1.0..10.0. Estimate uses the value only
        /// for constant-sum data.
        /// </summary>
        public bool SetTaskWeight(double dValue)
        {
            if (dTaskWeight != dValue)
            {
                dTaskWeight.Value = dValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        #endregion

        #region Constraints and filters

        /// <summary>
        /// The default is a literal false, because the enabled flag lives on the constraint list
        /// rather than in a setting struct.
        /// </summary>
        public void GetUseConstraints(out bool bValue, out bool bDefault)
        {
            bValue = oConstraintList.Enabled;
            bDefault = false;
        }

        public bool SetUseConstraints(bool bValue)
        {
            if (oConstraintList.Enabled != bValue)
            {
                oConstraintList.Enabled = bValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Same arrangement as constraints: the flag lives on the filter list, with a literal
        /// default of false.
        /// </summary>
        public void GetUseRespondentFilter(out bool bValue, out bool bDefault)
        {
            bValue = oRespondentFilterList.Enabled;
            bDefault = false;
        }

        public bool SetUseRespondentFilter(bool bValue)
        {
            if (oRespondentFilterList.Enabled != bValue)
            {
                oRespondentFilterList.Enabled = bValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetUseRespondentWeights(out bool bValue, out bool bDefault)
        {
            bValue = bUseRespondentWeights;
            bDefault = bUseRespondentWeights.Default;
        }

        public bool SetUseRespondentWeights(bool bValue)
        {
            if (bUseRespondentWeights != bValue)
            {
                bUseRespondentWeights.Value = bValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Returns only the value, since this setting has no default or range.
        /// </summary>
        public void GetWeightingVariable(out int iValue)
        {
            iValue = iWeightingVariable;
        }

        /// <summary>
        /// Stores any number as a 1-based demographic position. At estimation time, a number
        /// outside 1..demographic count leaves that respondent at weight 1 and adds a note to the
        /// report.
        /// </summary>
        public bool SetWeightingVariable(int iValue)
        {
            if (iValue != iWeightingVariable)
            {
                iWeightingVariable = iValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetReportStandardErrors(out bool bValue, out bool bDefault)
        {
            bValue = bReportStandardErrors;
            bDefault = bReportStandardErrors.Default;
        }

        public bool SetReportStandardErrors(bool bValue)
        {
            if (bReportStandardErrors != bValue)
            {
                bReportStandardErrors.Value = bValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetTabulateSolutions(out bool bValue, out bool bDefault)
        {
            bValue = bTabulateSolutions;
            bDefault = bTabulateSolutions.Default;
        }

        public bool SetTabulateSolutions(bool bValue)
        {
            if (bTabulateSolutions != bValue)
            {
                bTabulateSolutions.Value = bValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public void GetDisplayRescaledUtils(out bool bValue, out bool bDefault)
        {
            bValue = bDisplayRescaledUtils;
            bDefault = bDisplayRescaledUtils.Default;
        }

        public bool SetDisplayRescaledUtils(bool bValue)
        {
            if (bDisplayRescaledUtils != bValue)
            {
                bDisplayRescaledUtils.Value = bValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Reports the seed with its default 0 and range 0..10000.
        /// </summary>
        public void GetRandomSeed(out int iValue, out int iDefault, out int iMin, out int iMax)
        {
            iValue = iRandomSeed;
            iDefault = iRandomSeed.Default;
            iMin = iRandomSeed.Min;
            iMax = iRandomSeed.Max;
        }

        /// <summary>
        /// Stored without a range check; QueryErrors reports values outside 0..10000.
        /// </summary>
        public bool SetRandomSeed(int iValue)
        {
            if (iValue != iRandomSeed)
            {
                iRandomSeed.Value = iValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public int GetConstraintCount()
        {
            return oConstraintList.ConstraintCount;
        }

        /// <summary>
        /// Indexes are 0-based positions in the constraint list. The type tells which of the three
        /// typed getters below will accept the index.
        /// </summary>
        public ConstraintType GetConstraintType(int iIdx)
        {
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();

            return oConstraintList[iIdx].Type;
        }

        /// <summary>
        /// Constraints store 1-based attribute and level numbers, while this interface is 0-based,
        /// so each is shifted down by one. For example, stored attribute 2 with levels 1 and 3
        /// comes back as 1, 0 and 2. Asking for a constraint of another type throws
        /// ArgumentException.
        /// </summary>
        public void GetLevelConstraint(int iIdx, out int iAtt, out int iLev1, out int iLev2)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();
            if (oConstraintList[iIdx] as LevelConstraint == null)
                throw new ArgumentException();

            // Return the parameters
            LevelConstraint con = oConstraintList[iIdx] as LevelConstraint;
            iAtt = con.Attribute - 1;
            iLev1 = con.Level1 - 1;
            iLev2 = con.Level2 - 1;
        }

        /// <summary>
        /// If the slot holds a level constraint, only changed fields are written. A constraint of
        /// any other type is replaced by a new level constraint at the same index, so this can
        /// change a constraint's type in place. Inputs are shifted up by one before storage.
        /// </summary>
        public bool SetLevelConstraint(int iIdx, int iAtt, int iLev1, int iLev2)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();

            // Set the constraint parameters
            if (oConstraintList[iIdx] as LevelConstraint != null)
            {
                LevelConstraint con = oConstraintList[iIdx] as LevelConstraint;
                if (iAtt+1 != con.Attribute || iLev1+1 != con.Level1 || iLev2+1 != con.Level2)
                {
                    con.Attribute = iAtt+1;
                    con.Level1 = iLev1+1;
                    con.Level2 = iLev2+1;
                    bNeedsSave = true;
                }
            }
            else
            {
                oConstraintList[iIdx] = new LevelConstraint(iAtt+1, iLev1+1, iLev2+1);
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Stores 1-based numbers: attribute 0 with levels 0 and 2 are kept as 1, 1 and 3.
        /// </summary>
        public bool AddLevelConstraint(int iAtt, int iLev1, int iLev2)
        {
            oConstraintList.Add(new LevelConstraint(iAtt+1, iLev1+1, iLev2+1));
            bNeedsSave = true;

            return bNeedsSave;
        }

        /// <summary>
        /// Throws unless the slot holds a linear-zero constraint. The attribute is shifted down to
        /// 0-based, and the comparator passes through unchanged.
        /// </summary>
        public void GetLinearZeroConstraint(int iIdx, out int iAtt, out ConstraintComparator comparator)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();
            if (oConstraintList[iIdx] as LinearZeroConstraint == null)
                throw new ArgumentException();

            // Return the parameters
            LinearZeroConstraint con = oConstraintList[iIdx] as LinearZeroConstraint;
            iAtt = con.Attribute - 1;
            comparator = con.Comparator;
        }

        /// <summary>
        /// Same replace-or-update rule as SetLevelConstraint, with the attribute stored 1-based.
        /// </summary>
        public bool SetLinearZeroConstraint(int iIdx, int iAtt, ConstraintComparator comparator)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();

            // Set the constraint parameters
            if (oConstraintList[iIdx] as LinearZeroConstraint != null)
            {
                LinearZeroConstraint con = oConstraintList[iIdx] as LinearZeroConstraint;
                if (iAtt + 1 != con.Attribute || comparator != con.Comparator)
                {
                    con.Attribute = iAtt + 1;
                    con.Comparator = comparator;
                    bNeedsSave = true;
                }
            }
            else
            {
                oConstraintList[iIdx] = new LinearZeroConstraint(iAtt + 1, comparator);
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Appends with the attribute stored 1-based and always marks the project dirty.
        /// </summary>
        public bool AddLinearZeroConstraint(int iAtt, ConstraintComparator comparator)
        {
            oConstraintList.Add(new LinearZeroConstraint(iAtt + 1, comparator));
            bNeedsSave = true;

            return bNeedsSave;
        }
        
        /// <summary>
        /// Both attributes come back 0-based, with the comparator between them in argument order.
        /// </summary>
        public void GetTwoLinearsConstraint(int iIdx, out int iAtt1, out ConstraintComparator comparator, out int iAtt2)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();
            if (oConstraintList[iIdx] as TwoLinearsConstraint == null)
                throw new ArgumentException();

            // Return the parameters
            TwoLinearsConstraint con = oConstraintList[iIdx] as TwoLinearsConstraint;
            iAtt1 = con.Attribute1 - 1;
            comparator = con.Comparator;
            iAtt2 = con.Attribute2 - 1;
        }

        /// <summary>
        /// Same replace-or-update rule, comparing all three fields before writing any of them.
        /// </summary>
        public bool SetTwoLinearsConstraint(int iIdx, int iAtt1, ConstraintComparator comparator, int iAtt2)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();

            // Set the constraint parameters
            if (oConstraintList[iIdx] as TwoLinearsConstraint != null)
            {
                TwoLinearsConstraint con = oConstraintList[iIdx] as TwoLinearsConstraint;
                if (iAtt1 + 1 != con.Attribute1 || comparator != con.Comparator || iAtt2 + 1 != con.Attribute2)
                {
                    con.Attribute1 = iAtt1 + 1;
                    con.Comparator = comparator;
                    con.Attribute2 = iAtt2 + 1;
                    bNeedsSave = true;
                }
            }
            else
            {
                oConstraintList[iIdx] = new TwoLinearsConstraint(iAtt1 + 1, comparator, iAtt2 + 1);
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        public bool AddTwoLinearsConstraint(int iAtt1, ConstraintComparator comparator, int iAtt2)
        {
            oConstraintList.Add(new TwoLinearsConstraint(iAtt1 + 1, comparator, iAtt2 + 1));
            bNeedsSave = true;

            return bNeedsSave;
        }

        /// <summary>
        /// The index is checked before removal, and the project is always marked dirty afterwards.
        /// </summary>
        public bool RemoveConstraint(int iIdx)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oConstraintList.ConstraintCount)
                throw new ArgumentException();

            // Remove the constraint
            oConstraintList.Remove(iIdx);
            bNeedsSave = true;

            return bNeedsSave;
        }

        public int GetRespondentFilterCount()
        {
            return oRespondentFilterList.FilterCount;
        }

        /// <summary>
        /// Filter variables pass through unchanged, with no 0/1-based shift, unlike constraint
        /// attributes.
        /// </summary>
        public void GetRespondentFilter(int iIdx, out int iVariable, out RespondentFilterComparator comparator, out double dCompareValue)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oRespondentFilterList.FilterCount)
                throw new ArgumentException();

            // Return the parameters
            iVariable = oRespondentFilterList[iIdx].Variable;
            comparator = oRespondentFilterList[iIdx].Comparator;
            dCompareValue = oRespondentFilterList[iIdx].CompareValue;
        }

        /// <summary>
        /// All three fields are written if any differs; the compare value uses exact double
        /// equality.
        /// </summary>
        public bool SetRespondentFilter(int iIdx, int iVariable, RespondentFilterComparator comparator, double dCompareValue)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oRespondentFilterList.FilterCount)
                throw new ArgumentException();

            // Set the filter parameters
            if (oRespondentFilterList[iIdx].Variable != iVariable ||
                oRespondentFilterList[iIdx].Comparator != comparator ||
                oRespondentFilterList[iIdx].CompareValue != dCompareValue)
            {
                oRespondentFilterList[iIdx].Variable = iVariable;
                oRespondentFilterList[iIdx].Comparator = comparator;
                oRespondentFilterList[iIdx].CompareValue = dCompareValue;
                bNeedsSave = true;
            }

            return bNeedsSave;
        }

        /// <summary>
        /// Appends the filter as given; Estimate later sends filters to the build engine in list
        /// order.
        /// </summary>
        public bool AddRespondentFilter(int iVariable, RespondentFilterComparator comparator, double dCompareValue)
        {
            oRespondentFilterList.Add(new RespondentFilter(iVariable, comparator, dCompareValue));
            bNeedsSave = true;

            return bNeedsSave;
        }

        /// <summary>
        /// Removes by 0-based index after the range check.
        /// </summary>
        public bool RemoveRespondentFilter(int iIdx)
        {
            // Check parameters
            if (iIdx < 0 || iIdx >= oRespondentFilterList.FilterCount)
                throw new ArgumentException();

            // Remove the filter
            oRespondentFilterList.Remove(iIdx);
            bNeedsSave = true;

            return bNeedsSave;
        }

        #endregion

        #region Optional legacy files

        /// <summary>
        /// Writes a VAL file beside the project with one entry per attribute in table order.
        /// Part-worth and excluded attributes get values 1..levels, linear attributes their stored
        /// level values, and user-specified attributes a min/max pair found by scanning the data
        /// file. The user may be asked up to two questions first; answering No returns before the
        /// status message is changed or anything is written. Any failure afterwards is caught and
        /// reported as a single error message.
        /// </summary>
        public void CreateVALFile(IStatus status, IInterfaceRequest request)
        {
            try
            {
                // Try to find a linear attribute
                bool bPromptDefault = false;
                bool bPromptUserSpecifed = false;
                foreach (Attribute att in oAttributeTable.Attributes)
                {
                    // Linear or user-specified coding makes a VAL file meaningful. The second flag
                    // tracks user-specified coding only, because that coding needs a scan of the
                    // data file.
                    bPromptDefault |= att.CodingMethod == AttributeCodingMethod.Linear ||
                                      att.CodingMethod == AttributeCodingMethod.UserSpecified;
                    bPromptUserSpecifed |= att.CodingMethod == AttributeCodingMethod.UserSpecified;
                }

                // Ok to save without warning the user?
                if (!bPromptDefault && request != null &&
                    request.Request(InterfaceRequestStyle.ErrorMessage, "There are no linear or user-specified attributes, so there is no need to create a VAL file.  Do you wish to continue?",
                    "Create VAL File", InterfaceRequestOptions.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    // With no request channel the question is never asked, and the file is written
                    // anyway.
                    return;
                }

                // Warn the usr that at least one attribute is user specified
                if (bPromptUserSpecifed && request != null &&
                    request.Request(InterfaceRequestStyle.ErrorMessage, "One or more attributes have user-specified values.  In order to create the VAL file, the data file must scan the minimum and maximum values for those attributes.  These two values will then be used in the VAL output.  Do you wish to continue?",
                    "Create VAL File", InterfaceRequestOptions.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }

                // Show what we're doing
                ChoiceDataFile dataFile = null;
                // From here on, status is used without a null test, unlike request.
                status.SetMessage("Creating VAL file, please wait...");

                // Create the VAL file
                List<VALFileExport.VALFileInfo> list = new List<VALFileExport.VALFileInfo>();
                for (int iAtt = 0; iAtt < oAttributeTable.AttributeCount; iAtt++)
                {
                    Attribute att = oAttributeTable[iAtt];
                    switch (att.CodingMethod)
                    {
                        case BRASATEC.Data.ConjointAttributes.AttributeCodingMethod.PartWorth:
                            {
                                VALFileExport.VALFileInfo info = new VALFileExport.VALFileInfo();
                                info.Label = att.Label;
                                info.Values = new double[att.LevelCount];
                                // Part-worth attributes export level positions rather than stored
                                // values; for example, three levels give 1, 2, 3.
                                for (int iLev = 0; iLev < att.LevelCount; iLev++)
                                    info.Values[iLev] = iLev + 1;
                                list.Add(info);
                            }
                            break;
                        case BRASATEC.Data.ConjointAttributes.AttributeCodingMethod.Linear:
                            {
                                VALFileExport.VALFileInfo info = new VALFileExport.VALFileInfo();
                                info.Label = att.Label;
                                info.Values = new double[att.LevelCount];
                                // Linear attributes export the stored level values, so those
                                // values must be set for the output to be meaningful.
                                for (int iLev = 0; iLev < att.LevelCount; iLev++)
                                    info.Values[iLev] = att[iLev].Value;
                                list.Add(info);
                            }
                            break;
                        case BRASATEC.Data.ConjointAttributes.AttributeCodingMethod.UserSpecified:
                            {
                                // Show what we're doing
                                if (dataFile == null)
                                {
                                    // The data file is opened on the first user-specified
                                    // attribute and is closed and cleared after each one. A second
                                    // such attribute therefore reopens and rereads it.
                                    dataFile = new ChoiceDataFile(strDataFile);
                                    dataFile.Read((IProgressMeter)status);
                                }

                                // Try to find the min and max non-None levels
                                double dMin = Double.MaxValue;
                                // The scan starts at the extremes, so the first concept value seen
                                // becomes both min and max. If no concept is scanned at all, the
                                // pair stays at Double.MaxValue and Double.MinValue.
                                double dMax = Double.MinValue;
                                foreach (CBCRespondent respondent in dataFile.Respondents)
                                {
                                    foreach (ChoiceTask task in respondent.Tasks)
                                    {
                                        // When a None option is present, the last concept of the
                                        // task is left out of the scan. With 4 concepts and None
                                        // present, concepts 0..2 are read.
                                        int iNumConcepts = task.NumConcepts;
                                        if (task.NoneOption == ChoiceTaskNoneOption.Present)
                                            iNumConcepts--;

                                        for (int iConcept = 0; iConcept < iNumConcepts; iConcept++)
                                        {
                                            // The attribute's table index doubles as its column in
                                            // the concept matrix, so table order must match the
                                            // data file's column order.
                                            dMin = Math.Min(dMin, task.Concepts[iConcept, iAtt]);
                                            dMax = Math.Max(dMax, task.Concepts[iConcept, iAtt]);
                                        }
                                    }
                                }
    
                                VALFileExport.VALFileInfo info = new VALFileExport.VALFileInfo();
                                info.Label = att.Label;
                                // A user-specified attribute always exports exactly two values,
                                // min then max, whatever its level count.
                                info.Values = new double[2];
                                info.Values[0] = dMin;
                                info.Values[1] = dMax;
                                list.Add(info);

                                // Close the data file
                                dataFile.Close();
                                dataFile = null;
                            }
                            break;
                        case BRASATEC.Data.ConjointAttributes.AttributeCodingMethod.Exclude:
                            {
                                VALFileExport.VALFileInfo info = new VALFileExport.VALFileInfo();
                                info.Label = att.Label;
                                info.Values = new double[att.LevelCount];
                                // Excluded attributes still get an entry, so that entry positions
                                // keep matching table positions.
                                for (int iLev = 0; iLev < att.LevelCount; iLev++)
                                    info.Values[iLev] = iLev + 1;
                                list.Add(info);
                            }
                            break;
                    }
                }

                // Write the file
                string strFile = Path.ChangeExtension(strProjectFile, ".val");
                // The output path is the project path with a .val extension; shoes.lclass gives
                // shoes.val.
                VALFileExport.Write(strFile, list);

                // Report completion
                if (request != null)
                    request.Request(InterfaceRequestStyle.ErrorMessage, "The file '" + strFile + "' was written successfully.",
                        "Create VAL File", InterfaceRequestOptions.Ok);
            }
            catch
            {
                // Report failure
                if (request != null)
                    request.Request(InterfaceRequestStyle.ErrorMessage, "There was an error creating the VAL file.  Please check the project or data file for errors.",
                        "Create VAL File", InterfaceRequestOptions.Ok);
            }

            // Restore the default message
            status.RestoreDefaultMessage();
        }

        #endregion

        #region Error checking

        /// <summary>
        /// Runs every check in a fixed order and adds each finding to the list without stopping
        /// early, so the caller sees all problems at once. Entries added without a type carry
        /// 'Error:' text; warnings are added with ErrorQueryType.Warning. The order is: data file,
        /// attributes, interactions, parameter count, tasks, settings, constraints, filters, seed,
        /// then the unsaved state.
        /// </summary>
        public IEnumerable<IErrorQueryInfo> QueryErrors(object obj = null)
        {
            ErrorQueryList list = new ErrorQueryList();

            // Check out the input data file
            if (strDataFile == String.Empty)
                list.Add("Error: No data file has been specified.");
            else if (!File.Exists(strDataFile))
                list.Add("Error: The data file does not exist.");
            else
            {
                bool bDataExt = false;
                foreach (string strDataExt in DATA_EXTS)
                {
                    // Both sides are lower-cased, so SHOES.CHO is accepted just like shoes.cho.
                    if (strDataFile.ToLower().EndsWith(strDataExt.ToLower()))
                    {
                        bDataExt = true;
                        break;
                    }
                }
                if (!bDataExt)
                    list.Add(String.Format("Error: The data file requires one of the following extensions: {0}",
                        String.Join("; ", DATA_EXTS)));
            }

            // Check out the attribute table
            if (oAttributeTable.AttributeCount > 1000)
                list.Add("Error: There are more attributes than your license allows.");
            else if (oAttributeTable.AttributeCount > 0)
            {
                // User-specified and excluded attributes need no level checks. Part-worth needs
                // 2..1000 levels, and linear additionally needs its level values set; each
                // attribute reports only its first failing rule.
                foreach (Attribute att in oAttributeTable.Attributes)
                {
                    switch (att.CodingMethod)
                    {
                        case AttributeCodingMethod.UserSpecified:
                            continue;
                        case AttributeCodingMethod.Exclude:
                            continue;
                        case AttributeCodingMethod.PartWorth:
                            if (att.LevelCount < 2)
                                list.Add(String.Format("Error: '{0}' [Part Worth] requires at least two levels to be defined.", att.Label));
                            else if (att.LevelCount > 1000)
                                list.Add(String.Format("Error: '{0}' [Part Worth] has more levels than your license allows.", att.Label));
                            continue;
                        case AttributeCodingMethod.Linear:
                            if (att.LevelCount < 2)
                                list.Add(String.Format("Error: '{0}' [Linear] requires at least two levels to be defined.", att.Label));
                            else if (att.LevelCount > 1000)
                                list.Add(String.Format("Error: '{0}' [Linear] has more levels than your license allows.", att.Label));
                            else if (!att.LevelValuesInitialized)
                                list.Add(String.Format("Error: '{0}' [Linear] requires the level values to be defined.", att.Label));
                            continue;
                    }
                }
            }
            else
                list.Add("Error: There are no defined attributes.");

            // Check out the interactions
            for (int iIAtt = 0; iIAtt < oAttributeTable.InteractionCount; iIAtt++)
            {
                AttributeInteraction interaction = oAttributeTable.Interactions[iIAtt];
                // Interaction attributes are checked as 0-based table indexes. An out-of-range or
                // excluded attribute produces a warning naming the 1-based interaction number, not
                // an error.
                if (interaction.Attribute1 < 0 || interaction.Attribute1 >= oAttributeTable.AttributeCount || 
                    interaction.Attribute2 < 0 || interaction.Attribute2 >= oAttributeTable.AttributeCount)
                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring interaction #{0} because one of the  " +
                        "attributes does not exist.", iIAtt+1));
                else if (oAttributeTable[interaction.Attribute1].CodingMethod == AttributeCodingMethod.Exclude)
                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring interaction #{0} because one of the attributes is excluded.", iIAtt + 1));
                else if (oAttributeTable[interaction.Attribute2].CodingMethod == AttributeCodingMethod.Exclude)
                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring interaction #{0} because one of the attributes is excluded.", iIAtt + 1));
            }

            // Make a count of the parameters
            {
                // The parameter count is the table's variable count plus one when the data file
                // has a None option; for example, 7 variables with None give 8. The zero test
                // looks at the variable count alone.
                int iParamCount = oAttributeTable.VariableCount;
                if (ChoiceDataFile.GetQuickNoneOption(strDataFile) != ChoiceTaskNoneOption.NotPresent)
                    iParamCount++;

                if (oAttributeTable.VariableCount == 0)
                    list.Add("Error: The number of parameters to estimate is zero.");
                else if (iParamCount > 1000)
                    list.Add("Error: The number of parameters to estimate is more than your license allows.");
            }

            // Task list
            if (oTaskList.TaskCount > 1000)
                list.Add("Error: There are more tasks than your license allows.");
            else if (oTaskList.TaskCount > 0)
            {
                // Make sure something is to be included
                if (oTaskList.IncludedTaskCount == 0)
                    list.Add("Error: All tasks have been excluded from analysis.");
                else
                {
                    // Check for fixed tasks
                    foreach (ChoiceTaskList.ChoiceTaskListItem task in oTaskList.Tasks)
                        if (task.IncludeTask && task.TaskType == ChoiceTaskType.Fixed)
                            list.Add(ErrorQueryType.Warning, String.Format("Warning: A fixed choice task '{0}' is included in the estimation.", task.TaskLabel));
                }
            }
            else
                list.Add("Error: There are no defined tasks.");

            // Estimation settings
            if (!iMinGroups.Valid)
                list.Add(String.Format("Error: The 'Minimum number of groups' ({0}) must be between {1} and {2}.",
                    iMinGroups.Value, iMinGroups.Min, iMinGroups.Max));
            // Each bound is tested on its own, then the two are compared. MinGroups 5 with
            // MaxGroups 3 yields only the ordering error, because both lie within 1..30.
            if (!iMaxGroups.Valid)
                list.Add(String.Format("Error: The 'Maximum number of groups' ({0}) must be between {1} and {2}.",
                    iMaxGroups.Value, iMaxGroups.Min, iMaxGroups.Max));
            if (iMaxGroups.Value < iMinGroups.Value)
                list.Add(String.Format("Error: The 'Maximum number of groups' ({0}) must be greater than or equal to the 'Minimum number of groups' ({1}).",
                    iMaxGroups.Value, iMinGroups.Value));
            if (!iNumReplications.Valid)
                list.Add(String.Format("Error: The 'Number of replications for each solution' ({0}) must be between {1} and {2}.",
                    iNumReplications.Value, iNumReplications.Min, iNumReplications.Max));
            if (!iMaxIterations.Valid)
                list.Add(String.Format("Error: The 'Maximum number of iterations' ({0}) must be between {1} and {2}.",
                    iMaxIterations.Value, iMaxIterations.Min, iMaxIterations.Max));
            if (!dConvergenceLimit.Valid)
                list.Add(String.Format("Error: The 'Convergence limit for log likelihood' ({0}) must be between {1} and {2}.",
                    dConvergenceLimit.Value, dConvergenceLimit.Min, dConvergenceLimit.Max));
            if (!dTaskWeight.Valid)
                list.Add(String.Format("Error: The 'Total task weight' ({0}) must be between {1} and {2}.",
                    dTaskWeight.Value, dTaskWeight.Min, dTaskWeight.Max));

            // Check constraints
            if (oConstraintList.Enabled)
            {
                // Enabling constraints without defining any is only a warning.
                if (oConstraintList.ConstraintCount == 0)
                    list.Add(ErrorQueryType.Warning, "Warning: Constraints are enabled, but will be ignored because none are defined.");

                // Check out the constraints
                for (int iCon = 0; iCon < oConstraintList.ConstraintCount; iCon++)
                {
                    switch (oConstraintList[iCon].Type)
                    {
                        case ConstraintType.Level:
                            {
                                LevelConstraint con = oConstraintList[iCon] as LevelConstraint;
                                // Stored constraint numbers are 1-based, hence the -1 before
                                // comparing with table indexes. The checks run from existence,
                                // through exclusion, to coding, and each constraint reports only
                                // the first one that fails. Level constraints need a part-worth
                                // attribute.
                                if (con.Attribute - 1 < 0 || con.Attribute - 1 >= oAttributeTable.AttributeCount)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because " +
                                        "the attribute does not exist.", iCon + 1));
                                else if (con.Level1 - 1 < 0 || con.Level1 - 1 >= oAttributeTable[con.Attribute - 1].LevelCount ||
                                    con.Level2 - 1 < 0 || con.Level2 - 1 >= oAttributeTable[con.Attribute - 1].LevelCount)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because " +
                                        "one of the levels does not exist.", iCon + 1));
                                else if (oAttributeTable[con.Attribute - 1].CodingMethod == AttributeCodingMethod.Exclude)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because the attribute is excluded.", iCon + 1));
                                else if (oAttributeTable[con.Attribute - 1].CodingMethod != AttributeCodingMethod.PartWorth)
                                    list.Add(String.Format("Error: Constraint #{0} is not compatible with the attribute coding method (Linear/User-specified).", iCon + 1));
                            }
                            break;
                        case ConstraintType.LinearZero:
                            {
                                LinearZeroConstraint con = oConstraintList[iCon] as LinearZeroConstraint;
                                // A linear-zero constraint needs an attribute that is not
                                // part-worth, the opposite rule from level constraints. Missing
                                // and excluded attributes give warnings; a part-worth attribute
                                // gives an error.
                                if (con.Attribute - 1 < 0 || con.Attribute - 1 >= oAttributeTable.AttributeCount)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because " +
                                        "the attribute does not exist.", iCon + 1));
                                else if (oAttributeTable[con.Attribute - 1].CodingMethod == AttributeCodingMethod.Exclude)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because the attribute is excluded.", iCon + 1));
                                else if (oAttributeTable[con.Attribute - 1].CodingMethod == AttributeCodingMethod.PartWorth)
                                    list.Add(String.Format("Error: Constraint #{0} is not compatible with the attribute coding method (Part Worth).", iCon + 1));
                            }
                            break;
                        case ConstraintType.TwoLinears:
                            {
                                TwoLinearsConstraint con = oConstraintList[iCon] as TwoLinearsConstraint;
                                // Both attributes must exist, be included and be non-part-worth.
                                // Existence and exclusion failures are warnings, while a
                                // part-worth attribute on either side is an error.
                                if (con.Attribute1 - 1 < 0 || con.Attribute1 - 1 >= oAttributeTable.AttributeCount ||
                                    con.Attribute2 - 1 < 0 || con.Attribute2 - 1 >= oAttributeTable.AttributeCount)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because " +
                                        "one of the attributes does not exist.", iCon + 1));
                                else if (oAttributeTable[con.Attribute1 - 1].CodingMethod == AttributeCodingMethod.Exclude)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because one of the attributes is excluded.", iCon + 1));
                                else if (oAttributeTable[con.Attribute2 - 1].CodingMethod == AttributeCodingMethod.Exclude)
                                    list.Add(ErrorQueryType.Warning, String.Format("Warning: Ignoring constraint #{0} because one of the attributes is excluded.", iCon + 1));
                                else if (oAttributeTable[con.Attribute1 - 1].CodingMethod == AttributeCodingMethod.PartWorth)
                                    list.Add(String.Format("Error: Constraint #{0} is not compatible with the attribute coding method (Part Worth).", iCon + 1));
                                else if (oAttributeTable[con.Attribute2 - 1].CodingMethod == AttributeCodingMethod.PartWorth)
                                    list.Add(String.Format("Error: Constraint #{0} is not compatible with the attribute coding method (Part Worth).", iCon + 1));
                            }
                            break;
                    }
                }
            }

            // Check respondent filters
            if (oRespondentFilterList.Enabled && oRespondentFilterList.FilterCount == 0)
                list.Add(ErrorQueryType.Warning, "Warning: Respondent filters are enabled, but will be ignored because none are defined.");

            // Check random seed
            if (!iRandomSeed.Valid)
                list.Add(String.Format("Error: The 'Random seed' ({0}) must be between {1} and {2}.",
                    iRandomSeed.Value, iRandomSeed.Min, iRandomSeed.Max));
            
            // Warning on saving the project
            if (bNeedsSave)
                list.Add(ErrorQueryType.Warning, "Warning: The project has not been saved.");

            // Return the error list...
            return list;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Static access to the constants for callers that hold no instance.
        /// </summary>
        public static string FileExtension { get { return FILE_EXT; } }
        public static string FileFilter { get { return FILE_FILTER; } }
        public static string DataFileFilter { get { return DATA_FILTER; } }

        /// <summary>
        /// Only the extension changes, so the project lands in the data file's folder; shoes.chs
        /// gives shoes.lclass.
        /// </summary>
        public static string CreateProjectFileName(string strChoiceFile)
        {
            // Just change the extension to be lclass
            return Path.ChangeExtension(strChoiceFile, LClassProject.FILE_EXT);
        }

        /// <summary>
        /// Import either returns true or throws. In practice this returns a project or lets the
        /// exception through, rather than returning null.
        /// </summary>
        public static ILClassProject Create(string[] astrFiles, bool bAddBakExtensions, IProgressMeter IProgress)
        {
            LClassProject prj = new LClassProject();
            if (!prj.Import(astrFiles, bAddBakExtensions, IProgress))
                return null;

            return prj;
        }

        /// <summary>
        /// Load also returns true on every path that does not throw, so read failures reach the
        /// caller as exceptions.
        /// </summary>
        public static ILClassProject Open(string strLClassFile)
        {
            LClassProject prj = new LClassProject();
            if (!prj.Load(strLClassFile))
                return null;

            return prj;
        }

        /// <summary>
        /// Runs a full estimation for the project file at strProject, apart from any open instance.
        /// Because it reloads the project from disk, unsaved edits are not used. The stages are:
        /// handshake with the caller through unlock, handshake with the build engine, building a
        /// temporary input file from the project and data, showing the build report, handshake with
        /// the estimation engine, estimating, and writing the result files chosen in the
        /// application settings. A failure at any stage is reported through request when present
        /// and returns false.
        /// </summary>
        public static bool Estimate(string strProject, IRequireUnlock unlock, ILicense license, CoLClassEngineLib.IProgressWindow progress,
            IntPtr ipParentWindowHandle, IStatus status, IInterfaceRequest request, IApplicationSettings appsettings)
        {
            #region Unlock this module
            
            // Don't open the module if we're completely locked
            if (unlock != null)
            {
                // Set up the unlock module
                // ATTENTION! THIS MUST BE CHANGED FOR EACH NEW PRODUCT!!
                UnlockModule oUnlock = new UnlockModule();
                // The unlock object must be initialised and given its module primes before any key
                // is generated or verified.
                oUnlock.Init();
                oUnlock.SetPrimes(ModulePrimes.LClassProject_v4);

                // First unlock
                int[] aKey = null;
                // A two-phase exchange with the caller. The caller's A key is verified and
                // answered with this module's A key; then the caller's B key is verified. Failed
                // verifications are reported back through unlock before returning false.
                unlock.RequestUnlockA(out aKey);
                if (oUnlock.VerifyClientUnlockAKey(aKey))
                {
                    oUnlock.GenerateServerUnlockAKey(out aKey);
                    if (unlock.ReturnUnlockA(true, aKey))
                    {
                        unlock.RequestUnlockB(out aKey);
                        if (oUnlock.VerifyClientUnlockBKey(aKey))
                            unlock.ReturnUnlockB(true);
                        else
                        {
                            // Unlock failed at this level
                            unlock.ReturnUnlockB(false);
                            if (request != null)
                                request.Request(InterfaceRequestStyle.ErrorMessage, "The client could not be validated.", "Module Locked", InterfaceRequestOptions.Help);
                            return false;
                        }
                    }
                    else
                    {
                        // Unlock failed at this level
                        if (request != null)
                            request.Request(InterfaceRequestStyle.ErrorMessage, "The client rejected the connection to this module.  The client may be newer than this module.", "Module Locked", InterfaceRequestOptions.Help);
                        return false;
                    }
                }
                else
                {
                    // Unlock failed at this level
                    unlock.ReturnUnlockA(false, null);
                    if (request != null)
                        request.Request(InterfaceRequestStyle.ErrorMessage, "The client could not be validated.", "Module Locked", InterfaceRequestOptions.Help);
                    return false;
                }
            }
            else
            {
                // Module cannot be unlocked
                if (request != null)
                    request.Request(InterfaceRequestStyle.ErrorMessage, "This module is locked.", "Module Locked", InterfaceRequestOptions.Help);
                // A null unlock means the caller offers no handshake, and estimation is refused at
                // once.
                return false;
            }

            #endregion

            #region Unlock the CBCBuild.dll engine

            // Generate build info
            CoCBCBuildLib.ICBCBuild2 oBuild = new CoCBCBuildLib.CBCBuildClass();
            // The roles are reversed for the build engine: this code generates the client keys and
            // verifies the engine's reply. Any failure throws a message that the catch below
            // shows, ending the run before anything is built.
            try
            {
                #region Unlock the engine

                // Set up the dual unlock
                BRASATECUnlockModuleLib.IUnlockModule oCheckAccess = oBuild as BRASATECUnlockModuleLib.IUnlockModule;

                BRASATEC.Application.Licensing.UnlockModule unlockModule = new BRASATEC.Application.Licensing.UnlockModule();
                unlockModule.Init();
                unlockModule.SetPrimes(ModulePrimes.CBCBuild_v4);

                // First unlock
                int[] aUnlockKey = null;
                unlockModule.GenerateClientUnlockAKey(out aUnlockKey);
                if (oCheckAccess.UnlockA(ref aUnlockKey))
                {
                    if (unlockModule.VerifyServerUnlockAKey(aUnlockKey))
                    {
                        // Second unlock
                        unlockModule.GenerateClientUnlockBKey(out aUnlockKey);
                        if (!oCheckAccess.UnlockB(ref aUnlockKey))
                            throw new Exception("The build module could not be unlocked.  Please make sure the module is the correct version.");
                    }
                    else
                        throw new Exception("The build module could not be unlocked.  Please make sure the module is the correct version.");
                }
                else
                    throw new Exception("The build module could not be unlocked.  Please make sure the module is the correct version.");

                #endregion
            }
            catch (Exception e)
            {
                if (request != null)
                    request.Request(InterfaceRequestStyle.ErrorMessage, e.Message, "Build engine creation error", InterfaceRequestOptions.Help);
                return false;
            }

            #endregion

            // Continue to estimate
            StringBuilder sbReport = new StringBuilder();

            // Generate a choice file for the build
            string strBuildPath = Path.GetTempFileName();

            // Keep track of a CBC file info
            LClassProject oProject = null;
            // The None option is kept outside the try, so the result writers can still use it
            // after the data file has been closed.
            ChoiceTaskNoneOption enumNoneOption = ChoiceTaskNoneOption.NotPresent;
            ChoiceDataFile oChoiceFile = null;

            try
            {
                oProject = new LClassProject();

                // Read the project
                if (!File.Exists(strProject))
                    throw new Exception("The project file '" + strProject + "' does not exist.");
                // A new instance loaded from disk, so this run sees only what was last saved.
                oProject.Load(strProject);

                // Data file must exist
                if (!File.Exists(oProject.strDataFile))
                    throw new Exception("The data file '" + oProject.strDataFile + "' does not exist.");

                // Add some information to the log
                sbReport.AppendFormat("\n\nLatent Class Build Process ({0})\n=====================================================\nData File: {1}\n\n",
                    DateTime.Now, oProject.strDataFile);

                // Attributes
                if (status != null) status.SetMessage("Building attributes...");
                // The report is plain text in fixed-width columns and is shown to the user before
                // estimation.
                sbReport.Append("Attribute              Coding           Levels\n-----------------------------------------------------\n");
                for (int iAtt = 0; iAtt < oProject.oAttributeTable.AttributeCount; iAtt++)
                {
                    Attribute att = oProject.oAttributeTable[iAtt];
                    oBuild.AddAttribute(att.Label, att.CodingMethod, att.RankOrder);

                    // The label is padded and cut to exactly 20 characters so the coding column
                    // lines up. A 25-character label loses its last 5 characters in the report
                    // only.
                    sbReport.Append(att.Label.PadRight(20).Substring(0, 20));
                    switch (att.CodingMethod)
                    {
                        case AttributeCodingMethod.PartWorth: sbReport.AppendFormat("   Part Worth       {0}\n", att.LevelCount); break;
                        case AttributeCodingMethod.Linear: sbReport.Append("   Linear           N/A (Values centered)\n"); break;
                        case AttributeCodingMethod.UserSpecified: sbReport.Append("   User-specified   N/A\n"); break;
                        case AttributeCodingMethod.Exclude: sbReport.Append("   Excluded         N/A\n"); break;
                    }

                    // Don't add the levels from a user-specified attribute
                    if (att.CodingMethod != AttributeCodingMethod.UserSpecified)
                    {
                        // User-specified attributes send no levels to the build engine. Every
                        // other attribute sends each level's label and value under its 16-bit
                        // table index.
                        foreach (AttributeLevel level in att.Levels)
                            oBuild.AddAttributeLevel(Convert.ToInt16(iAtt), level.Label, level.Value);
                    }
                }

                // Interactions
                if (status != null && oProject.oAttributeTable.InteractionCount > 0)
                    status.SetMessage("Building attribute interactions...");
                foreach (AttributeInteraction interaction in oProject.oAttributeTable.Interactions)
                {
                    // Indexes are narrowed to 16 bits. Convert.ToInt16 throws for values beyond
                    // that range, and the catch reports this as a build error.
                    oBuild.AddInteraction(Convert.ToInt16(interaction.Attribute1), Convert.ToInt16(interaction.Attribute2));
                    sbReport.AppendFormat("'{0}' interacts with '{1}'\n",
                        oProject.oAttributeTable[interaction.Attribute1].Label,
                        oProject.oAttributeTable[interaction.Attribute2].Label);
                }

                // Prepare the data file
                if (status != null) status.SetMessage("Preparing data file...");
                oChoiceFile = new ChoiceDataFile(oProject.strDataFile);
                oChoiceFile.Read((IProgressMeter)status);
                enumNoneOption = oChoiceFile.NoneOption;

                // Calculate the number of parameters
                int iParamCount = oProject.oAttributeTable.VariableCount;
                // None adds one parameter only when None estimation is on and the data has a None
                // option; 12 variables plus None give 13.
                if (oProject.bEstimateNoneIfPresent && oChoiceFile.NoneOption != ChoiceTaskNoneOption.NotPresent)
                {
                    iParamCount++;
                    sbReport.AppendFormat("\nThe number of parameters to be estimated (including 'None') is {0}.\n",
                        iParamCount);
                }
                else
                    sbReport.AppendFormat("\nThe number of parameters to be estimated is {0}.\n",
                        iParamCount);

                // Respondent filters
                if (oProject.oRespondentFilterList.Enabled)
                {
                    sbReport.Append("\nRespondent Filters\n-----------------------------------------------------\n");

                    if (status != null) status.SetMessage("Building respondent filters...");
                    foreach (RespondentFilter filter in oProject.oRespondentFilterList.Filters)
                    {
                        // Filters go to the build engine in list order with their variable numbers
                        // unchanged. The switch only formats the report line.
                        oBuild.AddRespondentFilter(filter.Variable, filter.Comparator, filter.CompareValue);

                        switch (filter.Comparator)
                        {
                            case RespondentFilterComparator.Equal: sbReport.AppendFormat("(Variable {0}) = {1}\n", filter.Variable, filter.CompareValue); break;
                            case RespondentFilterComparator.NotEqual: sbReport.AppendFormat("(Variable {0}) != {1}\n", filter.Variable, filter.CompareValue); break;
                            case RespondentFilterComparator.GreaterThan: sbReport.AppendFormat("(Variable {0}) > {1}\n", filter.Variable, filter.CompareValue); break;
                            case RespondentFilterComparator.GreaterThanOrEqual: sbReport.AppendFormat("(Variable {0}) >= {1}\n", filter.Variable, filter.CompareValue); break;
                            case RespondentFilterComparator.LessThan: sbReport.AppendFormat("(Variable {0}) < {1}\n", filter.Variable, filter.CompareValue); break;
                            case RespondentFilterComparator.LessThanOrEqual: sbReport.AppendFormat("(Variable {0}) <= {1}\n", filter.Variable, filter.CompareValue); break;
                        }
                    }
                }

                // Task list
                if (oProject.oTaskList.TaskCount != oProject.oTaskList.IncludedTaskCount)
                {
                    sbReport.Append("\nIncluded Tasks\n-----------------------------------------------------\n");

                    if (status != null) status.SetMessage("Building task list...");
                    foreach (ChoiceTaskList.ChoiceTaskListItem task in oProject.oTaskList.Tasks)
                    {
                        if (task.IncludeTask)
                            sbReport.AppendFormat("{0}\n", task.TaskLabel);
                    }
                }
                else
                    sbReport.Append("\nAll tasks are included in estimation.\n");

                #region Set global estimation attributes
                
                // The task weight applies only to constant-sum data. Otherwise the engine gets 1,
                // so a stored weight of 7 is ignored for ordinary choice data.
                if (status != null) status.SetMessage("Preparing project data...");
                oBuild.SetNoneOption(oChoiceFile.NoneOption, oProject.bEstimateNoneIfPresent);
                oBuild.SetTaskWeight(oProject.IsConstantSumData() ? oProject.dTaskWeight.Value : 1);
                oBuild.SetVariableCoding(CoCBCBuildLib.ENUM_VARIABLE_CODING.ENUM_VARIABLE_CODING_0);

                // Write the build options
                MemoryFile oBuildFile = new MemoryFile();

                // The options buffer carries no field names, so values are identified only by
                // their order. Any change to the count, type or order of Write calls changes the
                // layout passed to SetEngineInfo. The first value is 256 * 1024 = 262144.
                oBuildFile.Write(256 * 1024);  // Sync buffer size

                // A run title followed by the project path with its extension removed.
                oBuildFile.Write("Estimate - " + oProject.GetProjectFileName());
                oBuildFile.Write(Path.ChangeExtension(oProject.GetProjectFileName(), null));

                // Demo licences override the group range to start at 1 and end at no more than 3;
                // a project asking for 2..5 runs 1..3.
                if (license.LicenseType != LicenseTypes.Demo)
                {
                    oBuildFile.Write(oProject.iMinGroups);
                    oBuildFile.Write(oProject.iMaxGroups);
                }
                else
                {
                    oBuildFile.Write(1);
                    oBuildFile.Write(Math.Min(oProject.iMaxGroups.Value, 3));
                }

                oBuildFile.Write(oProject.iNumReplications);
                oBuildFile.Write(oProject.iMaxIterations);
                oBuildFile.Write(oProject.dConvergenceLimit);
                oBuildFile.Write(oProject.bEstimateNoneIfPresent);
                // The same constant-sum rule as SetTaskWeight above, written again into the
                // options buffer.
                oBuildFile.Write(oProject.IsConstantSumData() ? oProject.dTaskWeight.Value : 1);

                // Constraints go out as a 16-bit count followed by one record per constraint: its
                // type, then 0-based fields whose number depends on the type (three for level, two
                // for linear-zero, three for two-linears). A disabled or empty list writes a count
                // of 0 and no records.
                if (oProject.oConstraintList.Enabled && oProject.oConstraintList.ConstraintCount > 0)
                {
                    oBuildFile.Write(Convert.ToInt16(oProject.oConstraintList.ConstraintCount));
                    for (int iCon = 0; iCon < oProject.oConstraintList.ConstraintCount; iCon++)
                    {
                        oBuildFile.Write(Convert.ToInt16(oProject.oConstraintList[iCon].Type));
                        switch (oProject.oConstraintList[iCon].Type)
                        {
                            case ConstraintType.Level:
                                {
                                    LevelConstraint con = oProject.oConstraintList[iCon] as LevelConstraint;
                                    oBuildFile.Write(Convert.ToInt16(con.Attribute - 1));
                                    oBuildFile.Write(Convert.ToInt16(con.Level1 - 1));
                                    oBuildFile.Write(Convert.ToInt16(con.Level2 - 1));
                                }
                                break;
                            case ConstraintType.LinearZero:
                                {
                                    LinearZeroConstraint con = oProject.oConstraintList[iCon] as LinearZeroConstraint;
                                    oBuildFile.Write(Convert.ToInt16(con.Attribute - 1));
                                    oBuildFile.Write(Convert.ToInt16(con.Comparator));
                                }
                                break;
                            case ConstraintType.TwoLinears:
                                {
                                    TwoLinearsConstraint con = oProject.oConstraintList[iCon] as TwoLinearsConstraint;
                                    oBuildFile.Write(Convert.ToInt16(con.Attribute1 - 1));
                                    oBuildFile.Write(Convert.ToInt16(con.Comparator));
                                    oBuildFile.Write(Convert.ToInt16(con.Attribute2 - 1));
                                }
                                break;
                        }
                    }
                }
                else
                    oBuildFile.Write(Convert.ToInt16(0));

                // The four report flags and the seed follow in fixed order, each converted through
                // its setting struct.
                oBuildFile.Write(oProject.bUseRespondentWeights);
                oBuildFile.Write(oProject.bReportStandardErrors);
                oBuildFile.Write(oProject.bTabulateSolutions);
                oBuildFile.Write(oProject.bDisplayRescaledUtils);
                oBuildFile.Write(oProject.iRandomSeed);

                // True when no progress window was supplied.
                oBuildFile.Write(progress == null);

                // Write the file options and memory manager directly from the application settings
                BRASATEC.Application.IOptionalFiles oFiles = (BRASATEC.Application.IOptionalFiles)appsettings;
                // File option flags are written in the order FileOptions.Values yields them, with
                // no names and no count in front.
                foreach (bool bOption in oFiles.FileOptions.Values)
                    oBuildFile.Write(bOption);

                BRASATEC.Application.IMemoryManagement oMemory = (BRASATEC.Application.IMemoryManagement)appsettings;
                // The memory scheme is written as a 16-bit value. Manual sizes follow only for the
                // Manual scheme, so the buffer's length depends on that choice.
                oBuildFile.Write(Convert.ToInt16(oMemory.MemoryScheme));
                if (oMemory.MemoryScheme == BRASATEC.Application.MemoryManagementScheme.Manual)
                {
                    int[] aMemory = oMemory.GetManualSizes(oMemory.ManualSizeList);
                    foreach (int iMemory in aMemory)
                        oBuildFile.Write(iMemory);
                }

                // Read the data to the output buffer
                byte[] aOptions = oBuildFile.BufferContents;

                // Set up the engine
                oBuild.SetEngineInfo(CoCBCBuildLib.ENUM_ENGINE_SIGNATURE.ENUM_ENGINE_SIGNATURE_CB3, ref aOptions);

                // Start the build
                oBuild.StartBuild(strBuildPath);

                #endregion

                #region Prepare respondents

                // Respondent count
                int iRespCount = oChoiceFile.Respondents.Count;

                // Limit academic respondent count
                if (license.LicenseType == LicenseTypes.Academic)
                {
                    // Academic licences cap the run at the first 250 respondents in file order;
                    // 400 respondents build only the first 250.
                    sbReport.AppendFormat("\nAcademic licenses are limited to {0} respondents.\n", 250);
                    iRespCount = Math.Min(iRespCount, 250);
                }

                // Limit demo respondent count
                if (license.LicenseType == LicenseTypes.Demo)
                {
                    // Demo mode caps the run at the first 50 respondents and notes the group limit
                    // set earlier.
                    sbReport.AppendFormat("\nDemonstration mode is limited to {0} respondents.", 50);
                    sbReport.AppendFormat("\nDemonstration mode only calculates solutions from 1 to {0} groups.\n", 3);
                    iRespCount = Math.Min(iRespCount, 50);
                }

                // Process each respondent
                string strMsg = String.Empty;
                for (int iResp = 0; iResp < iRespCount; iResp++)
                {
                    // Respondents are taken in file order, up to the capped count.
                    CBCRespondent respondent = oChoiceFile.Respondents[iResp];

                    // Get demographic info
                    double[] aDemos = respondent.Demographics != null ? respondent.Demographics : new double[0];

                    // Check weights
                    double dWeight = 1;
                    // The weight defaults to 1. With weights on, variable n reads demographic n-1,
                    // so variable 2 of demographics [5, 0.8] gives 0.8; an out-of-range number
                    // adds a note and keeps 1.
                    if (oProject.bUseRespondentWeights)
                    {
                        if (oProject.iWeightingVariable >= 1 && oProject.iWeightingVariable <= aDemos.Length)
                            dWeight = aDemos[oProject.iWeightingVariable - 1];
                        else
                            sbReport.AppendFormat("\nCould not find weighting variable for respondent {0}.  Defaulting to 1.0.", respondent.RespondentNumber);
                    }

                    // The respondent is announced with the number of included tasks. If the engine
                    // refuses, its message is appended and the respondent is skipped, while the
                    // build continues.
                    if (oBuild.PrepRespondentEx(respondent.RespondentNumber, dWeight, ref aDemos,
                        Convert.ToInt16(oProject.oTaskList.IncludedTaskCount), out strMsg))
                    {
                        if (status != null)
                            status.SetMessage(String.Format("Building respondent {0} ({1}/{2})...",
                                respondent.RespondentNumber, (iResp + 1), oChoiceFile.Respondents.Count));

                        // Add the tasks
                        if (respondent.NumTasks > oProject.oTaskList.TaskCount)
                            throw new Exception("A respondent has more tasks than are found in the task filter.  Please rebuild the task filter before continuing.");
                        else
                        {
                            // Respondent task i is governed by task list entry i. A respondent
                            // with more tasks than the list stops the whole build with an
                            // exception, while fewer tasks simply leave later entries unused.
                            for (int iTask = 0; iTask < respondent.NumTasks; iTask++)
                            {
                                ChoiceTask task = respondent.Tasks[iTask];

                                // Add task
                                if (oProject.oTaskList[iTask].IncludeTask)
                                {
                                    // Concepts are flattened concept by concept. With 4 attributes
                                    // per concept, entry [1, 2] lands at 1 * 4 + 2 = 6.
                                    double[] flatC = new double[task.NumConcepts * task.NumAttsPerConcept];
                                    int iFlat = 0;
                                    for (int iCon = 0; iCon < task.NumConcepts; iCon++)
                                        for (int iAtt = 0; iAtt < task.NumAttsPerConcept; iAtt++)
                                            flatC[iFlat++] = task.Concepts[iCon, iAtt];

                                    double[] responses = task.Responses;
                                    // A refused task adds the engine's message to the report
                                    // without stopping the respondent or the build.
                                    if (!oBuild.PrepTask(Convert.ToInt16(task.NumConcepts), Convert.ToInt16(task.NumAttsPerConcept), task.NoneOption, ref flatC, ref responses, task.DualResponseChoice, out strMsg))
                                        sbReport.AppendFormat("\n\n{0}", strMsg);
                                }
                            }
                        }

                        // Done 
                        if (!oBuild.AddRespondent(out strMsg))
                            sbReport.AppendFormat("\n\n{0}", strMsg);
                    }
                    else
                        sbReport.Append(strMsg);
                }
                
                #endregion

                #region Finish the build process

                // End the build
                int iErrors = 0;
                int iWarnings = 0;
                // EndBuild returns the engine's message together with error and warning counts;
                // either count above zero marks the build bad.
                strMsg = oBuild.EndBuild(out iErrors, out iWarnings);

                // Close the choice file
                oChoiceFile.Close();

                // Report the build results
                bool bBad = false;
                // The build report is marked bad when there are errors or warnings. A bad report
                // offers OK/Cancel; otherwise only Help.
                if (iErrors > 0 || iWarnings > 0)
                {
                    // Show the report
                    sbReport.Append(strMsg);

                    // Warning
                    if (!oFiles.GetFileOption("log"))
                        sbReport.Append("*Warning: Writing to log file has been turned off.");

                    // Don't estimate!
                    bBad = true;
                }

                // With a request channel the report is always shown, and Cancel is offered only
                // for a bad build. Without one, a bad build stops on its own. Both stops delete
                // the temporary build file and return false.
                if (request != null)
                {
                    if (status != null) status.SetMessage("Waiting...");

                    if (request.Request(InterfaceRequestStyle.InformationMessage, sbReport.ToString(), "Build Report",
                        bBad ? InterfaceRequestOptions.OkCancel : InterfaceRequestOptions.Help) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        if (status != null) status.RestoreDefaultMessage();
                        // Deletion failures are ignored, so a locked temporary file does not hide
                        // the cancellation.
                        try { File.Delete(strBuildPath); }
                        catch { }

                        return false;
                    }
                }
                else
                    if (bBad)
                    {
                        if (status != null) status.RestoreDefaultMessage();
                        try { File.Delete(strBuildPath); }
                        catch { }

                        return false;
                    }

                #endregion
            }
            catch (Exception e)
            {
                // Any exception in the build stage closes the data file if it was opened, reports
                // the message and removes the temporary build file.
                if (oChoiceFile != null)
                    oChoiceFile.Close();

                // Report the exception
                if (request != null)
                    request.Request(InterfaceRequestStyle.ErrorMessage, e.Message, "Build error", InterfaceRequestOptions.Help);
                if (status != null) status.RestoreDefaultMessage();
                // Existence is tested first, and any delete failure is swallowed.
                if (File.Exists(strBuildPath)) { try { File.Delete(strBuildPath); } catch { } }

                return false;
            }

            #region Unlock the LClassEngine.dll engine
            
            // Same client-side handshake as for the build engine, now with the estimation engine.
            // Estimation starts only after both phases succeed; each failure throws a message that
            // the catch below shows.
            try
            {
                // Generate the engine
                CoLClassEngineLib.ILClassEngine oEngine = new CoLClassEngineLib.LClassEngineClass();

                // Set up the dual unlock
                BRASATECUnlockModuleLib.IUnlockModule oCheckAccess = oEngine as BRASATECUnlockModuleLib.IUnlockModule;

                BRASATEC.Application.Licensing.UnlockModule unlockModule = new BRASATEC.Application.Licensing.UnlockModule();
                unlockModule.Init();
                unlockModule.SetPrimes(ModulePrimes.LClassEngine_v4);

                // First unlock
                int[] aUnlockKey = null;
                unlockModule.GenerateClientUnlockAKey(out aUnlockKey);
                if (oCheckAccess.UnlockA(ref aUnlockKey))
                {
                    if (unlockModule.VerifyServerUnlockAKey(aUnlockKey))
                    {
                        // Second unlock
                        unlockModule.GenerateClientUnlockBKey(out aUnlockKey);
                        // The progress window, when given, is attached to the parent window and
                        // seeded with the build report before estimation starts.
                        if (oCheckAccess.UnlockB(ref aUnlockKey))
                        {
                            // Start an estimation process
                            if (progress != null)
                            {
                                // Set progress parent
                                if (ipParentWindowHandle != IntPtr.Zero)
                                    progress.SetParentWindow((int)ipParentWindowHandle);

                                // Add build info to the log
                                progress.AddMessage(sbReport.ToString().TrimStart() + "\n\n\n", 0);
                            }

                            // Start the estimation
                            if (status != null) status.SetMessage("Estimating...");
                            // Result files are written only when the engine reports success. Each
                            // is named after the project with its own extension, so shoes.lclass
                            // gives shoes.csv, shoes.prob, shoes.lcu and shoes.id, while the pxx
                            // writer receives the bare path without an extension.
                            if (oEngine.Estimate(strBuildPath, progress))
                            {
                                // Optional files
                                BRASATEC.Application.IOptionalFiles oFiles = (BRASATEC.Application.IOptionalFiles)appsettings;
                                CoLClassEngineLib.ILClassResults oResults = (CoLClassEngineLib.ILClassResults)oEngine;
                                if (oFiles.GetFileOption("csv"))
                                    CSVFileExport.Write(Path.ChangeExtension(oProject.GetProjectFileName(), ".csv"), oProject,
                                        enumNoneOption, oResults, request, appsettings.CurrentCulture);
                                if (oFiles.GetFileOption("prob"))
                                    PROBFileExport.Write(Path.ChangeExtension(oProject.GetProjectFileName(), ".prob"), oResults, request, appsettings.CurrentCulture);
                                if (oFiles.GetFileOption("lcu"))
                                    LCUFileExport.Write(Path.ChangeExtension(oProject.GetProjectFileName(), ".lcu"), oProject, enumNoneOption, oResults, request);
                                if (oFiles.GetFileOption("id"))
                                    IDFileExport.Write(Path.ChangeExtension(oProject.GetProjectFileName(), ".id"), oResults, request);
                                // Each optional file is controlled by its own named option in the
                                // application settings, looked up through the same IOptionalFiles
                                // view used when the build options were written.
                                if (oFiles.GetFileOption("pxx"))
                                    PXXFileExport.Write(Path.ChangeExtension(oProject.GetProjectFileName(), null), oResults, request);

                                // We have to update the saved log file with estimation results
                                if (oFiles.GetFileOption("log") && progress != null)
                                    progress.SetFinalReport(Path.ChangeExtension(oProject.GetProjectFileName(), ".log"));
                            }
                        }
                        else
                            throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                    }
                    else
                        throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                }
                else
                    throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }
            catch (Exception e)
            {
                // Report the exception
                if (request != null)
                    request.Request(InterfaceRequestStyle.ErrorMessage, e.Message, "Estimation", InterfaceRequestOptions.Ok);

                // Return failure
                return false;
            }
            finally
            {
                // Runs on success and failure alike: it restores the status message and makes a
                // final attempt to delete the temporary build file, swallowing any error.
                if (status != null) status.RestoreDefaultMessage();
                try { File.Delete(strBuildPath); } catch { }
            }

            #endregion

            // Return success
            return true;
        }

        #endregion
    }
}
