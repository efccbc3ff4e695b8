/*
 * Adds numeric settings to any TextBox as extender properties. The settings are kept per box in a
 * dictionary, and a box gets defaults on first access. Enabling a box records its fore colour and
 * hooks KeyPress, TextChanged and Leave; disabling unhooks them, restores the colour and clears
 * the tool tip. Each text change revalidates the box: the text is parsed in the current culture
 * with styles from the box's settings, then checked against Min..Max, and the result sets the
 * colour and tool tip. The key filter judges one character at a time, so text the filter lets
 * through can still be invalid, and validation catches it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Turns text boxes into numeric entry fields: keys that cannot belong to an allowed number are
    /// refused, a value that is no number or lies outside Min..Max is shown in the error colour
    /// with a tool tip, and an emptied box gets its default back when it loses the focus.
    /// </summary>
    [ProvideProperty("Enabled", typeof(TextBox))]
    [ProvideProperty("AllowDecimal", typeof(TextBox))]
    [ProvideProperty("AllowNegative", typeof(TextBox))]
    [ProvideProperty("Default", typeof(TextBox))]
    [ProvideProperty("Min", typeof(TextBox))]
    [ProvideProperty("Max", typeof(TextBox))]
    [ProvideProperty("ErrorColor", typeof(TextBox))]
    public class NumericTextBoxExtender : Component, IExtenderProvider
    {
        #region Variables

        /// <summary>
        /// Placeholder {0} is Min and {1} is Max; with the default settings these are
        /// double.MinValue and double.MaxValue.
        /// </summary>
        private const string strRangeError = "The value must be a number between {0} and {1}.";
        private readonly Dictionary<TextBox, TextBoxProperties> dictProperties = new Dictionary<TextBox, TextBoxProperties>();
        private readonly ToolTip oToolTip = new ToolTip();

        #endregion
        #region Constructors

        public NumericTextBoxExtender()
        {
        }

        public NumericTextBoxExtender(IContainer oContainer) : this()
        {
            oContainer.Add(this);
        }

        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                oToolTip.Dispose();
            }
            base.Dispose(bDisposing);
        }

        #endregion
        #region Extended properties

        /// <summary>
        /// Only TextBox instances receive the extender properties.
        /// </summary>
        public bool CanExtend(object oExtendee)
        {
            return oExtendee is TextBox;
        }

        [Category("NumericTextBoxExtender"), Description("Whether this is a numeric text box")]
        public bool GetEnabled(TextBox box) { return Props(box).bEnabled; }

        /// <summary>
        /// The equality check returns early so the handlers are never attached twice.
        /// </summary>
        public void SetEnabled(TextBox box, bool bEnabled)
        {
            TextBoxProperties oProps = Props(box);
            if (oProps.bEnabled == bEnabled)
            {
                return;
            }
            oProps.bEnabled = bEnabled;
            if (bEnabled)
            {
                // The normal colour is saved before Validate can switch the box to the error
                // colour; disabling restores the saved colour.
                oProps.oForeColor = box.ForeColor;
                box.KeyPress += Box_KeyPress;
                box.TextChanged += Box_TextChanged;
                box.Leave += Box_Leave;
                // Validates at once so that text already in the box shows its state.
                Validate(box);
            }
            else
            {
                box.KeyPress -= Box_KeyPress;
                box.TextChanged -= Box_TextChanged;
                box.Leave -= Box_Leave;
                box.ForeColor = oProps.oForeColor;
                oToolTip.SetToolTip(box, string.Empty);
            }
        }

        [Category("NumericTextBoxExtender"), Description("Whether the number may have decimals")]
        public bool GetAllowDecimal(TextBox box) { return Props(box).bAllowDecimal; }
        public void SetAllowDecimal(TextBox box, bool bAllow) { Props(box).bAllowDecimal = bAllow; Validate(box); }

        [Category("NumericTextBoxExtender"), Description("Whether the number may be negative")]
        public bool GetAllowNegative(TextBox box) { return Props(box).bAllowNegative; }
        public void SetAllowNegative(TextBox box, bool bAllow) { Props(box).bAllowNegative = bAllow; Validate(box); }

        [Category("NumericTextBoxExtender"), Description("The value an emptied box gets back")]
        public double GetDefault(TextBox box) { return Props(box).dDefault; }
        /// <summary>
        /// Does not validate because the default is only used when the box loses the focus.
        /// </summary>
        public void SetDefault(TextBox box, double dDefault) { Props(box).dDefault = dDefault; }

        [Category("NumericTextBoxExtender"), Description("The smallest valid value")]
        public double GetMin(TextBox box) { return Props(box).dMin; }
        public void SetMin(TextBox box, double dMin) { Props(box).dMin = dMin; Validate(box); }

        [Category("NumericTextBoxExtender"), Description("The largest valid value")]
        public double GetMax(TextBox box) { return Props(box).dMax; }
        public void SetMax(TextBox box, double dMax) { Props(box).dMax = dMax; Validate(box); }

        [Category("NumericTextBoxExtender"), Description("The text colour of an invalid value")]
        public Color GetErrorColor(TextBox box) { return Props(box).oErrorColor; }
        public void SetErrorColor(TextBox box, Color oColor) { Props(box).oErrorColor = oColor; Validate(box); }

        #endregion
        #region Validation

        /// <summary>
        /// Whether the box holds a number that its settings allow and that lies in its range.
        /// </summary>
        public bool IsValid(TextBox box)
        {
            TextBoxProperties oProps = Props(box);
            double dValue;
            // Both bounds are inclusive: with Min 0 and Max 10, "10" is valid and "10.5" is not.
            return TryParse(box.Text, oProps.bAllowDecimal, oProps.bAllowNegative, out dValue) &&
                dValue >= oProps.dMin && dValue <= oProps.dMax;
        }

        /// <summary>
        /// Parses text in the current culture: a sign only where negatives are allowed, a decimal
        /// separator or exponent only where decimals are.
        /// </summary>
        internal static bool TryParse(string strText, bool bAllowDecimal, bool bAllowNegative, out double dValue)
        {
            // Only the options added below are allowed, so group separators such as "1,000" never
            // parse.
            NumberStyles eStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
            if (bAllowNegative)
            {
                eStyle |= NumberStyles.AllowLeadingSign;
            }
            if (bAllowDecimal)
            {
                // An exponent comes only with decimals: "1e3" parses only when decimals are
                // allowed, and "-5" only when negatives are.
                eStyle |= NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;
            }
            // NaN and infinity count as invalid, so no infinite value passes, however the runtime
            // treats an overflowing input such as "1e400".
            return double.TryParse(strText, eStyle, CultureInfo.CurrentCulture, out dValue) &&
                !double.IsNaN(dValue) && !double.IsInfinity(dValue);
        }

        /// <summary>
        /// Whether a typed character can be part of an allowed number.
        /// </summary>
        internal static bool IsKeyAllowed(char c, bool bAllowDecimal, bool bAllowNegative)
        {
            NumberFormatInfo oFormat = CultureInfo.CurrentCulture.NumberFormat;
            // Control characters such as Backspace always pass. IndexOf tests whether c belongs to
            // the sign or separator strings, but position is not checked, so "5-" can be typed and
            // is then shown as invalid.
            return char.IsControl(c) || char.IsDigit(c) ||
                (bAllowNegative && oFormat.NegativeSign.IndexOf(c) >= 0) ||
                (bAllowDecimal && (oFormat.NumberDecimalSeparator.IndexOf(c) >= 0 || c == 'e' || c == 'E'));
        }

        private void Validate(TextBox box)
        {
            TextBoxProperties oProps = Props(box);
            // Setting Min, Max or similar on a box that is not numeric leaves its colour and tool
            // tip alone.
            if (!oProps.bEnabled)
            {
                return;
            }
            bool bValid = IsValid(box);
            box.ForeColor = bValid ? oProps.oForeColor : oProps.oErrorColor;
            // An empty tip removes the tool tip from a valid box.
            oToolTip.SetToolTip(box, bValid ? string.Empty : string.Format(strRangeError, oProps.dMin, oProps.dMax));
        }

        #endregion
        #region Event handlers

        private void Box_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBoxProperties oProps = Props((TextBox)sender);
            // Setting Handled to true drops the character before it reaches the box.
            e.Handled = !IsKeyAllowed(e.KeyChar, oProps.bAllowDecimal, oProps.bAllowNegative);
        }

        private void Box_TextChanged(object sender, System.EventArgs e)
        {
            Validate((TextBox)sender);
        }

        private void Box_Leave(object sender, System.EventArgs e)
        {
            TextBox box = (TextBox)sender;
            // Text of only white space counts as empty. Writing the default raises TextChanged, so
            // the default is validated too and shows as an error if it lies outside Min..Max.
            if (box.Text.Trim().Length == 0)
            {
                box.Text = Props(box).dDefault.ToString(CultureInfo.CurrentCulture);
            }
        }

        #endregion
        #region TextBoxProperties

        /// <summary>
        /// Creates the settings on first use, so a getter called before any setter sees the
        /// defaults below.
        /// </summary>
        private TextBoxProperties Props(TextBox box)
        {
            TextBoxProperties oProps;
            if (!dictProperties.TryGetValue(box, out oProps))
            {
                oProps = new TextBoxProperties();
                dictProperties[box] = oProps;
            }
            return oProps;
        }

        /// <summary> The settings of one extended box. </summary>
        private class TextBoxProperties
        {
            /// <summary>
            /// False by default, so a box is not numeric until SetEnabled(box, true).
            /// </summary>
            public bool bEnabled;
            public bool bAllowDecimal = true;
            public bool bAllowNegative = true;
            public double dDefault;
            public double dMin = double.MinValue;
            public double dMax = double.MaxValue;
            public Color oErrorColor = Color.Red;
            /// <summary>
            /// Replaced by the box's own colour when the box is enabled.
            /// </summary>
            public Color oForeColor = SystemColors.WindowText;
        }

        #endregion
    }
}
