/*
 * Shows a respondent filter list as rows of variable label, comparator text and value. Below the
 * rows, an edit bar with variable and comparator boxes, a value box and Add and Remove buttons
 * changes the list. Initialize stores the demographics and filter list, fills the comparator box
 * and subscribes to the demographics' DirtyChanged event. Each add, remove or demographics change
 * calls RefreshDisplay, which rebuilds the variable box and every row from the data. Filter
 * variables are 1-based: variable n is the label at index n - 1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Lists the respondent filters and, unless ReadOnly, adds a filter of a demographic variable,
    /// a comparator and a value, or removes the one selected. The variables follow the
    /// demographics when they report a change.
    /// </summary>
    public class RespondentFilterView : UserControl
    {
        #region Variables

        /// <summary>
        /// Single selection, so Remove acts on at most one row.
        /// </summary>
        private ListView lvFilters = new ListView() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        private FlowLayoutPanel panelEdit = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 29, WrapContents = false };
        private ComboBox cbVariable = new ComboBox() { Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbComparator = new ComboBox() { Width = 140, DropDownStyle = ComboBoxStyle.DropDownList };
        private TextBox txValue = new TextBox() { Width = 60, Text = "1" };
        private Button btAdd = new Button() { Text = "Add", Width = 50 };
        private Button btRemove = new Button() { Text = "Remove", Width = 60 };
        private IDemographicData oDemographics;
        private RespondentFilterList oFilters;

        #endregion
        #region Construction

        public RespondentFilterView()
        {
            lvFilters.Columns.Add("Variable", 180);
            lvFilters.Columns.Add("Comparator", 140);
            lvFilters.Columns.Add("Value", 80);
            panelEdit.Controls.AddRange(new Control[] { cbVariable, cbComparator, txValue, btAdd, btRemove });
            Controls.Add(lvFilters);
            Controls.Add(panelEdit);
            btAdd.Click += new EventHandler(btAdd_Click);
            btRemove.Click += new EventHandler(btRemove_Click);
            // Remove is enabled only while a row is selected; RefreshDisplay clears the rows and
            // disables it again.
            lvFilters.SelectedIndexChanged += delegate { btRemove.Enabled = lvFilters.SelectedIndices.Count > 0; };
        }

        #endregion
        #region Properties

        /// <summary> Whether the filters are only shown, not edited. </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            // ReadOnly has no field of its own: it is read back from the edit bar's visibility.
            get { return !panelEdit.Visible; }
            set { panelEdit.Visible = !value; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Shows the filters of the list (a RespondentFilterList) over the demographic variables.
        /// </summary>
        public void Initialize(IDemographicData demographics, IRespondentFilterInfo filters)
        {
            oDemographics = demographics;
            // The cast needs a RespondentFilterList; any other IRespondentFilterInfo throws
            // InvalidCastException here.
            oFilters = (RespondentFilterList)filters;
            // Filled once the view has a parent, which binds the box even while it is hidden.
            ComboBoxHelper<RespondentFilterComparator>.CreateHelpers(ref cbComparator, EnumerationExtensions.GetValues<RespondentFilterComparator>());
            ((ISupportDirtyEvents)demographics).DirtyChanged += delegate { RefreshDisplay(); };
            // Initialize must run before RefreshDisplay or the buttons are used, since they read
            // oDemographics and oFilters.
            RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            string[] astrLabels = oDemographics.DemographicLabels.ToArray();
            cbVariable.Items.Clear();
            cbVariable.Items.AddRange(astrLabels);
            // With no labels, nothing is selected and Add is disabled, as Add would otherwise
            // build a filter for variable 0.
            cbVariable.SelectedIndex = astrLabels.Length > 0 ? 0 : -1;
            btAdd.Enabled = astrLabels.Length > 0;
            lvFilters.Items.Clear();
            foreach (RespondentFilter oFilter in oFilters.Filters)
            {
                // Example: with five labels, a filter on variable 3 shows astrLabels[2], while
                // variable 0 or 7 shows its bare number. The comparator text comes from the
                // comparator box item whose value matches; First throws if none does.
                lvFilters.Items.Add(new ListViewItem(new string[]
                {
                    oFilter.Variable > 0 && oFilter.Variable <= astrLabels.Length ? astrLabels[oFilter.Variable - 1] : oFilter.Variable.ToString(),
                    cbComparator.Items.Cast<ComboBoxHelper<RespondentFilterComparator>>().First(h => h.Value == oFilter.Comparator).Text,
                    oFilter.CompareValue.ToString(CultureInfo.CurrentCulture)
                }));
            }
            // Clearing the rows drops any selection, so Remove is disabled to match.
            btRemove.Enabled = false;
        }

        #endregion
        #region Event handlers

        private void btAdd_Click(object sender, EventArgs e)
        {
            // SelectedIndex + 1 turns the box index into the 1-based variable number, so the first
            // label gives variable 1.
            oFilters.AddRespondentFilter(new RespondentFilter(cbVariable.SelectedIndex + 1, (RespondentFilterComparator)cbComparator.SelectedValue, SafeConvert.ToDouble(txValue.Text)));
            RefreshDisplay();
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // The row index matches the filter index because RefreshDisplay builds the rows in
            // Filters order.
            oFilters.Filters.RemoveAt(lvFilters.SelectedIndices[0]);
            // The filter is removed from the Filters collection directly, so SetDirty is called
            // afterwards to mark the list changed.
            oFilters.SetDirty();
            RefreshDisplay();
        }

        #endregion
    }
}
