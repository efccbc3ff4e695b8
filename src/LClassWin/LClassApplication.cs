/*
 * Keeps the user's preferences in one ApplicationSettings_v4_1_0 instance and stores it as XML
 * under the user's application data folder, in a path with the product version removed. Load reads
 * the name of the file's root element to decide which of three versioned classes to deserialize,
 * then lifts older classes to v4_1_0 through explicit conversion operators; Save always writes
 * v4_1_0. Most public properties pass straight through to that instance. The optional-file flags
 * are reached by name, through FileOptions and reflection over private properties. Load and Save
 * show any error in a message box and return false.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LClassProject;
using BRASATEC.Labels;
using CoLClassEngineLib;
using LClassWin.LClassProject;
using BRASATEC.Application;
using BRASATEC.Licensing;

namespace LClassWin
{
	#region Interfaces
	/// <summary>
	/// Interface outlining public available settings for L-Class.
	/// </summary>
	public interface ILClassSettings : IApplicationSettings, IOptionalFiles, IMemoryManagement
	{}
	#endregion Interfaces

	#region Centralized Application Settings
	/// <summary>
	/// Class responsible for managing application settings.
	/// </summary>
	public class ApplicationSettings : ILClassSettings
	{
		#region Serializeable Settings Classes
		/// <remarks>
		/// Serializable settings class written for version 4.0.0.  Subsqeuent
		/// versions could potentially cause invalid read/write errors with this class.
		/// In that case a new serialize-able settings class will need to be written
		/// and converted to/from.
		/// </remarks>
		public class ApplicationSettings_v4_0_0
		{
			public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			/// <summary>
			/// This version holds four recent-project slots, each starting as an empty string.
			/// </summary>
			public string[] MostRecentlyUsed = new string[4]{string.Empty,string.Empty,string.Empty,string.Empty};
			public System.Drawing.Size ScreenSize = new Size(800,600);
			public System.Drawing.Point ScreenLocation = new Point(100, 100);
			public FormWindowState ScreenState;
			public SerializableFont DataEditorFont = (SerializableFont)new Font("Courier New", 8f);
			public MemoryManagementScheme MemoryScheme;
			public bool CSV = true;
			public bool PROB = true;
			public bool LCU = true;
			public bool ID = true;
			public bool Pxx = true;
			public bool LOG = true;
			/// <summary>
			/// Default size is 128 * 1024 * 1024 = 134,217,728.
			/// </summary>
			public int FileSize = 128*1024*1024;
			public bool WebUpdates = true;
		}
		
		/// <remarks>
		/// Serializable settings class written for version 4.0.4.  Subsqeuent
		/// versions could potentially cause invalid read/write errors with this class.
		/// In that case a new serialize-able settings class will need to be written
		/// and converted to/from.
		/// </remarks>
		public class ApplicationSettings_v4_0_4
		{
            /// <summary>
            /// Copies every v4_0_0 field one-for-one and fills CurrentCulture, which the older
            /// class lacks, with the current thread culture. The MostRecentlyUsed array is shared
            /// by reference, not copied.
            /// </summary>
            public static explicit operator ApplicationSettings_v4_0_4(ApplicationSettings_v4_0_0 oOldSettings)
            {
                ApplicationSettings_v4_0_4 oSettings = new ApplicationSettings_v4_0_4();
                oSettings.ProjectFolder = oOldSettings.ProjectFolder;
                oSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
                oSettings.ScreenSize = oOldSettings.ScreenSize;
                oSettings.ScreenLocation = oOldSettings.ScreenLocation;
                oSettings.ScreenState = oOldSettings.ScreenState;
                oSettings.DataEditorFont = oOldSettings.DataEditorFont;
                oSettings.CSV = oOldSettings.CSV;
                oSettings.PROB = oOldSettings.PROB;
                oSettings.LCU = oOldSettings.LCU;
                oSettings.ID = oOldSettings.ID;
                oSettings.Pxx = oOldSettings.Pxx;
                oSettings.LOG = oOldSettings.LOG;
                oSettings.MemoryScheme = oOldSettings.MemoryScheme;
                oSettings.FileSize = oOldSettings.FileSize;
                oSettings.WebUpdates = oOldSettings.WebUpdates;
                oSettings.CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
                return oSettings;
            }
            
            /// <summary>
            /// This string is what XML serialization stores for the culture. An empty name falls
            /// back to the current thread culture; any other name goes through
            /// CreateSpecificCulture, so a neutral name such as "fr" becomes a specific culture. An
            /// invalid name throws, and Load then falls back to defaults.
            /// </summary>
            public string CurrentCultureName
			{
				get { return CurrentCulture.Name; }
				set
				{
					if (value.Length > 0)
					{
						CurrentCulture = 
							System.Globalization.CultureInfo.CreateSpecificCulture(value);
					}
					else
					{
						CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
					}
				}
			}

			public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			public string[] MostRecentlyUsed = new string[4]{string.Empty,string.Empty,string.Empty,string.Empty};
			public System.Drawing.Size ScreenSize = new Size(800,600);
			public System.Drawing.Point ScreenLocation = new Point(100, 100);
			public FormWindowState ScreenState;
			public SerializableFont DataEditorFont = (SerializableFont)new Font("Courier New", 8f);
			public MemoryManagementScheme MemoryScheme;
			public bool CSV = true;
			public bool PROB = true;
			public bool LCU = true;
			public bool ID = true;
			public bool Pxx = true;
			public bool LOG = true;
			public int FileSize = 128*1024*1024;
			public bool WebUpdates = true;
			/// <summary>
			/// CultureInfo is kept out of the XML; CurrentCultureName carries it instead.
			/// </summary>
			[System.Xml.Serialization.XmlIgnore]
			public System.Globalization.CultureInfo CurrentCulture =
				System.Globalization.CultureInfo.CurrentCulture;
		}

		/// <remarks>
		/// Serializable settings class written for 4.1.0.  Subsequent versions could
		/// potentially cause invalid read/write errors with this class.  In that case
		/// a new serializable settings class will be written and converted to/from.
		/// </remarks>
		public class ApplicationSettings_v4_1_0
		{
            /// <summary>
            /// Chains through v4_0_4 so the v4_0_0 field mapping lives in a single place.
            /// </summary>
            public static explicit operator ApplicationSettings_v4_1_0(ApplicationSettings_v4_0_0 oOldSettings)
            {
                return (ApplicationSettings_v4_1_0)(ApplicationSettings_v4_0_4)oOldSettings;
            }

            /// <summary>
            /// Screen size, location and state are dropped and FormStateManager keeps its new
            /// default instance. StartupOption starts at DoNothing, and the old WebUpdates flag
            /// becomes UpdateDaily when true and DoNotCheck when false.
            /// </summary>
            public static explicit operator ApplicationSettings_v4_1_0(ApplicationSettings_v4_0_4 oOldSettings)
            {
                ApplicationSettings_v4_1_0 oSettings = new ApplicationSettings_v4_1_0();
                oSettings.ProjectFolder = oOldSettings.ProjectFolder;
                oSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
                oSettings.DataEditorFont = oOldSettings.DataEditorFont;
                oSettings.StartupOption = StartupOption.DoNothing;
                oSettings.CSV = oOldSettings.CSV;
                oSettings.PROB = oOldSettings.PROB;
                oSettings.LCU = oOldSettings.LCU;
                oSettings.ID = oOldSettings.ID;
                oSettings.Pxx = oOldSettings.Pxx;
                oSettings.LOG = oOldSettings.LOG;
                oSettings.MemoryScheme = oOldSettings.MemoryScheme;
                oSettings.FileSize = oOldSettings.FileSize;
                if (oOldSettings.WebUpdates)
                {
                    oSettings.UpdateCheckOption = WebUpdateCheckOptions.UpdateDaily;
                }
                else
                {
                    oSettings.UpdateCheckOption = WebUpdateCheckOptions.DoNotCheck;
                }
                oSettings.CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
                return oSettings;
            }
            
            public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			public string[] MostRecentlyUsed = new string[4]{string.Empty,string.Empty,string.Empty,string.Empty};
			/// <summary>
			/// Holds window state in place of the separate screen fields of the older classes.
			/// </summary>
			public FormStateManager FormStateManager = new FormStateManager();
			public SerializableFont DataEditorFont = (SerializableFont)new Font("Courier New", 8f);
			public WebUpdateCheckOptions UpdateCheckOption;
			public StartupOption StartupOption;
			public MemoryManagementScheme MemoryScheme;
			public bool CSV = true;
			public bool PROB = true;
			public bool LCU = true;
			public bool ID = true;
			public bool Pxx = true;
			public bool LOG = true;
			public int FileSize = 128 * 1024 * 1024;
			public string CurrentCultureName
			{
				get { return CurrentCulture.Name; }
				set
				{
					if (value.Length > 0)
					{
						CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(value);
					}
					else
					{
						CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
					}
				}
			}
			[System.Xml.Serialization.XmlIgnore]
			public System.Globalization.CultureInfo CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
		}
		#endregion Serializeable Settings Classes

		const int iMaxRecentProjects = 6;
		private static readonly string strSettingsFile = 
			System.IO.Path.Combine(
				System.Windows.Forms.Application.UserAppDataPath
				.Replace(System.Windows.Forms.Application.ProductVersion, string.Empty),
				"LClassSettings.xml");

		/// <summary>
		/// Starts with defaults so the properties return usable values even before Load runs.
		/// </summary>
		private ApplicationSettings_v4_1_0 oParameters =
			new ApplicationSettings_v4_1_0();

		#region ILClassSettings Members
		/// <summary>
		/// The getter always returns the current thread culture, and the setter discards its value;
		/// the CurrentCulture stored in oParameters is not read here.
		/// </summary>
		public System.Globalization.CultureInfo CurrentCulture
		{
			get { return System.Globalization.CultureInfo.CurrentCulture; }
			set {  }
		}
		
		public WebUpdateCheckOptions UpdateCheckOption
		{
			get { return oParameters.UpdateCheckOption; }
			set { oParameters.UpdateCheckOption = value; }
		}

		public IFormStateManager FormStateManager
		{
			get { return oParameters.FormStateManager; }
		}

		/// <summary>
		/// The serializer is bound to v4_1_0, so the root element is named after that class, which
		/// is the name Load tests first. An existing file is overwritten.
		/// </summary>
		public bool Save()
		{
            try
            {
                // Open a file for writing.
                System.Xml.Serialization.XmlSerializer xs = new
                    System.Xml.Serialization.XmlSerializer(
                    typeof(ApplicationSettings_v4_1_0),
                    "ApplicationSettings");
                System.Xml.XmlTextWriter w = new
                    System.Xml.XmlTextWriter(strSettingsFile, System.Text.Encoding.UTF8);
                // Save the settings to the file in indented format.
                w.Formatting = System.Xml.Formatting.Indented;
                // The inner finally closes the writer even when serialization throws; the outer
                // catch then reports the error.
                try
                {
                    xs.Serialize(w, oParameters);
                }
                finally
                {
                    // Close the file.
                    w.Close();
                }
            }
            catch (Exception oException)
            {
                // Failures such as a missing folder or denied access are shown to the user, and
                // the method returns false without throwing.
                MessageBox.Show(oException.Message, oException.Source, 
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
		}

		/// <summary>
		/// When the file's root element matches none of the three class names, oParameters is left
		/// unchanged and the method still returns true.
		/// </summary>
		public bool Load()
		{
			try
			{
				if (File.Exists(strSettingsFile))
				{
					//Retrieve version of settings class
					//This is necessary to upgrade between different versions
					//of the serializable settings class because the creation of
					//the XmlSerializer object limits type casting between two
					//versions
					System.Xml.XmlDocument version = new System.Xml.XmlDocument();
					// With no resolver, external resources referenced by the file are not fetched.
					version.XmlResolver = null;
					version.Load(strSettingsFile);
					// The XML declaration comes before the root element, so the last child of the
					// document, not the first, is the element named after the class that wrote it.
					string strVersion = version.LastChild.Name;
					#region Read
					// Each branch builds a serializer bound to one class, because a serializer for
					// one class cannot read a root element named after another.
					if (strVersion == typeof(ApplicationSettings_v4_1_0).Name)
					{
						//Open a file for reading.
						System.Xml.Serialization.XmlSerializer xs = new
							System.Xml.Serialization.XmlSerializer(
							typeof(ApplicationSettings_v4_1_0),
							"ApplicationSettings");
						System.Xml.XmlTextReader r = new
							System.Xml.XmlTextReader(strSettingsFile);
						r.XmlResolver = null;
						// Deserialize the settings and close the file.
						ApplicationSettings_v4_1_0 settings = null;
						try
						{
							settings =
								xs.Deserialize(r) as ApplicationSettings_v4_1_0;
						}
						finally
						{
							r.Close();
						}
						oParameters = settings;
					}
					else if (strVersion == typeof(ApplicationSettings_v4_0_4).Name)
					{
						//Open a file for reading.
						System.Xml.Serialization.XmlSerializer xs = new
							System.Xml.Serialization.XmlSerializer(
							typeof(ApplicationSettings_v4_0_4),
							"ApplicationSettings");
						System.Xml.XmlTextReader r = new
							System.Xml.XmlTextReader(strSettingsFile);
						r.XmlResolver = null;
						// Deserialize the settings and close the file.
						ApplicationSettings_v4_0_4 settings = null;
						try
						{
							settings =
								xs.Deserialize(r) as ApplicationSettings_v4_0_4;
						}
						finally
						{
							r.Close();
						}
						// The explicit operator lifts the older class to v4_1_0.
						oParameters = (ApplicationSettings_v4_1_0)settings;
					}
					else if (strVersion == typeof(ApplicationSettings_v4_0_0).Name)
					{
						//Open a file for reading.
						System.Xml.Serialization.XmlSerializer xs = new
							System.Xml.Serialization.XmlSerializer(
							typeof(ApplicationSettings_v4_0_0),
							"ApplicationSettings");
						System.Xml.XmlTextReader r = new
							System.Xml.XmlTextReader(strSettingsFile);
						r.XmlResolver = null;
						// Deserialize the settings and close the file.
						ApplicationSettings_v4_0_0 settings = null;
						try
						{
							settings =
								xs.Deserialize(r) as ApplicationSettings_v4_0_0;
						}
						finally
						{
							r.Close();
						}
						// This conversion goes through v4_0_4 first, then to v4_1_0.
						oParameters = (ApplicationSettings_v4_1_0)settings;
					}
					#endregion Read
				}
				else
				{
					oParameters = new ApplicationSettings_v4_1_0();
				}
			}
			// If file doesn't exist, continue silently and create a new settings
			// class with default values.
			catch (System.IO.FileNotFoundException)
			{
				// Covers the file disappearing between the Exists check and the read.
				oParameters = new ApplicationSettings_v4_1_0();
			}
			catch (Exception oException)
			{
				MessageBox.Show(oException.Message, oException.Source, 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// Whatever was in memory before is replaced by defaults, and the caller is told
				// the load failed.
				oParameters = new ApplicationSettings_v4_1_0();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Looks up a public instance property of this class by name. An unknown name makes
		/// GetProperty return null, and the exception that follows is caught, so null comes back.
		/// The private file-flag properties are not found this way.
		/// </summary>
		public object GetSetting(string strSettingName)
		{
			try
			{
				System.Reflection.PropertyInfo oInfo = GetType().GetProperty(strSettingName);
				return oInfo.GetValue(this, null);
			}
			catch
			{
				return null;
			}
		}

		public string ProjectFolder
		{
			set 
			{ 
				oParameters.ProjectFolder = value;
			}
			get 
			{ 
				return oParameters.ProjectFolder;
			}
		}

		public string[] MostRecentlyUsed
		{
			get { return oParameters.MostRecentlyUsed; }
			set { oParameters.MostRecentlyUsed = value; }
		}

		public StartupOption StartupOption
		{
			get { return oParameters.StartupOption; }
			set { oParameters.StartupOption = value; }
		}

		/// <summary>
		/// Converts between Font and SerializableFont in both directions so the XML holds a
		/// serializable form.
		/// </summary>
		public System.Drawing.Font DataEditorFont
		{
			set 
			{ 
				oParameters.DataEditorFont = (SerializableFont)value; 
			}
			get 
			{ 
				return (System.Drawing.Font)oParameters.DataEditorFont;
			}
		}
		#endregion ILClassSettings Members

		#region IOptionalFiles Members
		/// <summary>
		/// These flag properties are private and are reached only through FileOptions and through
		/// SetFileOption's reflection, which looks them up by the uppercase dictionary key.
		/// </summary>
		private bool CSV
		{
			set 
			{ 
				oParameters.CSV = value; 
			}
			get
			{ 
				return oParameters.CSV;
			}
		}
		
		private bool PROB
		{
			set 
			{ 
				oParameters.PROB = value; 
			}
			get 
			{ 
				return oParameters.PROB;
			}
		}
		
		private bool LCU
		{
			set 
			{ 
				oParameters.LCU = value; 
			}
			get 
			{ 
				return oParameters.LCU;
			}
		}
		
		private bool ID
		{
			set 
			{ 
				oParameters.ID = value; 
			}
			get 
			{ 
				return oParameters.ID;
			}
		}
		
		/// <summary>
		/// The property is named PXX, not Pxx, so that it matches its dictionary key for the
		/// reflection lookup in SetFileOption.
		/// </summary>
		private bool PXX
		{
			set 
			{ 
				oParameters.Pxx = value; 
			}
			get 
			{ 
				return oParameters.Pxx;
			}
		}
		
		private bool LOG
		{
			set 
			{ 
				oParameters.LOG = value; 
			}
			get 
			{ 
				return oParameters.LOG;
			}
		}

		/// <summary>
		/// Public property exposing all available files.
		/// </summary>
		public System.Collections.Generic.IEnumerable<string> Files
		{
			// Yields the six keys of a freshly built dictionary.
			get { return FileOptions.Keys; }
		}
		
		/// <summary>
		/// Public property exposing file names to incorporate into L-Class program.
		/// </summary>
		public System.Collections.Generic.IDictionary<string, bool> FileOptions
		{
			// A new dictionary is built on every call, so changing it does not change any setting;
			// use SetFileOption or SetFileOptions to store changes.
			get
			{
				System.Collections.Generic.Dictionary<string, bool> oOptions = 
					new System.Collections.Generic.Dictionary<string,bool>();
				oOptions["CSV"] = CSV;
				oOptions["PROB"] = PROB;
				oOptions["LCU"] = LCU;
				oOptions["ID"] = ID;
				oOptions["PXX"] = PXX;
				oOptions["LOG"] = LOG;
				return oOptions;
			}
		}

		/// <summary>
		/// Public method returning whether a file extension is used by L-Class.
		/// </summary>
		/// <param name="strFile">File extension being queried for.</param>
		/// <returns></returns>
		public bool GetFileOption(string strFile)
		{
			// Upper-casing and removing every dot normalise the name, e.g. ".csv" gives "CSV" and
			// ".Pxx" gives "PXX". A name outside the six keys throws.
			string strExtension = strFile.ToUpper().Replace(".", "");
			if (! FileOptions.Keys.Contains(strExtension))
			{
				throw new Exception("Unknown extension");
			}
			return FileOptions[strExtension];
		}

		/// <summary>
		/// Public method setting whether a file extension should be used by L-Class.
		/// </summary>
		/// <param name="strFile"></param>
		/// <param name="bInclude"></param>
		public void SetFileOption(string strFile, bool bInclude)
		{
			string strExtension = strFile.ToUpper().Replace(".", "");
			if (! FileOptions.Keys.Contains(strExtension))
			{
				throw new Exception("Unknown extension");
			}
			// Finds the private property whose name equals the key; this works only because each
			// key matches a property name exactly.
			System.Reflection.PropertyInfo p = GetType().GetProperty(strExtension, 
				System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static);
			p.SetValue(this, bInclude, null);
		}

		/// <summary>
		/// Public method setting multiple files for L-Class.
		/// </summary>
		/// <param name="options"></param>
		public void SetFileOptions(System.Collections.Generic.IDictionary<string, bool> options)
		{
			// Keys are applied in order, so an unknown key throws after the earlier keys have
			// already been stored.
			foreach (string file in options.Keys)
			{
				SetFileOption(file, options[file]);
			}
		}
		#endregion IOptionalFiles Members

		#region IMemoryManagement Members
		/// <summary>
		/// A single-element array holding the configured file size.
		/// </summary>
		public int[] Sizes
		{
			get { return new int[] { oParameters.FileSize }; }
		}

		public MemoryManagementScheme MemoryScheme
		{
			get { return oParameters.MemoryScheme; }
			set { oParameters.MemoryScheme = value; }
		}

		public string[] ManualSizeList
		{
			get { return new string[]{"FileSize"}; }
		}

		/// <summary>
		/// "FileSize" is the only name accepted, and it may repeat: ("FileSize", "FileSize") gives
		/// two copies of the stored size. Any other name throws.
		/// </summary>
		public int[] GetManualSizes(params string[] astrRequestedSizes)
		{
			int[] aiSizes = new int[astrRequestedSizes.Length];
			for (int i=0; i < astrRequestedSizes.Length; i++)
			{
				if (astrRequestedSizes[i] == "FileSize")
				{	
					aiSizes[i] = oParameters.FileSize;
				}
				else
				{
					throw new Exception("Unknown size type");
				}
			}
			return aiSizes;
		}

		/// <summary>
		/// aiSizes must be at least as long as the names array. Names are handled in order, so
		/// entries before an unknown name are already stored when it throws.
		/// </summary>
		public void SetManualSizes(string[] astrRequestedSizes, int[] aiSizes)
		{
			for (int i=0; i < astrRequestedSizes.Length; i++)
			{
				if (astrRequestedSizes[i] == "FileSize")
				{
					oParameters.FileSize = aiSizes[i];
				}
				else
				{
					throw new Exception("Unknown size type");
				}
			}
		}
		#endregion IMemoryManagement Members
	}
	#endregion Centralized Application Settings
}
