/*
 * Edits, in place, the attribute table passed to Initialize or RefreshDisplay, showing it in two
 * list views and an interactions list. Every edit writes to oTable and usually calls SetDirty.
 * Most edits then rebuild the whole view through RefreshDisplay, which keeps the selected
 * attribute by index. Level value edits are the exception and update just one list cell.
 * UpdateCommands is the one place that enables, hides and checks the commands from the current
 * selection and from the ReadOnly and Show flags, so every change of these calls it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using LClassWin;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Shows the attributes with their coding methods and rank orders, the levels of the attribute
    /// selected with their values, and the interactions. Unless ReadOnly, labels are edited in
    /// place, a level value through FormEditLevelValue (double-click or the command), the coding
    /// method (one of AvailableCodingMethods) and the rank order through the commands, and
    /// interactions are added and removed. Edits go to the table (an AttributeTable) and mark it
    /// dirty.
    /// </summary>
    public class AttributeView : UserControl
    {
        #region Variables

        private ToolStrip tsCommands = new ToolStrip() { GripStyle = ToolStripGripStyle.Hidden };
        private ToolStripDropDownButton ddAttributes = new ToolStripDropDownButton("Attributes");
        private ToolStripDropDownButton ddCoding = new ToolStripDropDownButton("Coding method");
        private ToolStripDropDownButton ddRankOrder = new ToolStripDropDownButton("Rank order");
        private ToolStripButton tsbtEditValue = new ToolStripButton("Edit level value...");
        private ToolStripMenuItem miImportLevels = new ToolStripMenuItem("Import level labels and values...");
        private SplitContainer splitMain = new SplitContainer() { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
        private CtrlListViewEx lvAttributes = new CtrlListViewEx() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        private CtrlListViewEx lvLevels = new CtrlListViewEx() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        private GroupBox groupInteractions = new GroupBox() { Dock = DockStyle.Bottom, Height = 130, Text = "Interactions" };
        private ListBox lbInteractions = new ListBox() { Dock = DockStyle.Fill, IntegralHeight = false };
        private FlowLayoutPanel panelInteraction = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 29, WrapContents = false };
        private ComboBox cbInteraction1 = new ComboBox() { Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbInteraction2 = new ComboBox() { Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
        private Button btAddInteraction = new Button() { Text = "Add" };
        private Button btRemoveInteraction = new Button() { Text = "Remove" };
        /// <summary>
        /// Set by RefreshDisplay; null until then, which UpdateCommands allows for.
        /// </summary>
        private AttributeTable oTable;
        private bool bReadOnly;
        private bool bShowCodingMethods = true;
        private bool bShowRankOrders = true;

        #endregion
        #region Construction

        public AttributeView()
        {
            tsCommands.Items.AddRange(new ToolStripItem[] { ddAttributes, ddCoding, ddRankOrder, tsbtEditValue });
            foreach (AttributeRankOrder eOrder in EnumerationExtensions.GetValues<AttributeRankOrder>())
            {
                // Tag holds the rank order, so UpdateCommands can check the menu item of the
                // selected attribute's order.
                ddRankOrder.DropDownItems.Add(new ToolStripMenuItem(eOrder.ToString(), null, delegate { SetSelected(a => a.RankOrder = eOrder); }) { Tag = eOrder });
            }
            lvLevels.Columns.Add("Level", 200);
            lvLevels.Columns.Add("Value", 80, HorizontalAlignment.Right);
            splitMain.Panel1.Controls.Add(lvAttributes);
            splitMain.Panel2.Controls.Add(lvLevels);
            // The label's top padding lines its text up with the text of the combo boxes beside
            // it.
            panelInteraction.Controls.AddRange(new Control[] { cbInteraction1, new Label() { Text = "with", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, cbInteraction2, btAddInteraction, btRemoveInteraction });
            groupInteractions.Controls.Add(lbInteractions);
            groupInteractions.Controls.Add(panelInteraction);
            // Docked controls are laid out from the last added to the first, so the tool strip and
            // the interactions box take their edges first and the Fill split container gets what
            // is left.
            Controls.Add(splitMain);
            Controls.Add(groupInteractions);
            Controls.Add(tsCommands);
            Size = new Size(782, 521);
            splitMain.SplitterDistance = 360;

            // Selecting an attribute refills the level list, which in turn updates the commands.
            lvAttributes.SelectedIndexChanged += delegate { ShowLevels(); };
            lvAttributes.AfterLabelEdit += new LabelEditEventHandler(lvAttributes_AfterLabelEdit);
            lvLevels.AfterLabelEdit += new LabelEditEventHandler(lvLevels_AfterLabelEdit);
            lvLevels.SelectedIndexChanged += delegate { UpdateCommands(); };
            lvLevels.DoubleClick += delegate { EditLevelValue(); };
            tsbtEditValue.Click += delegate { EditLevelValue(); };
            lbInteractions.SelectedIndexChanged += delegate { UpdateCommands(); };
            btAddInteraction.Click += new EventHandler(btAddInteraction_Click);
            btRemoveInteraction.Click += new EventHandler(btRemoveInteraction_Click);
        }

        #endregion
        #region Properties

        /// <summary> Whether the attributes are only shown, not edited. </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return bReadOnly; }
            set { bReadOnly = value; UpdateCommands(); }
        }

        /// <summary> Whether the coding methods are shown and can be changed. </summary>
        [DefaultValue(true)]
        public bool ShowCodingMethods
        {
            get { return bShowCodingMethods; }
            set { bShowCodingMethods = value; UpdateCommands(); }
        }

        /// <summary> Whether the interactions are shown and can be changed. </summary>
        [DefaultValue(true)]
        public bool ShowInteractions
        {
            get { return groupInteractions.Visible; }
            // Only visibility changes here; the commands are not updated, since none of them
            // depend on it.
            set { groupInteractions.Visible = value; }
        }

        /// <summary> Whether the rank orders are shown and can be changed. </summary>
        [DefaultValue(true)]
        public bool ShowRankOrders
        {
            get { return bShowRankOrders; }
            set { bShowRankOrders = value; UpdateCommands(); }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Shows the attributes; the extra menu items go to the Attributes menu, followed by the
        /// import of level labels and values, which runs importLevelLabels.
        /// </summary>
        public void Initialize(IAttributeInfo attributes, ToolStripItem[] extraMenuItems, EventHandler importLevelLabels)
        {
            // The items are appended, so each call adds them to the menu again.
            ddAttributes.DropDownItems.AddRange(extraMenuItems);
            ddAttributes.DropDownItems.Add(new ToolStripSeparator());
            ddAttributes.DropDownItems.Add(miImportLevels);
            // The handler is only attached; running the import and refreshing the view afterwards
            // is up to importLevelLabels.
            miImportLevels.Click += importLevelLabels;
            RefreshDisplay(attributes);
        }

        /// <summary>
        /// Shows the attributes, levels and interactions of the table again, keeping the attribute
        /// selected where it still exists.
        /// </summary>
        public void RefreshDisplay(IAttributeInfo attributes)
        {
            // The cast requires an AttributeTable; any other IAttributeInfo throws
            // InvalidCastException.
            oTable = (AttributeTable)attributes;
            // Remembered by position before the list is rebuilt; with nothing selected the first
            // attribute is chosen.
            int iSelected = lvAttributes.SelectedIndices.Count > 0 ? lvAttributes.SelectedIndices[0] : 0;
            ddCoding.DropDownItems.Clear();
            foreach (AttributeCodingMethod eCoding in oTable.AvailableCodingMethods)
            {
                // The coding menu is rebuilt on each call from the table's AvailableCodingMethods,
                // each item setting its own method on the selected attribute.
                ddCoding.DropDownItems.Add(new ToolStripMenuItem(eCoding.ToDescription(), null, delegate { SetSelected(a => a.CodingMethod = eCoding); }) { Tag = eCoding });
            }

            lvAttributes.Columns.Clear();
            lvAttributes.Columns.Add("Attribute", 200);
            // A width of 0 hides the column while keeping the positions of the subitems.
            lvAttributes.Columns.Add("Coding method", bShowCodingMethods ? 110 : 0);
            lvAttributes.Columns.Add("Rank order", bShowRankOrders ? 100 : 0);
            lvAttributes.Items.Clear();
            foreach (Data.Conjoint.Attribute oAttribute in oTable.Attributes)
            {
                lvAttributes.Items.Add(new ListViewItem(new string[] { oAttribute.Label, oAttribute.CodingMethod.ToDescription(), oAttribute.RankOrder.ToString() }));
            }
            // If the table now has fewer attributes than the old index, nothing gets selected and
            // the level list stays empty.
            if (iSelected < lvAttributes.Items.Count)
            {
                lvAttributes.Items[iSelected].Selected = true;
            }

            string[] astrLabels = oTable.Attributes.Select(a => a.Label).ToArray();
            foreach (ComboBox cbAttribute in new ComboBox[] { cbInteraction1, cbInteraction2 })
            {
                cbAttribute.Items.Clear();
                // Combo box positions equal attribute indices, which btAddInteraction_Click passes
                // straight to AddInteraction.
                cbAttribute.Items.AddRange(astrLabels);
            }
            lbInteractions.Items.Clear();
            foreach (AttributeInteraction oInteraction in oTable.Interactions)
            {
                lbInteractions.Items.Add(string.Format("{0} with {1}", AttributeLabel(oInteraction.Attribute1), AttributeLabel(oInteraction.Attribute2)));
            }
            ShowLevels();
        }

        private string AttributeLabel(int iAtt)
        {
            // An index outside the table still gets a 1-based name: index 4 in a table of three
            // attributes shows "Attribute 5".
            return iAtt >= 0 && iAtt < oTable.AttributeCount ? oTable.GetAttributeLabel(iAtt) : string.Format("Attribute {0}", iAtt + 1);
        }

        private int SelectedAttribute
        {
            // -1 when no attribute is selected; the callers check for it before using it as an
            // index.
            get { return lvAttributes.SelectedIndices.Count > 0 ? lvAttributes.SelectedIndices[0] : -1; }
        }

        private void ShowLevels()
        {
            lvLevels.Items.Clear();
            int iAtt = SelectedAttribute;
            // The iAtt test inside the loop condition leaves the list empty when nothing is
            // selected.
            for (int i = 0; iAtt >= 0 && i < oTable.GetAttributeLevelCount(iAtt); i++)
            {
                lvLevels.Items.Add(new ListViewItem(new string[] { oTable.GetAttributeLevelLabel(iAtt, i), oTable.GetAttributeLevelValue(iAtt, i, false).ToString(CultureInfo.CurrentCulture) }));
            }
            UpdateCommands();
        }

        /// <summary>
        /// Enables the commands for the selection, checks the coding method and rank order of the
        /// attribute selected, and hides what the Show properties leave out.
        /// </summary>
        private void UpdateCommands()
        {
            int iAtt = oTable == null ? -1 : SelectedAttribute;
            ddCoding.Visible = bShowCodingMethods;
            ddRankOrder.Visible = bShowRankOrders;
            // Both menus need an attribute to act on, because SetSelected changes
            // oTable[SelectedAttribute].
            ddCoding.Enabled = ddRankOrder.Enabled = !bReadOnly && iAtt >= 0;
            tsbtEditValue.Enabled = !bReadOnly && lvLevels.SelectedIndices.Count > 0;
            miImportLevels.Enabled = !bReadOnly;
            lvAttributes.LabelEdit = lvLevels.LabelEdit = !bReadOnly;
            panelInteraction.Visible = !bReadOnly;
            btRemoveInteraction.Enabled = lbInteractions.SelectedIndex >= 0;
            foreach (ToolStripMenuItem miItem in ddCoding.DropDownItems.Cast<ToolStripMenuItem>().Concat(ddRankOrder.DropDownItems.Cast<ToolStripMenuItem>()))
            {
                // A Tag holds either a coding method or a rank order; a boxed enum equals only a
                // value of its own type, so each item is compared against its own kind.
                miItem.Checked = iAtt >= 0 && (miItem.Tag.Equals(oTable[iAtt].CodingMethod) || miItem.Tag.Equals(oTable[iAtt].RankOrder));
            }
        }

        /// <summary>
        /// Changes the attribute selected and marks the table dirty.
        /// </summary>
        private void SetSelected(Action<Data.Conjoint.Attribute> fnChange)
        {
            // Reached only from the coding and rank order menus, which UpdateCommands enables only
            // while an attribute is selected.
            fnChange(oTable[SelectedAttribute]);
            oTable.SetDirty();
            // The full refresh shows the new value in the attribute list and moves the check marks
            // in the menus.
            RefreshDisplay(oTable);
        }

        private void EditLevelValue()
        {
            int iAtt = SelectedAttribute;
            if (bReadOnly || iAtt < 0 || lvLevels.SelectedIndices.Count == 0)
            {
                return;
            }
            int iLevel = lvLevels.SelectedIndices[0];
            using (FormEditLevelValue frmEdit = new FormEditLevelValue())
            {
                frmEdit.LevelValue = oTable.GetAttributeLevelValue(iAtt, iLevel, false);
                if (frmEdit.ShowDialog(this) == DialogResult.OK)
                {
                    oTable.SetAttributeLevelValue(iAtt, iLevel, frmEdit.LevelValue);
                    // Only the edited cell is updated, with the value read back from the table, so
                    // the list shows what the table stored.
                    lvLevels.Items[iLevel].SubItems[1].Text = oTable.GetAttributeLevelValue(iAtt, iLevel, false).ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        #endregion
        #region Event handlers

        /// <summary>
        /// A blank label is refused.
        /// </summary>
        private void lvAttributes_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // A null Label means the user cancelled the edit.
            if (e.Label == null || e.Label.Trim().Length == 0)
            {
                e.CancelEdit = true;
                return;
            }
            oTable[e.Item].Label = e.Label;
            oTable.SetDirty();
            // Deferred because the list view applies the new label after this handler returns;
            // rebuilding the items during the handler would clear them while the edit is still in
            // progress.
            BeginInvoke(new Action(() => RefreshDisplay(oTable)));
        }

        private void lvLevels_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label == null || e.Label.Trim().Length == 0)
            {
                e.CancelEdit = true;
                return;
            }
            // The label is stored in the table; the list view shows the new text without a
            // refresh.
            oTable.SetAttributeLevelLabel(SelectedAttribute, e.Item, e.Label);
        }

        private void btAddInteraction_Click(object sender, EventArgs e)
        {
            // Both attributes must be chosen and differ; an attribute cannot interact with itself.
            if (cbInteraction1.SelectedIndex >= 0 && cbInteraction2.SelectedIndex >= 0 && cbInteraction1.SelectedIndex != cbInteraction2.SelectedIndex)
            {
                oTable.AddInteraction(cbInteraction1.SelectedIndex, cbInteraction2.SelectedIndex);
                RefreshDisplay(oTable);
            }
        }

        private void btRemoveInteraction_Click(object sender, EventArgs e)
        {
            // The list's positions follow oTable.Interactions, and the button is enabled only
            // while an entry is selected.
            oTable.Interactions.RemoveAt(lbInteractions.SelectedIndex);
            oTable.SetDirty();
            RefreshDisplay(oTable);
        }

        #endregion
    }
}
