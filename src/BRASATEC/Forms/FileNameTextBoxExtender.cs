using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace BRASATEC.Forms
{
	/// <summary>
	/// Gives each TextBox Enabled, ErrorColor and Extensions properties. When enabled, the text
	/// turns ErrorColor with a tooltip unless it names an existing file with an allowed extension.
	/// </summary>
	[ProvideProperty("Enabled",typeof(TextBox))]
	[ProvideProperty("ErrorColor",typeof(TextBox))]
	[ProvideProperty("Extensions",typeof(TextBox))]
	public class FileNameTextBoxExtender : Component, IExtenderProvider
	{
		#region Variables
		/// <summary>
		/// Keyed by TextBox instance. Entries are created on first access and never removed.
		/// </summary>
		private System.Collections.Hashtable hashProperties = new System.Collections.Hashtable();
		private ToolTip toolTip = new ToolTip();
		#endregion

		#region Constructors
		public FileNameTextBoxExtender()
		{}
		
		public FileNameTextBoxExtender(IContainer parent) : this()
		{
			parent.Add(this);
		}
		#endregion

		#region CanExtend
		/// <summary>
		/// The type must match exactly, so classes derived from TextBox are not extended.
		/// </summary>
		public bool CanExtend(object extendee)
		{
			if( extendee.GetType()==typeof(TextBox) )
				return true;
			return false;
		}
		#endregion

		#region EnsurePropertiesExist
		/// <summary>
		/// A new entry starts disabled, with Red as the error color and no extensions.
		/// </summary>
		private TextBoxProperties EnsurePropertiesExist(object key)
		{
			TextBoxProperties props = (TextBoxProperties)hashProperties[key];
			if(props==null)
			{
				props = new TextBoxProperties();
				hashProperties[key] = props;
			}
			return props;
		}
		#endregion

		#region EventHandlers
		private void box_FileNameTextChanged(object sender, System.EventArgs e)
		{
			TextBox box = sender as TextBox;

			bool extMatch = false;
			// Path.GetExtension includes the leading dot, so stored extensions need it too, e.g.
			// ".csv". The comparison ignores case.
			foreach( string ext in EnsurePropertiesExist(box).Extensions )
			{
				if( ext.ToLower()==Path.GetExtension(box.Text).ToLower() )
				{
					extMatch = true;
					break;
				}
			}
			// An empty list allows any extension, so only the file's existence is checked.
			if( EnsurePropertiesExist(box).Extensions.Length==0 )
				extMatch = true;
			if( extMatch==true && (File.Exists(box.Text)==false) )
			{
				// The normal color is cached only while the error color is not showing, so
				// repeated errors don't overwrite the cache with the error color.
				if( box.ForeColor!=EnsurePropertiesExist(box).ErrorColor )
					EnsurePropertiesExist(box).ForeColorCache = box.ForeColor;
				box.ForeColor = EnsurePropertiesExist(box).ErrorColor;
				toolTip.SetToolTip(box, @"The specified file does not exist");
				return;
			}
			else if( extMatch==false )
			{
				if( box.ForeColor!=EnsurePropertiesExist(box).ErrorColor )
					EnsurePropertiesExist(box).ForeColorCache = box.ForeColor;
				// extMatch is false only when at least one extension is listed, so one of these
				// two branches always returns.
				if( EnsurePropertiesExist(box).Extensions.Length==1 )
				{
					box.ForeColor = EnsurePropertiesExist(box).ErrorColor;
					toolTip.SetToolTip(box, string.Format(@"The file must have a '{0}' extension",EnsurePropertiesExist(box).Extensions[0]));
					return;
				}
				else if( EnsurePropertiesExist(box).Extensions.Length>1 )
				{
					box.ForeColor = EnsurePropertiesExist(box).ErrorColor;
					toolTip.SetToolTip(box, string.Format(@"The file must have one of the following extensions: {0}",string.Join(@"; ",EnsurePropertiesExist(box).Extensions)));
					return;
				}
			}
			// Reached only when the extension is allowed and the file exists. The cached color is
			// restored only if the error color is showing.
			if( box.ForeColor==EnsurePropertiesExist(box).ErrorColor )
			{
				box.ForeColor = EnsurePropertiesExist(box).ForeColorCache;
				toolTip.SetToolTip(box,string.Empty);
			}
		}
		#endregion

		#region Enabled
		/// <summary>Gets whether the given <see cref="TextBox"/> will be extended by this extender</summary>
		/// <param name="box">The <see cref="TextBox"/> for which the Enabled value is to be determined</param>
		/// <returns>True if the <see cref="TextBox"/> is extended and False if it isn't</returns>
		[DescriptionAttribute("This sets whether this is a numeric text box")]
		[Category("FileNameTextBoxExtender")]
		public bool GetEnabled(TextBox box)
		{
			return EnsurePropertiesExist(box).Enabled;
		}
		/// <summary>Sets whether the given <see cref="TextBox"/> will be extended by this extender</summary>
		/// <param name="box">The <see cref="TextBox"/> which is to be enabled or not</param>
		/// <param name="bEnabled">Whether it is to be extended or not</param>
		public void SetEnabled(TextBox box, bool bEnabled)
		{
			EnsurePropertiesExist(box).Enabled = bEnabled;
			if( bEnabled )
			{
				// Each true call adds another subscription. Removal drops one, matched by target
				// and method. The current text is not checked until it next changes.
				box.TextChanged += new EventHandler(box_FileNameTextChanged);
			}
			else
			{
				box.TextChanged -= new EventHandler(box_FileNameTextChanged);
			}
		}
		#endregion

		#region ErrorColor
		/// <summary>Gets the <see cref="Color"/> the given <see cref="TextBox"/> shows when its file name is invalid</summary>
		/// <param name="box">The <see cref="TextBox"/> to get the <see cref="Color"/> for</param>
		/// <returns>The <see cref="Color"/> the <see cref="TextBox"/> text is shown in on error</returns>
		[Category("FileNameTextBoxExtender")]
		[Description("Specifies the color when the numeric text boxe value is out of range")]
		public Color GetErrorColor(TextBox box)
		{
			return EnsurePropertiesExist(box).ErrorColor;
		}
		/// <summary>Sets the <see cref="Color"/> the given <see cref="TextBox"/> shows when its file name is invalid</summary>
		/// <param name="box">The <see cref="TextBox"/> to set the <see cref="Color"/> for</param>
		/// <param name="cr">The color the <see cref="TextBox"/> text is shown in on error</param>
		public void SetErrorColor(TextBox box, Color cr)
		{
			EnsurePropertiesExist(box).ErrorColor = cr;
		}
		#endregion

		#region Extensions
		/// <summary>Gets what extensions must be present in the file name</summary>
		/// <param name="box">The <see cref="TextBox"/> whose extensions we are getting</param>
		/// <returns>A string containing extensions separated by a semi-colon and space</returns>
		[Description("Specifies what extension must be present")]
		[Category("FileNameTextBoxExtender")]
		public string GetExtensions(TextBox box)
		{
			if( EnsurePropertiesExist(box).Extensions.Length==0 )
				return string.Empty;
			// Joined with "; ", the same form SetExtensions parses back.
			return string.Join(@"; ",EnsurePropertiesExist(box).Extensions);
		}
		/// <summary>Sets the extension that must be present</summary>
		/// <param name="box">The <see cref="TextBox"/> to set the extension for</param>
		/// <param name="strExt">A string containing extensions separated by a semi-colon and space</param>
		public void SetExtensions(TextBox box, string strExt)
		{
			// Whitespace-only input clears the list, which then allows any extension.
			if( strExt.Trim().Length>0 )
			{
				// Spaces are stripped before splitting, so ".csv; .txt" gives {".csv", ".txt"}. A
				// trailing ";" leaves an empty entry, which matches text with no extension.
				EnsurePropertiesExist(box).Extensions = strExt.Replace(@" ",string.Empty).Split(';');
			}
			else
			{
				EnsurePropertiesExist(box).Extensions = new string[0];
			}
		}
		#endregion

		#region IsValid
		/// <summary>
		/// Applies the same rules as the TextChanged handler without touching colors or tooltips.
		/// It is true only for an existing file with an allowed extension.
		/// </summary>
		public bool IsValid( TextBox box )
		{
			bool extMatch = false;
			foreach( string ext in EnsurePropertiesExist(box).Extensions )
			{
				if( ext.ToLower()==Path.GetExtension(box.Text).ToLower() )
				{
					extMatch = true;
					break;
				}
			}
			if( EnsurePropertiesExist(box).Extensions.Length==0 )
				extMatch = true;
			if( extMatch==true && (File.Exists(box.Text)==false) )
			{
				return false;
			}
			else if( extMatch==false && EnsurePropertiesExist(box).Extensions.Length > 0 )
			{
				return false;
			}
			return true;
		}
		#endregion

		#region TextBoxProperties
		/// <summary>The necessary properties for the extended <see cref="TextBox"></see></summary>
		private class TextBoxProperties 
		{
			/// <summary>Initializes a new instance of the <see cref="TextBoxProperties"/> class.</summary>
			public TextBoxProperties() 
			{}

			/// <summary>The <see cref="bool"/> value that specifies whether this <see cref="TextBox"/> is extended</summary>
			public bool Enabled;
			/// <summary>The <see cref="TextBox"/>'s original <see cref="Color"/> is cached in this value</summary>
			public Color ForeColorCache = SystemColors.ControlText;
			/// <summary>The <see cref="Color"/> this <see cref="TextBox"/> text is shown in when its file name is invalid</summary>
			public Color ErrorColor = Color.Red;
			/// <summary>The extensions one of which must be present, otherwise this becomes an error</summary>
			public string[] Extensions = new string[0];
		}
		#endregion TextBoxProperties
	}
}
