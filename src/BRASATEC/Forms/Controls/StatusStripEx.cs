using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A status bar that reports long operations: a message, a progress bar and a cancel button
    /// shown between Begin and End. Between messages it shows DefaultMessage, as a link that raises
    /// LinkClicked when DefaultIsLink.
    /// </summary>
    public class StatusStripEx : StatusStrip, IStatus
    {
        #region Variables

        private readonly ToolStripStatusLabel lblMessage = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar barProgress = new ToolStripProgressBar();
        private readonly ToolStripButton btCancel = new ToolStripButton("Cancel");
        private string strDefaultMessage = string.Empty;
        private bool bDefaultIsLink;
        private bool bShowingDefault = true;
        private bool bCancelEnabled = true;
        private bool bVisualProgress = true;
        private bool bCancelled;
        private int iBeginCount;

        #endregion
        #region Properties and events

        [DefaultValue(false)]
        public bool DefaultIsLink
        {
            get { return bDefaultIsLink; }
            set { bDefaultIsLink = value; RefreshDefault(); }
        }

        [DefaultValue("")]
        public string DefaultMessage
        {
            get { return strDefaultMessage; }
            set { strDefaultMessage = value ?? string.Empty; RefreshDefault(); }
        }

        /// <summary> Raised by a click on the default message while it is a link. </summary>
        public event LinkClickedEventHandler LinkClicked;

        #endregion
        #region Construction

        public StatusStripEx()
        {
            lblMessage.Spring = true;
            lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            lblMessage.Click += LblMessage_Click;
            barProgress.Visible = false;
            btCancel.Visible = false;
            btCancel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btCancel.Click += BtCancel_Click;
            Items.AddRange(new ToolStripItem[] { lblMessage, barProgress, btCancel });
        }

        #endregion
        #region IStatus

        public void SetMessage(string strMessage)
        {
            bShowingDefault = false;
            ShowMessage(strMessage, false);
        }

        public void RestoreDefaultMessage()
        {
            bShowingDefault = true;
            ShowMessage(strDefaultMessage, bDefaultIsLink);
        }

        public void EnableCancel(bool bEnable)
        {
            bCancelEnabled = bEnable;
            btCancel.Visible = bEnable && iBeginCount > 0;
        }

        public void EnableVisualProgress(bool bEnable)
        {
            bVisualProgress = bEnable;
            barProgress.Visible = bEnable && iBeginCount > 0;
        }

        /// <summary> Starts an operation; nested calls count, and only the outermost shows the bar. </summary>
        public void Begin()
        {
            if (iBeginCount++ == 0)
            {
                bCancelled = false;
                btCancel.Enabled = true;
                barProgress.Value = barProgress.Minimum;
                barProgress.Visible = bVisualProgress;
                btCancel.Visible = bCancelEnabled;
            }
        }

        public void End()
        {
            if (iBeginCount > 0 && --iBeginCount == 0)
            {
                barProgress.Visible = false;
                btCancel.Visible = false;
            }
        }

        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            barProgress.Maximum = Math.Max(iMin, iMax);
            barProgress.Minimum = iMin;
            barProgress.Step = iIncrement;
        }

        /// <summary> Moves the bar; a message that is not empty replaces the shown one. </summary>
        public void SetPosition(int iPosition, string strMsg)
        {
            barProgress.Value = Math.Max(barProgress.Minimum, Math.Min(barProgress.Maximum, iPosition));
            if (!string.IsNullOrEmpty(strMsg))
            {
                SetMessage(strMsg);
            }
            else if (IsHandleCreated)
            {
                Update();
            }
        }

        public void IncrementPosition(string strMsg)
        {
            SetPosition(barProgress.Value + barProgress.Step, strMsg);
        }

        /// <summary>
        /// Lets pending window messages run, so that a click on Cancel during a long operation
        /// gets through, then tells whether Cancel was clicked since Begin.
        /// </summary>
        public bool CheckForCancel()
        {
            System.Windows.Forms.Application.DoEvents();
            return bCancelEnabled && bCancelled;
        }

        #endregion
        #region Helpers and event handlers

        private void RefreshDefault()
        {
            if (bShowingDefault)
            {
                RestoreDefaultMessage();
            }
        }

        private void ShowMessage(string strMessage, bool bIsLink)
        {
            lblMessage.Text = strMessage;
            lblMessage.IsLink = bIsLink;
            if (IsHandleCreated)
            {
                Update();
            }
        }

        private void LblMessage_Click(object sender, EventArgs e)
        {
            if (bShowingDefault && bDefaultIsLink && LinkClicked != null)
            {
                LinkClicked(this, new LinkClickedEventArgs(strDefaultMessage));
            }
        }

        private void BtCancel_Click(object sender, EventArgs e)
        {
            bCancelled = true;
            btCancel.Enabled = false;
        }

        #endregion
    }
}
