using System;
using BRASATEC.Data.ConjointAttributes;
using BRASATEC.Data;
using System.IO;
using System.Xml.Serialization;
using BRASATEC.Application;
using BRASATEC.Application.Licensing;
using System.Windows.Forms;

namespace LClassWin.LClassProject
{
	/// <summary>
	/// Allows an application to create information about an import file
	/// </summary>
	public sealed class ImportFileInfoFactory
	{
		/// <summary>
		/// The private constructor keeps this class from being instantiated, so it is used only
		/// through its static members.
		/// </summary>
		private ImportFileInfoFactory() {}

		/// <summary>
		/// Creates an import file information object
		/// </summary>
		/// <returns>An IImportFileInfo interface</returns>
		public static IImportFileInfo CreateImportFileInfo()
		{
			// Callers receive only the IImportFileInfo interface, so the concrete type can change
			// without changing callers.
			return new CONFile();
		}
	}

	/// <summary>
	/// Describes an error or warning resulting from a query
	/// </summary>
	public struct QueryErrorInfo
	{
		/// <summary>
		/// The kind of the message
		/// </summary>
		public ErrorType Type;

		/// <summary>
		/// The message text
		/// </summary>
		public string Text;

		/// <summary>
		/// Main ctor
		/// </summary>
		public QueryErrorInfo(ErrorType enumType, string strText)
		{
			Type = enumType;
			// string.Copy throws ArgumentNullException when strText is null, so a message always
			// needs non-null text.
			Text = string.Copy(strText);
		}

		/// <summary>
		/// The kinds of messages
		/// </summary>
		public enum ErrorType
		{
			/// <summary>
			/// The numeric values are set explicitly, so code that stores or compares them as
			/// integers depends on Warning being 0 and Error being 1.
			/// </summary>
			Warning = 0,
			Error = 1
		}
	}

	/// <summary>
	/// Allows an application to create a new LClassProject
	/// </summary>
	public sealed class LClassProjectFactory
	{
		/// <summary>
		/// The private constructor keeps this class from being instantiated, so projects are
		/// created or opened only through these static methods.
		/// </summary>
		private LClassProjectFactory() {}

		/// <summary>
		/// Creates a project
		/// </summary>
		/// <param name="astrFiles">Data file and optionally TCE, NVS, XTRA files</param>
		/// <param name="bAddBakExtensions">True if an ".lcbak" extension should be applied</param>
		/// <param name="IProgress">An IProgressMeter for setting the progress percentage</param>
		/// <returns>An ILClassProject interface to the new project file</returns>
		public static ILClassProject CreateProject(string[] astrFiles, bool bAddBakExtensions,
			BRASATEC.Application.IProgressMeter IProgress)
		{
            // astrFiles holds the data file first, optionally followed by TCE, NVS and XTRA files,
            // as the parameter documentation describes.
            return LClassProject.Create(astrFiles, bAddBakExtensions, IProgress);
		}

        /// <summary>
        /// Opens a project
        /// </summary>
        /// <param name="strLClassFile">The full path to the LClass project file</param>
        /// <returns>An ILClassProject interface to the project</returns>
        public static ILClassProject OpenProject(string strLClassFile)
        {
            return LClassProject.Open(strLClassFile);
        }
    }

	/// <summary>
	/// Class for returning info about an LClass project file
	/// </summary>
	public sealed class LClassProjectInfo
	{
		private LClassProjectInfo() {}

		/// <summary>
		/// The standard project file extension
		/// </summary>
		public static string FileExtension
		{
			get
			{
                // These members forward to LClassProject, so the extension, filters and file-name
                // rule have a single definition.
                return LClassProject.FileExtension;
			}
		}

		/// <summary>
		/// The standard project file filter
		/// </summary>
		public static string FileFilter
		{
			get
			{
                return LClassProject.FileFilter;
			}
		}

		/// <summary>
		/// The standard project data file filter
		/// </summary>
		public static string DataFileFilter
		{
			get
			{
                return LClassProject.DataFileFilter;
			}
		}

		/// <summary>
		/// Creates a project file name from a data file name
		/// </summary>
		/// <param name="strChoiceFile">The data file name</param>
		/// <returns>The project file name</returns>
		public static string CreateProjectFileName(string strChoiceFile)
		{
            return LClassProject.CreateProjectFileName(strChoiceFile);
		}
	}
}
