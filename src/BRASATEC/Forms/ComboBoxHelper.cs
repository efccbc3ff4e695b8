using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// One entry of a combo box filled by <see cref="CreateHelpers"/>: a value and the text shown
    /// for it.
    /// </summary>
    public class ComboBoxHelper<T>
    {
        #region Properties

        /// <summary> The value the entry stands for; the box's ValueMember. </summary>
        public T Value { get; private set; }

        /// <summary> The text shown; the box's DisplayMember. </summary>
        public string Text { get; private set; }

        #endregion
        #region Construction

        private ComboBoxHelper(T oValue)
        {
            Value = oValue;
            Text = GetText(oValue);
        }

        /// <summary>
        /// Replaces the items of the box with one entry per value, so that afterwards the box's
        /// SelectedValue gets and sets a T.
        /// </summary>
        public static void CreateHelpers(ref ComboBox cb, IEnumerable<T> values)
        {
            cb.DataSource = null;
            cb.Items.Clear();
            cb.DisplayMember = "Text";
            cb.ValueMember = "Value";
            cb.DataSource = values.Select(v => new ComboBoxHelper<T>(v)).ToList();
        }

        #endregion
        #region Text

        /// <summary>
        /// An enum member's Description attribute, or its name split into words
        /// ("OpenMostRecent" gives "Open Most Recent"); other values as ToString gives them.
        /// </summary>
        private static string GetText(T oValue)
        {
            string strName = oValue == null ? string.Empty : oValue.ToString();
            if (typeof(T).IsEnum)
            {
                FieldInfo oField = typeof(T).GetField(strName);
                DescriptionAttribute oDescription = oField == null ? null :
                    oField.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
                if (oDescription != null)
                {
                    return oDescription.Description;
                }
                strName = Regex.Replace(strName, "(?<=[a-z])(?=[A-Z])", " ");
            }
            return strName;
        }

        /// <summary> The shown text. </summary>
        public override string ToString()
        {
            return Text;
        }

        #endregion
    }
}
