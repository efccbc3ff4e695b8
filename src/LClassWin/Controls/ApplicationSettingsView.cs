/*
 * Settings panel that exposes each application setting as a property reading and writing a child
 * control directly, so the controls themselves hold the state and nothing is copied until a caller
 * reads a property. A caller loads saved values by setting the properties and reads them back
 * after editing. The constructor must run InitializeComponent before filling the startup combo
 * box, because that call creates the controls. Every property is hidden from the designer so that
 * runtime values are not written into the generated layout code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using BRASATEC.Forms;

using BRASATEC;
using BRASATEC.Forms.Controls;
using BRASATEC.Application;

namespace LClassWin.Controls
{
    // ------------------------------------------------------------------------
    public partial class ApplicationSettingsView : UserControl
    {
        #region Properties

        // --------------------------------------------------------------------
        /// <summary> Location of the user's project files. </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String ProjectFolder
        {
            // Leading and trailing spaces the user types are removed on read, so callers get the
            // path without them.
            get { return folderProject.Folder.Trim(); }
            // The value must not be null, since Trim is called on it before it reaches the folder
            // browser.
            set { folderProject.Folder = value.Trim(); }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean CSV
        {
            // The output-file flags below all follow the same pattern, each mapping straight to
            // one check box's Checked state with no validation or linked logic between them.
            get { return ckCSV.Checked; }
            set { ckCSV.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean PROB
        {
            get { return ckPROB.Checked; }
            set { ckPROB.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean INDV
        {
            get { return ckINDV.Checked; }
            set { ckINDV.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean LAY
        {
            get { return ckLAY.Checked; }
            set { ckLAY.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean LCU
        {
            get { return ckLCU.Checked; }
            set { ckLCU.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean ID
        {
            get { return ckID.Checked; }
            set { ckID.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean Pxx
        {
            get { return ckPxx.Checked; }
            set { ckPxx.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean LOG
        {
            get { return ckLOG.Checked; }
            set { ckLOG.Checked = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo Locale
        {
            // The picker starts with a null culture from the layout code, so this returns null
            // until a caller assigns a locale.
            get { return pickLocale.CurrentCulture; }
            set { pickLocale.CurrentCulture = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StartupOption StartupOption
        {
            // The unboxing cast requires a selected item; with no selection SelectedValue is null
            // and the cast throws, so a value should be set after construction before this is
            // read.
            get { return (StartupOption)cbStartupOption.SelectedValue; }
            // Selection works only against the StartupOption list filled in the constructor, so
            // this must not be used before construction completes.
            set { cbStartupOption.SelectedValue = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WebUpdateCheckOptions UpdateCheckOption
        {
            get { return viewUpdateCheckOption.Option; }
            set { viewUpdateCheckOption.Option = value; }
        }

        // --------------------------------------------------------------------
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font DataEditorFont
        {
            // The chosen font lives in the selector's Font property, so reading returns whatever
            // the selector currently holds.
            get { return viewFontSelector.Font; }
            set { viewFontSelector.Font = value; }
        }

        #endregion
        #region Constructor

        // --------------------------------------------------------------------
        public ApplicationSettingsView()
        {
            // Must run first: it creates cbStartupOption, which the next call passes by reference
            // and would otherwise be null.
            InitializeComponent();

            // The combo box is passed by ref, so the helper may replace the field; it is given
            // every StartupOption value as the list to choose from.
            ComboBoxHelper<StartupOption>.CreateHelpers
                    (ref cbStartupOption, EnumerationExtensions.GetValues<StartupOption>());
        }

        #endregion
    }
}
