/*
 * Keeps the user's settings in one object of the newest format class and stores it as XML in the
 * per-user data folder. Every property forwards to the oParameters field, so changes stay in
 * memory until Save writes them. Load reads the file's root element name to choose the format
 * class, then converts older formats forward through the nested classes' explicit operators. The
 * optional-file switches are reached by name, both through a dictionary snapshot and through
 * reflection on private properties named like the dictionary's keys.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;
using BRASATEC.Application;

using Microsoft.Win32;

namespace LClassWin
{
	/// <summary>
	/// The settings this application offers to the parts it loads.
	/// </summary>
	public interface ILClassSettings : IApplicationSettings, IOptionalFiles
	{}

	public partial class ApplicationSettings : ILClassSettings, IApplicationSettings, IOptionalFiles
	{
		/// <summary>
		/// Stripping the version text from the per-user data path gives a folder that stays the
		/// same across releases, so Load still finds a file that an older release wrote.
		/// </summary>
		private static readonly string strSettingsFile = Path.Combine(Application.UserAppDataPath.Replace(Application.ProductVersion, string.Empty), "LClassSettings.xml");

		/// <summary>
		/// Initializes a new instance of the <see cref="ApplicationSettings"/> class.
		/// </summary>
		public ApplicationSettings()
		{
		}

		#region Variables
		private const int iMaxRecentProjects = 6;

		private ApplicationSettings_v4_2_0 oParameters = new ApplicationSettings_v4_2_0();
		#endregion

		#region Properties


		public CultureInfo CurrentCulture
		{
			get { return oParameters.CurrentCulture; }
			set { oParameters.CurrentCulture = value; }
		}

		public WebUpdateCheckOptions UpdateCheckOption
		{
			get { return oParameters.UpdateCheckOption; }
			set { oParameters.UpdateCheckOption = value; }
		}

		#endregion

		/// <summary>
		/// Save the setting to a XML file.
		/// </summary>
		public bool Save()
		{
			try
			{
				// The root element gets the class name, which Load compares to pick the format;
				// the namespace argument must match the one Load uses.
				XmlSerializer oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_2_0), "ApplicationSettings");
				XmlTextWriter oTextWriter = new XmlTextWriter(strSettingsFile, Encoding.UTF8);
				oTextWriter.Formatting = Formatting.Indented;
				try
				{
					oSerializer.Serialize(oTextWriter, oParameters);
				}
				finally
				{
					// Closing in finally frees the file even if serialization throws.
					oTextWriter.Close();
				}
			}
			catch (Exception oException)
			{
				MessageBox.Show(oException.Message, oException.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Load the setting from a XML file.
		/// </summary>
		public bool Load()
		{
			try
			{
				string fileName = strSettingsFile;

				if (File.Exists(fileName))
				{

					XmlDocument xmlDoc = new XmlDocument();
					// With no resolver, external entities or DTDs named in the file are not
					// fetched.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(fileName);
					// The last child is normally the root element, after the XML declaration. A
					// name that matches no branch leaves oParameters unchanged, and the method
					// still returns true.
					string nodeName = xmlDoc.LastChild.Name;

					if (nodeName == typeof(ApplicationSettings_v4_2_0).Name)
					{
						XmlSerializer oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_2_0), "ApplicationSettings");
						XmlTextReader oTextReader = new XmlTextReader(fileName);
						oTextReader.XmlResolver = null;
						ApplicationSettings_v4_2_0 oSettings = null;
						try
						{
							oSettings = oSerializer.Deserialize(oTextReader) as ApplicationSettings_v4_2_0;
						}
						finally
						{
							oTextReader.Close();
						}

						oParameters = oSettings;
					}
					else if (nodeName == typeof(ApplicationSettings_v4_1_0).Name)
					{
						XmlSerializer oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_1_0), "ApplicationSettings");
						XmlTextReader oTextReader = new XmlTextReader(fileName);
						oTextReader.XmlResolver = null;
						ApplicationSettings_v4_1_0 oOldSettings = null;
						try
						{
							oOldSettings = oSerializer.Deserialize(oTextReader) as ApplicationSettings_v4_1_0;
						}
						finally
						{
							oTextReader.Close();
						}
						// The 4.1.0 data converts in one step, while older formats chain through
						// each intermediate class inside the operator.
						oParameters = (ApplicationSettings_v4_2_0)oOldSettings;
					}
					else if (nodeName == typeof(ApplicationSettings_v4_0_4).Name)
					{
						XmlSerializer oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_0_4), "ApplicationSettings");
						XmlTextReader oTextReader = new XmlTextReader(fileName);
						oTextReader.XmlResolver = null;
						ApplicationSettings_v4_0_4 oOldSettings = null;
						try
						{
							oOldSettings = oSerializer.Deserialize(oTextReader) as ApplicationSettings_v4_0_4;
						}
						finally
						{
							oTextReader.Close();
						}
						oParameters = (ApplicationSettings_v4_2_0)oOldSettings;
					}
					else if (nodeName == typeof(ApplicationSettings_v4_0_0).Name)
					{
						XmlSerializer oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_0_0), "ApplicationSettings");
						XmlTextReader oTextReader = new XmlTextReader(fileName);
						oTextReader.XmlResolver = null;
						ApplicationSettings_v4_0_0 oOldSettings = null;
						try
						{
							oOldSettings = oSerializer.Deserialize(oTextReader) as ApplicationSettings_v4_0_0;
						}
						finally
						{
							oTextReader.Close();
						}
						oParameters = (ApplicationSettings_v4_2_0)oOldSettings;
					}
				}
				else
				{
					oParameters = new ApplicationSettings_v4_2_0();
				}
			}
			catch (FileNotFoundException)
			{
				// Covers the file disappearing after the Exists check; defaults are used and the
				// result is still true.
				oParameters = new ApplicationSettings_v4_2_0();
			}
			catch (Exception oException)
			{
				MessageBox.Show(oException.Message, oException.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// Any other failure, such as malformed XML, is shown to the user and replaces the
				// current settings with defaults.
				oParameters = new ApplicationSettings_v4_2_0();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the setting from the file.
		/// </summary>
		/// <param name="strSettingName">Name of the string setting.</param>
		/// <returns></returns>
		public object GetSetting(string strSettingName)
		{
			try
			{
				// GetProperty matches only public properties by exact name. An unknown name yields
				// null, the call on it throws, and the catch returns null. The private file
				// switches are not visible here, so GetSetting("CSV") returns null.
				return GetType().GetProperty(strSettingName).GetValue(this, null);
			}
			catch
			{
				return null;
			}
		}

		#region ILClassSettings Members

		public string ProjectFolder
		{
			get { return oParameters.ProjectFolder; }
			set { oParameters.ProjectFolder = value; }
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

		public Font DataEditorFont
		{
			get { return (Font)oParameters.DataEditorFont; }
			set { oParameters.DataEditorFont = (SerializableFont)value; }
		}

		public IFormStateManager FormStateManager
		{
			get { return oParameters.FormStateManager; }
		}

		/// <summary>
		/// SetFileOption finds these private properties by reflection, so each name must equal its
		/// key in FileOptions; PXX maps to the field Pxx.
		/// </summary>
		private bool CSV
		{
			get { return oParameters.CSV; }
			set { oParameters.CSV = value; }
		}

		private bool PROB
		{
			get { return oParameters.PROB; }
			set { oParameters.PROB = value; }
		}

		private bool INDV
		{
			get { return oParameters.INDV; }
			set { oParameters.INDV = value; }
		}

		private bool LAY
		{
			get { return oParameters.LAY; }
			set { oParameters.LAY = value; }
		}

		private bool LCU
		{
			get { return oParameters.LCU; }
			set { oParameters.LCU = value; }
		}

		private bool ID
		{
			get { return oParameters.ID; }
			set { oParameters.ID = value; }
		}

		private bool PXX
		{
			get { return oParameters.Pxx; }
			set { oParameters.Pxx = value; }
		}

		private bool LOG
		{
			get { return oParameters.LOG; }
			set { oParameters.LOG = value; }
		}
		#endregion

		#region IOptionalFiles Members

		public IEnumerable<string> Files
		{
			get { return FileOptions.Keys; }
		}

		public IDictionary<string, bool> FileOptions
		{
			get
			{
				// Built anew on each call, so it is a snapshot: editing it changes no setting.
				return new Dictionary<string, bool>() {
					{ "CSV" ,   oParameters.CSV},
					{ "PROB",  oParameters.PROB},
					{ "INDV", oParameters.INDV},
					{ "LAY", oParameters.LAY},
					{ "LCU", oParameters.LCU},
					{ "ID",  oParameters.ID},
					{ "PXX",  oParameters.Pxx},
					{ "LOG",  oParameters.LOG},
				};
			}
		}

		public bool GetFileOption(string strFile)
		{
			// Upper-cases the name and removes every dot, so ".csv" and "csv" both give "CSV";
			// anything outside the eight keys throws.
			var strStandardizedName = strFile.ToUpper().Replace(".", "");
			if (!FileOptions.Keys.Contains(strStandardizedName))
				throw new Exception("Unknown extension");

			return FileOptions[strStandardizedName];
		}

		public void SetFileOption(string strFile, bool bInclude)
		{
			var strStandardizedName = strFile.ToUpper().Replace(".", "");
			if (!FileOptions.Keys.Contains(strStandardizedName))
				throw new Exception("Unknown extension");

			// The standardized name is also the private property name, so ".pxx" sets
			// oParameters.Pxx through the PXX property; NonPublic is needed to see it.
			this.GetType().GetProperty(strStandardizedName, System.Reflection.BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, bInclude, null);
		}

		public void SetFileOptions(IDictionary<string, bool> options)
		{
			// An unknown key throws partway through, leaving earlier entries already applied;
			// nothing reaches disk until Save.
			foreach (var key in options.Keys)
			{
				SetFileOption(key, options[key]);
			}
		}
		#endregion
	}
}
