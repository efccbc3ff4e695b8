using System;
using BRASATEC.Data.IO;

using System.IO;
using System.Linq;

namespace LClassWin.LClassProject
{

	/// <summary>
	/// File that holds latent class settings.  This can be any legacy file (*.att, *.con, *.eff, *.par,
	/// *.qal, *.sub, *.val, *.wt).
	/// </summary>
	/// <remarks>
	/// This is the base class for the legacy files.
	/// </remarks>
	internal abstract class ImportFile : IImportFileInfo, IDisposable
	{
        #region Constants
        /// <summary>
        /// Every entry here must match a case in CreateImportFile, or a listed file type could not
        /// be opened.
        /// </summary>
        private static readonly string[] astrOptionalExtensions = { ".con", ".eff", ".par", ".qal", ".sub", ".val", ".wt" };
        private static readonly string[] astrRequiredExtensions = { ".att" };
        #endregion

        #region Member Variables
        protected string strFileName;
		protected TextFileReader filData;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor--default.
		/// </summary>
		public ImportFile()
		{

		}

		/// <summary>
		/// Constructor--opens the specified file.
		/// </summary>
		/// <param name="strFileName">The path to the import file.</param>
		public ImportFile(string strFileName)
		{
			Open(strFileName);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Opens a legacy file and initializes data.
		/// </summary>
		/// <param name="strFileName">The file path to the legacy file.</param>
		public void Open(string strFileName)
		{
			try
			{
				this.strFileName = strFileName;
				// A missing file is silently ignored below and leaves filData null, so the first
				// read in a subclass then throws a NullReferenceException.
				filData = new TextFileReader(this.strFileName);				
			}
			catch (FileNotFoundException)
			{
			}
			catch (Exception)
			{
                // Any other open failure shows a message box and also leaves filData null, so this
                // call must run on a thread that can show UI.
                System.Windows.Forms.MessageBox.Show(string.Format("There was an error opening the file '{0}'.  Please be sure the file exists and is not open in another application.", strFileName), "Unable to open file", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Closes the legacy file.
		/// </summary>
		protected void Close()
		{
			// Each subclass Read calls this at the end, so Read can run only once per open file.
			filData.Close();
			filData = null;
		}

		/// <summary>
		/// Opens a legacy file and returns an object that
		/// represents the opened file.
		/// </summary>
		/// <param name="strFile">
		///  Legacy file to open.
		/// </param>
		/// <returns>
		/// An object that represents the the imported file or null
		/// if the extension of the file is unknown.
		/// </returns>
		public static ImportFile CreateImportFile(string strFile)
		{
            // Lower-cased so file names with upper-case extensions still match the cases below.
            string strExtension = Path.GetExtension(strFile).ToLower();

            switch (strExtension)
            {
                case ".att":
                    return new ATTFile(strFile);
                case ".con":
                    return new CONFile(strFile);
                case ".eff":
                    return new EFFFile(strFile);
                case ".par":
                    return new PARFile(strFile);
                case ".qal":
                    return new QALFile(strFile);
                case ".sub":
                    return new SUBFile(strFile);
                case ".val":
                    return new VALFile(strFile);
                case ".wt":
                    return new WTFile(strFile);

            }

            // An unknown extension returns null rather than throwing, so callers must check the
            // result.
            return null;
		}

		/// <summary>
		/// Returns an a list of all optional legacy file extensions.
		/// </summary>
		/// <returns>
		/// An array containing the list of optional extensions.
		/// </returns>
		public string[] GetOptionalExtensions()
		{
			return astrOptionalExtensions;
		}

        /// <summary>
        /// Returns an a list of all required legacy file extensions.
        /// </summary>
        /// <returns>
        /// An array containing the list of required extensions.
        /// </returns>
        public string[] GetRequiredExtensions()
        {
            return astrRequiredExtensions;
        }

        public void Dispose()
        {
            // Only the reference is dropped; the reader is not closed here, so a file not yet read
            // stays open until it is collected.
            if (filData != null)
            {
                filData = null;
            }

            // Forces a full collection on every dispose, which also finalizes the dropped reader
            // and releases its file.
            System.GC.Collect();
        }

		#endregion
	}

	#region ATTFile
	/// <summary>
	/// ATT legacy file.
	/// </summary>
	internal class ATTFile : ImportFile
	{
		#region Properties
		public BRASATEC.Data.ConjointAttributes.Attribute[] Attributes { get; private set; }
        public ChoiceTaskList TaskList { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Reads the specified file.
        /// </summary>
        /// <param name="strFileName">.att file</param>
        public ATTFile(String strFileName)
		{
            BRASATEC.Data.ConjointAttributes.Attribute attribute;
            BRASATEC.Data.ConjointAttributes.AttributeLevel attributeLevel;
            // Unlike the other types, ATTFile reads through its own reader and never opens
            // filData, so the Open path is not used.
            BRASATEC.Data.ConjointAttributes.LegacyAttributeFileReader reader = BRASATEC.Data.ConjointAttributes.LegacyAttributeFileReader.Open(strFileName);

            // Read attributes from the att file.
            var attributes = new System.Collections.Generic.List<BRASATEC.Data.ConjointAttributes.Attribute>();
            for (int iAtt = 0; iAtt < reader.AttributeInfo.AttributeCount; iAtt++)
            {
                attribute = new BRASATEC.Data.ConjointAttributes.Attribute(
                    reader.AttributeInfo.GetAttributeLabel(iAtt),
                    reader.AttributeInfo.GetAttributeCodingMethod(iAtt),
                    reader.AttributeInfo.GetAttributeRankOrder(iAtt));

                for (int iLev = 0; iLev < reader.AttributeInfo.GetAttributeLevelCount(iAtt); iLev++)
                {
                    attributeLevel = new BRASATEC.Data.ConjointAttributes.AttributeLevel();
                    attributeLevel.Label = reader.AttributeInfo.GetAttributeLevelLabel(iAtt, iLev);
                    // The false argument is passed through unchanged to the level value lookup.
                    attributeLevel.Value = reader.AttributeInfo.GetAttributeLevelValue(iAtt, iLev, false);

                    attribute.AddLevel(attributeLevel);
                }
                attributes.Add(attribute);
            }
            Attributes = attributes.ToArray();
            
            // Read tasklist from att file
            TaskList = new ChoiceTaskList();
            var tasks = reader.TaskListInfo.ToArray();
            // Random tasks in the file map to Random; every other task type becomes Fixed, and the
            // include flag is copied as read.
            Array.ForEach(tasks, i => TaskList.Add(
                    new ChoiceTaskList.ChoiceTaskListItem(i.TaskLabel, i.TaskType == BRASATEC.Data.ConjointAttributes.LegacyAttributeFileReader.TaskListItemType.Random ? ChoiceTaskType.Random : ChoiceTaskType.Fixed, i.IncludeTask)));
		}
		#endregion
	}
	#endregion

	#region CONFile
	/// <summary>
	/// CON legacy file.
	/// </summary>
	internal class CONFile : ImportFile
	{	
		#region Member Variables
		private System.Collections.Generic.List<CONFileInfo> lstConstraints = new System.Collections.Generic.List<CONFileInfo>();
		#endregion

		#region Properties
		public System.Collections.Generic.IEnumerable<CONFileInfo> Constraints
		{
			get
			{
				return lstConstraints;
			}
		}
		#endregion

		#region Constructors
		public CONFile()
		{
			
		}

		public CONFile(string strFileName)
		{
			Open(strFileName);
			Read();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the open legacy file and parses it for data.
		/// </summary>
		public void Read()
		{	
			// Each constraint is three integers taken in order; a file whose token count is not a
			// multiple of three throws on the last partial read.
			while(filData.PeekToken())
			{
				lstConstraints.Add(new CONFileInfo(filData.ReadInt32(),
												  filData.ReadInt32(),
												  filData.ReadInt32()));
			}

			Close();
		}
		#endregion

		#region Structs
		/// <summary>
		/// Structure for the CON file contents.
		/// </summary>
		public struct CONFileInfo
		{
            public int Field1;
            public int Field2;
            public int Field3;

            /// <summary>
            /// Data structure for the CON file.
            /// </summary>
            /// <param name="iField1">Field 1.</param>
            /// <param name="iField2">Field 2.</param>
            /// <param name="iField3">Field 3.</param>
            public CONFileInfo(int iField1, int iField2, int iField3)
			{
				Field1 = iField1;
				Field2 = iField2;
				Field3 = iField3;
			}

		}
		#endregion
	}
	#endregion

	#region EFFFile
	/// <summary>
	/// EFF legacy file.
	/// </summary>
	internal class EFFFile : ImportFile
	{
		#region Member Variables
		private System.Collections.Generic.List<EFFFileInfo> lstMainEffects = new System.Collections.Generic.List<EFFFileInfo>();
        private System.Collections.Generic.List<BRASATEC.Data.ConjointAttributes.AttributeInteraction> lstInteractions = new System.Collections.Generic.List<BRASATEC.Data.ConjointAttributes.AttributeInteraction>();		
		private bool bEstimateNone;
        #endregion

        #region Properties
        public System.Collections.Generic.IEnumerable<EFFFileInfo> MainEffects
        {
            get
            {
                return lstMainEffects;
            }
        }

        public System.Collections.Generic.IEnumerable<BRASATEC.Data.ConjointAttributes.AttributeInteraction> Interactions
        {
            get
            {
                return lstInteractions;
            }
        }

        public bool EstimateNone
		{
			get
			{
				return bEstimateNone;
			}
		}
		#endregion

		#region Constructors
		public EFFFile()
		{
			
		}

		public EFFFile(string strFileName)
		{
			Open(strFileName);
			Read();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the open legacy file and parses it for data.
		/// </summary>
		public void Read()
		{
			// Only the first line holds main effects; a prefix of - marks linear, # marks effects
			// coding, a bare positive number dummy coding, and 0 turns on None estimation.
			string[] astrCols = filData.ReadLine().Split();
			foreach(string col in astrCols)
			{
				if(col.StartsWith("-"))
				{
                    // The attribute number keeps its 1-based value from the file, unlike the
                    // interactions below which are made 0-based.
                    lstMainEffects.Add(new EFFFileInfo(Convert.ToInt32(col.Remove(0, 1)), BRASATEC.Data.ConjointAttributes.AttributeCodingMethod.LINEAR));
				}
				else if(col.StartsWith("#"))
				{
					lstMainEffects.Add(new EFFFileInfo(Convert.ToInt32(col.Remove(0,1)), BRASATEC.Data.ConjointAttributes.AttributeCodingMethod.EFFECTS));

				}
				else if(Convert.ToInt32(col) > 0)
				{
                    lstMainEffects.Add(new EFFFileInfo(Convert.ToInt32(col), BRASATEC.Data.ConjointAttributes.AttributeCodingMethod.DUMMY));
				}
				else if(Convert.ToInt32(col) == 0)
				{
					bEstimateNone = true;
				}
				else
				{
					// Negative numbers without a prefix end the read here, leaving the file open.
					throw new IOException(string.Format("There was an error reading the eff file.  The text '{0}' was not valid.", col));
				}
			}

			while(filData.PeekToken())
			{
                // Subtract 1 from attributes to convert the 1-based legacy indicies
				int iAtt1 = filData.ReadInt32();
				int iAtt2 = filData.ReadInt32();
                // Example: the pair 2 5 in the file becomes the interaction of attributes 1 and 4.
                lstInteractions.Add(new BRASATEC.Data.ConjointAttributes.AttributeInteraction(iAtt1 - 1, iAtt2 - 1));
			}
			Close();
		}
		#endregion

		#region Structs
		/// <summary>
		/// Data structure for the main effects from the EFF file.
		/// </summary>
		public struct EFFFileInfo
		{
            public int Attribute;
            public BRASATEC.Data.ConjointAttributes.AttributeCodingMethod Coding;

            /// <summary>
			/// Data structure for EFF file.
			/// </summary>
            public EFFFileInfo(int iAtt, BRASATEC.Data.ConjointAttributes.AttributeCodingMethod enumCoding)
			{
				Attribute = iAtt;
				Coding = enumCoding;
			}
		}
		#endregion
	}
	#endregion

	#region PARFile
	/// <summary>
	/// PAR legacy file.
	/// </summary>
	internal class PARFile : ImportFile
	{
		#region Nested Types
		public class PARFileInfo
		{
			/// <summary>
			/// These defaults apply only when the object is built; Read overwrites every field, so
			/// a short PAR file throws rather than keeping them.
			/// </summary>
			public int MinGroups = 2;
			public int MaxGroups = 5;
			public bool UseRespondentWeights;
			public bool ReportStandardErrors;
			public bool TabulateSolutions;
			public bool SaveProbabilities = true;
			public bool DisplayRescaledUtils = true;
			public int MaxIterations = 100;
			public double ConvergenceLimit = 0.01;
			public int RandomSeed;
			public int NumReplications = 1;

			public PARFileInfo()
			{
			}
		}
		#endregion
		
		#region Member Variables
		private PARFileInfo oInfo = new PARFileInfo();
		#endregion

		#region Properties
		public PARFileInfo SettingsInfo
		{
			get
			{
				return oInfo;
			}
		}
		#endregion

		#region Constructors
		public PARFile()
		{
			
		}

		public PARFile(string strFileName)
		{
			Open(strFileName);
			Read();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the open legacy file and parses it for data.
		/// </summary>
		public void Read()
		{
			// The field order here must match the file: min and max groups, then five flags,
			// iterations, convergence, seed and replications.
			oInfo.MinGroups = filData.ReadInt32();
			oInfo.MaxGroups = filData.ReadInt32();
			// Any value above zero counts as true, so 0 and negative values both mean false.
			oInfo.UseRespondentWeights = (filData.ReadInt32() > 0);
			oInfo.ReportStandardErrors = (filData.ReadInt32() > 0);
			oInfo.TabulateSolutions = (filData.ReadInt32() > 0);
			oInfo.SaveProbabilities = (filData.ReadInt32() > 0);
			oInfo.DisplayRescaledUtils = (filData.ReadInt32() > 0);
			oInfo.MaxIterations = filData.ReadInt32();
			oInfo.ConvergenceLimit = filData.ReadDouble();
			oInfo.RandomSeed = filData.ReadInt32();
			oInfo.NumReplications = filData.ReadInt32();
			Close();
		}
		#endregion
	}
	#endregion

	#region QALFile
	/// <summary>
	/// QAL legacy file.
	/// </summary>
	internal class QALFile : ImportFile
	{
		#region Member Variables
		private RespondentFilterList oFilterList = new RespondentFilterList();
		#endregion

		#region Properties
		public RespondentFilterList FilterList
		{
			get
			{
				return oFilterList;
			}
		}
		#endregion

		#region Constructors
		public QALFile()
		{
			
		}

		public QALFile(string strFileName)
		{
			Open(strFileName);
			Read();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the open legacy file and parses it for data.
		/// </summary>
		public void Read()
		{
			while (filData.PeekToken())
			{
                string[] filter = filData.ReadLine().Split();
				// Each line must hold variable, operator and value separated by single spaces;
				// lines with another operator are skipped without an error.
				if(filter[1] == "=")
				{
                    // Only =, > and < are recognised, so the other comparators can never come from
                    // a QAL file.
                    oFilterList.Add(new RespondentFilter(Convert.ToInt32(filter[0]), RespondentFilterComparator.Equal, Convert.ToDouble(filter[2])));
				}
				else if(filter[1] == ">")
				{
                    oFilterList.Add(new RespondentFilter(Convert.ToInt32(filter[0]), RespondentFilterComparator.GreaterThan, Convert.ToDouble(filter[2])));
				}
				else if(filter[1] == "<")
				{
                    oFilterList.Add(new RespondentFilter(Convert.ToInt32(filter[0]), RespondentFilterComparator.LessThan, Convert.ToDouble(filter[2])));
				}
			}
			Close();
		}
		#endregion
	}
	#endregion

	#region SUBFile
	/// <summary>
	/// SUB legacy file.
	/// </summary>
	internal class SUBFile : ImportFile
	{
		#region Member Variables
		private System.Collections.Generic.List<int> lstFilter = new System.Collections.Generic.List<int>();
        #endregion

        #region Properties
        public System.Collections.Generic.IEnumerable<int> TasksToInclude
        {
            get
            {
                return lstFilter;
            }
        }
        #endregion

        #region Constructors
        public SUBFile()
		{
			
		}

		public SUBFile(string strFileName)
		{
			Open(strFileName);
			Read();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the open legacy file and parses it for data.
		/// </summary>
		public void Read()
		{
			while(filData.PeekToken())
			{
				// Task numbers are stored exactly as read, with no shift to 0-based.
				lstFilter.Add(filData.ReadInt32());
			}
			Close();
		}
		#endregion
	}
	#endregion

	#region VALFile
	/// <summary>
	/// VAL legacy file.
	/// </summary>
	internal class VALFile : ImportFile
	{
		#region Member Variables
		private System.Collections.Generic.List<VALFileInfo> lstLevelValues = new System.Collections.Generic.List<VALFileInfo>();
		#endregion

		#region Properties
		public System.Collections.Generic.IEnumerable<VALFileInfo> Values
		{
			get
			{
				return lstLevelValues;
			}
		}
		#endregion

		#region Constructors
		public VALFile()
		{
			
		}

		public VALFile(string strFileName)
		{
			Open(strFileName);
			Read();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the open legacy file and parses it for data.
		/// </summary>
		public void Read()
		{
			while(filData.PeekToken())
			{
				VALFileInfo stValues = new VALFileInfo();
				// Entries come in line pairs: a label line then a line of values; an odd final
				// line makes the second ReadLine fail.
				stValues.Label = filData.ReadLine();
                string[] values = filData.ReadLine().Split();
                System.Collections.Generic.List<double> valuesList = new System.Collections.Generic.List<double>();
				foreach(string value in values)
				{
					// Skips the empty pieces that Split gives for repeated spaces, so 1  2 yields
					// two values.
					if (value != null && value.Trim() != null && value.Trim().Length > 0)
					{
                        valuesList.Add(Convert.ToDouble(value));
					}
				}
                stValues.Values = valuesList.ToArray();
				lstLevelValues.Add(stValues);
			}
			Close();
		}
		#endregion

		#region Structs
		/// <summary>
		/// Structure to hold the information within each entry of the VAL file.
		/// </summary>
		public struct VALFileInfo
		{
            public string Label;
            public double[] Values;
		}
		#endregion
	}
	#endregion

	#region WTFile
	/// <summary>
	/// WT legacy file.
	/// </summary>
	internal class WTFile : ImportFile
	{
		#region Member Variables
		/// <summary>
		/// -1 stays when Read is never called, meaning no weighting variable was loaded.
		/// </summary>
		private int iVariable = -1;
		#endregion

		#region Properties
		public int Variable
		{
			get
			{
				return iVariable;
			}
		}
		#endregion

		#region Constructors
		public WTFile()
		{
			
		}

		public WTFile(string strFileName)
		{
			Open(strFileName);
			Read();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the open legacy file and parses it for data.
		/// </summary>
		public void Read()
		{
			// The file holds a single integer; anything after it is ignored.
			iVariable = filData.ReadInt32();
			Close();
		}
		#endregion
	}
	#endregion
} // namespace LClassWin.LClassProject
