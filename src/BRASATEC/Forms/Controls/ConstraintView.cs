/*
 * Shows one described row per constraint and builds new constraints from a row of lists: the type,
 * an attribute, two levels or a second attribute, and a comparator. Choosing a type or an
 * attribute refills the level and second-choice lists, and a change reported by the attributes
 * rebuilds the attribute list, the choices and the rows. Add and Remove edit the ConstraintList
 * directly and then rebuild the rows. The rows keep the list's order, so a row's index is its
 * constraint's index.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Lists the utility constraints and adds or removes them: one level of an attribute against
    /// another, a linear attribute against zero, or two linear attributes against each other. The
    /// choices follow the attributes when they report a change.
    /// </summary>
    public class ConstraintView : UserControl
    {
        #region Variables

        /// <summary>
        /// The type list's index is cast to ConstraintType, so these labels must keep that
        /// enumeration's order.
        /// </summary>
        private static readonly string[] astrTypes = { "Levels of an attribute", "Linear attribute and zero", "Two linear attributes" };
        private ListBox lbConstraints = new ListBox() { Dock = DockStyle.Fill, IntegralHeight = false };
        private FlowLayoutPanel panelEdit = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 60 };
        private ComboBox cbType = new ComboBox() { Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbAttribute = new ComboBox() { Width = 110, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbFirst = new ComboBox() { Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbComparator = new ComboBox() { Width = 45, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbSecond = new ComboBox() { Width = 90, DropDownStyle = ComboBoxStyle.DropDownList };
        private Button btAdd = new Button() { Text = "Add" };
        private Button btRemove = new Button() { Text = "Remove" };
        private IAttributeInfo oAttributes;
        private ConstraintList oConstraints;

        #endregion
        #region Construction

        public ConstraintView()
        {
            cbType.Items.AddRange(astrTypes);
            cbComparator.Items.AddRange(new string[] { "<=", ">=" });
            panelEdit.Controls.AddRange(new Control[] { cbType, cbAttribute, cbFirst, cbComparator, cbSecond, btAdd, btRemove });
            // Breaks the flow after the second choice, so Add and Remove wrap onto the next line
            // of the panel.
            panelEdit.SetFlowBreak(cbSecond, true);
            Controls.Add(lbConstraints);
            Controls.Add(panelEdit);
            cbType.SelectedIndexChanged += delegate { UpdateChoices(); };
            cbAttribute.SelectedIndexChanged += delegate { UpdateChoices(); };
            lbConstraints.SelectedIndexChanged += delegate { btRemove.Enabled = lbConstraints.SelectedIndex >= 0; };
            btAdd.Click += new EventHandler(btAdd_Click);
            btRemove.Click += new EventHandler(btRemove_Click);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Shows the constraints of the list (a ConstraintList) over the attributes.
        /// </summary>
        public void Initialize(IAttributeInfo attributes, IConstraintInfo constraints)
        {
            oAttributes = attributes;
            oConstraints = (ConstraintList)constraints;
            ((ISupportDirtyEvents)attributes).DirtyChanged += delegate { RefreshDisplay(); };
            RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            cbAttribute.Items.Clear();
            cbAttribute.Items.AddRange(Enumerable.Range(0, oAttributes.AttributeCount).Select(i => oAttributes.GetAttributeLabel(i)).ToArray());
            // Clearing the items drops the selection, so the first attribute is chosen again after
            // each refresh; with no attributes none is.
            cbAttribute.SelectedIndex = cbAttribute.Items.Count > 0 ? 0 : -1;
            // Runs only on the first refresh: the type starts at the first kind and the comparator
            // at >=, and later refreshes keep the user's picks.
            if (cbType.SelectedIndex < 0)
            {
                cbType.SelectedIndex = 0;
                cbComparator.SelectedIndex = 1;
            }
            // Called directly because the selections above raise no change when nothing changed,
            // as with no attributes and a type already chosen.
            UpdateChoices();
            RefreshList();
        }

        private void RefreshList()
        {
            lbConstraints.Items.Clear();
            for (int i = 0; i < oConstraints.ConstraintCount; i++)
            {
                lbConstraints.Items.Add(Describe(i));
            }
            btRemove.Enabled = false;
        }

        /// <summary>
        /// Fills the second and third choices for the type and attribute chosen.
        /// </summary>
        private void UpdateChoices()
        {
            ConstraintType eType = (ConstraintType)cbType.SelectedIndex;
            cbFirst.Items.Clear();
            cbSecond.Items.Clear();
            // A level constraint offers the attribute's levels on both sides, two linear
            // attributes offer every attribute as the second, and a linear attribute against zero
            // offers only 0.
            if (eType == ConstraintType.Level && cbAttribute.SelectedIndex >= 0)
            {
                object[] aoLevels = Enumerable.Range(0, oAttributes.GetAttributeLevelCount(cbAttribute.SelectedIndex)).Select(i => (object)oAttributes.GetAttributeLevelLabel(cbAttribute.SelectedIndex, i)).ToArray();
                cbFirst.Items.AddRange(aoLevels);
                cbSecond.Items.AddRange(aoLevels);
            }
            else if (eType == ConstraintType.TwoLinears)
            {
                cbSecond.Items.AddRange(cbAttribute.Items.Cast<object>().ToArray());
            }
            else if (eType == ConstraintType.OneLinearZero)
            {
                cbSecond.Items.Add("0");
            }
            cbFirst.Visible = eType == ConstraintType.Level;
            cbFirst.SelectedIndex = cbFirst.Items.Count > 0 ? 0 : -1;
            // With two or more entries the second is chosen, so a level constraint starts as level
            // 1 against level 2. With one entry, as for zero, that entry is chosen, and with none
            // the index stays -1.
            cbSecond.SelectedIndex = cbSecond.Items.Count > 1 ? 1 : cbSecond.Items.Count - 1;
            // Add needs both an attribute and a second choice, so with no attributes it stays
            // disabled.
            btAdd.Enabled = cbAttribute.SelectedIndex >= 0 && cbSecond.SelectedIndex >= 0;
        }

        private string Describe(int iIdx)
        {
            int iAtt = 0, iSecond = 0, iLevel = 0;
            ConstraintComparator eComparator = ConstraintComparator.GreaterEqual;
            // The comparator starts as >= and each branch overwrites it; the default branch
            // handles TwoLinears and any other type.
            switch (oConstraints.GetConstraintType(iIdx))
            {
                case ConstraintType.Level:
                    oConstraints.GetLevelConstraint(iIdx, ref iAtt, ref iLevel, ref iSecond);
                    // The level getter has no comparator argument, so the comparator is read from
                    // the stored constraint.
                    eComparator = oConstraints.Constraints[iIdx].Comparator;
                    return string.Format("{0}: {1} {2} {3}", AttributeLabel(iAtt), LevelLabel(iAtt, iLevel), Symbol(eComparator), LevelLabel(iAtt, iSecond));
                case ConstraintType.OneLinearZero:
                    oConstraints.GetLinearZeroConstraint(iIdx, ref iAtt, ref eComparator);
                    return string.Format("{0} {1} 0", AttributeLabel(iAtt), Symbol(eComparator));
                default:
                    oConstraints.GetTwoLinearsConstraint(iIdx, ref iAtt, ref eComparator, ref iSecond);
                    return string.Format("{0} {1} {2}", AttributeLabel(iAtt), Symbol(eComparator), AttributeLabel(iSecond));
            }
        }

        private string AttributeLabel(int iAtt)
        {
            // An attribute number outside the current attributes is shown as a numbered
            // placeholder; for example, 5 with three attributes gives Attribute 6.
            return iAtt >= 0 && iAtt < oAttributes.AttributeCount ? oAttributes.GetAttributeLabel(iAtt) : string.Format("Attribute {0}", iAtt + 1);
        }

        private string LevelLabel(int iAtt, int iLevel)
        {
            // Falls back the same way when either the attribute or the level is out of range.
            return iAtt >= 0 && iAtt < oAttributes.AttributeCount && iLevel >= 0 && iLevel < oAttributes.GetAttributeLevelCount(iAtt) ?
                oAttributes.GetAttributeLevelLabel(iAtt, iLevel) : string.Format("Level {0}", iLevel + 1);
        }

        private static string Symbol(ConstraintComparator eComparator)
        {
            return eComparator == ConstraintComparator.LessEqual ? "<=" : ">=";
        }

        #endregion
        #region Event handlers

        /// <summary>
        /// The list keeps attributes and levels 1-based.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            // The comparator list holds <= then >=, so index 0 gives LessEqual and anything else
            // GreaterEqual.
            ConstraintComparator eComparator = cbComparator.SelectedIndex == 0 ? ConstraintComparator.LessEqual : ConstraintComparator.GreaterEqual;
            // The box index is 0-based, so the second attribute listed is stored as 2; the level
            // indexes and the second attribute of TwoLinears are shifted the same way.
            int iAtt = cbAttribute.SelectedIndex + 1;
            switch ((ConstraintType)cbType.SelectedIndex)
            {
                case ConstraintType.Level:
                    oConstraints.AddConstraint(new LevelConstraint(iAtt, cbFirst.SelectedIndex + 1, cbSecond.SelectedIndex + 1) { Comparator = eComparator });
                    break;
                case ConstraintType.OneLinearZero:
                    oConstraints.AddConstraint(new LinearZeroConstraint(iAtt, eComparator));
                    break;
                default:
                    oConstraints.AddConstraint(new TwoLinearsConstraint(iAtt, eComparator, cbSecond.SelectedIndex + 1));
                    break;
            }
            RefreshList();
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // Remove is enabled only while a row is selected, and the rows follow the list's
            // order, so this index names the chosen constraint. The removal goes straight to the
            // collection, so SetDirty is called here.
            oConstraints.Constraints.RemoveAt(lbConstraints.SelectedIndex);
            oConstraints.SetDirty();
            RefreshList();
        }

        #endregion
    }
}
