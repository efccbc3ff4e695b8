using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A labelled numeric entry field. Keys that cannot belong to an allowed number are refused;
    /// typed text that is no allowed number or lies outside Min..Max is shown in ErrorColor with
    /// OutOfRangeText as its tool tip and leaves Value as it was. Value itself takes any number,
    /// since the designers set it before the range; IsValid tells whether the field is in range.
    /// </summary>
    public class NumberSetting : UserControl
    {
        /// <summary> Which side of the control the number field stands on. </summary>
        public enum NumberFieldAlignment
        {
            Left,
            Right
        }

        #region Variables

        private readonly Label lblText = new Label();
        private readonly TextBox txtNumber = new TextBox();
        private readonly ToolTip oToolTip = new ToolTip();
        private double dValue;
        private double dMin;
        private double dMax;
        private bool bAllowDecimal = true;
        private bool bAllowNegative = true;
        private bool bUpdating;
        private Color oErrorColor = Color.Red;
        private NumberFieldAlignment eFieldAlign = NumberFieldAlignment.Right;
        private int iFieldWidth = 75;
        private string strOutOfRangeText = "This value must be between {0} and {1}.";

        #endregion
        #region Properties

        [DefaultValue(true)]
        public bool AllowDecimal
        {
            get { return bAllowDecimal; }
            set { bAllowDecimal = value; UpdateState(); }
        }

        [DefaultValue(true)]
        public bool AllowNegative
        {
            get { return bAllowNegative; }
            set { bAllowNegative = value; UpdateState(); }
        }

        /// <summary> The value a caller restores as the default; the field does not use it itself. </summary>
        public double Default { get; set; }

        public double Min
        {
            get { return dMin; }
            set { dMin = value; UpdateState(); }
        }

        public double Max
        {
            get { return dMax; }
            set { dMax = value; UpdateState(); }
        }

        /// <summary>
        /// The last number set or typed in range. Setting it shows it in the field and raises
        /// ValueChanged when it differs.
        /// </summary>
        public double Value
        {
            get { return dValue; }
            set
            {
                bool bChanged = value != dValue;
                dValue = value;
                bUpdating = true;
                txtNumber.Text = value.ToString(CultureInfo.CurrentCulture);
                bUpdating = false;
                UpdateState();
                if (bChanged)
                {
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;

        public Color ErrorColor
        {
            get { return oErrorColor; }
            set { oErrorColor = value; UpdateState(); }
        }

        public Color TextColor
        {
            get { return lblText.ForeColor; }
            set { lblText.ForeColor = value; }
        }

        [DefaultValue(NumberFieldAlignment.Right)]
        public NumberFieldAlignment NumberFieldAlign
        {
            get { return eFieldAlign; }
            set { eFieldAlign = value; PerformLayout(); }
        }

        [DefaultValue(75)]
        public int NumberFieldWidth
        {
            get { return iFieldWidth; }
            set { iFieldWidth = value; PerformLayout(); }
        }

        /// <summary> The tool tip of a value out of range; {0} is Min and {1} Max. </summary>
        public string OutOfRangeText
        {
            get { return strOutOfRangeText; }
            set { strOutOfRangeText = value; UpdateState(); }
        }

        public ContentAlignment TextAlign
        {
            get { return lblText.TextAlign; }
            set { lblText.TextAlign = value; }
        }

        /// <summary> The label beside the field. </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return lblText.Text; }
            set { lblText.Text = value; }
        }

        #endregion
        #region Construction

        public NumberSetting()
        {
            txtNumber.TextAlign = HorizontalAlignment.Right;
            txtNumber.KeyPress += TxtNumber_KeyPress;
            txtNumber.TextChanged += TxtNumber_TextChanged;
            lblText.AutoEllipsis = true;
            Controls.Add(lblText);
            Controls.Add(txtNumber);
            Value = 0;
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
        #region Validation

        /// <summary> Whether the field holds an allowed number between Min and Max. </summary>
        public bool IsValid()
        {
            double d;
            return TryGetNumber(out d);
        }

        private bool TryGetNumber(out double d)
        {
            return NumericTextBoxExtender.TryParse(txtNumber.Text, bAllowDecimal, bAllowNegative, out d) && d >= dMin && d <= dMax;
        }

        private void UpdateState()
        {
            bool bValid = IsValid();
            txtNumber.ForeColor = bValid ? SystemColors.WindowText : oErrorColor;
            oToolTip.SetToolTip(txtNumber, bValid ? string.Empty : string.Format(strOutOfRangeText, dMin, dMax));
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        #endregion
        #region Layout and event handlers

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int iWidth = Math.Min(iFieldWidth, ClientSize.Width);
            int iTop = Math.Max(0, (ClientSize.Height - txtNumber.Height) / 2);
            int iFieldLeft = eFieldAlign == NumberFieldAlignment.Right ? ClientSize.Width - iWidth : 0;
            txtNumber.SetBounds(iFieldLeft, iTop, iWidth, txtNumber.Height);
            lblText.SetBounds(eFieldAlign == NumberFieldAlignment.Right ? 0 : iWidth + 4, 0,
                Math.Max(0, ClientSize.Width - iWidth - 4), ClientSize.Height);
        }

        private void TxtNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !NumericTextBoxExtender.IsKeyAllowed(e.KeyChar, bAllowDecimal, bAllowNegative);
        }

        private void TxtNumber_TextChanged(object sender, EventArgs e)
        {
            if (bUpdating)
            {
                return;
            }
            double d;
            if (TryGetNumber(out d) && d != dValue)
            {
                dValue = d;
                OnValueChanged(EventArgs.Empty);
            }
            UpdateState();
        }

        #endregion
    }
}
