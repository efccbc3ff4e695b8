using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Lists NoneText and then the demographic variables; the item chosen is the weighting
    /// variable, so item 0 (NoneText) is no weighting and item n the n-th variable. The list
    /// follows the demographics when they report a change.
    /// </summary>
    public class RespondentWeightView : ListBox
    {
        private IDemographicData oDemographics;
        private IRespondentWeightInfo oWeights;

        /// <summary> The first item, which stands for no weighting. </summary>
        [DefaultValue("")]
        public string NoneText { get; set; } = string.Empty;

        public void Initialize(IDemographicData demographics, IRespondentWeightInfo weights)
        {
            oDemographics = demographics;
            oWeights = weights;
            ((ISupportDirtyEvents)demographics).DirtyChanged += delegate { RefreshDisplay(); };
            RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            IRespondentWeightInfo oInfo = oWeights;
            oWeights = null;
            Items.Clear();
            Items.Add(NoneText);
            Items.AddRange(oDemographics.DemographicLabels.ToArray());
            int iVariable = oInfo.GetRespondentWeightingVariable();
            SelectedIndex = iVariable < Items.Count ? iVariable : -1;
            oWeights = oInfo;
        }

        /// <summary>
        /// Mono scrolls the item selected to the top when the list is first shown; the list starts
        /// at NoneText instead.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && Items.Count > 0)
            {
                TopIndex = 0;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (oWeights != null && SelectedIndex >= 0)
            {
                oWeights.SetRespondentWeightingVariable(SelectedIndex);
            }
        }
    }
}
