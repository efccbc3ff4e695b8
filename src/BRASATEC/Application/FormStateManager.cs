using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Application
{
    /// <summary>
    /// Saves and restores the bounds and window state of forms, keyed by the form's name. It is a
    /// field of the saved settings, so it is written and read by XmlSerializer.
    /// </summary>
    public class FormStateManager : IFormStateManager
    {
        /// <summary>
        /// The saved state of one form.
        /// </summary>
        public class FormState
        {
            public string Name;
            public Rectangle Bounds;
            public FormWindowState WindowState;
        }

        /// <summary>
        /// Public for XmlSerializer; one entry per form name.
        /// </summary>
        public List<FormState> States = new List<FormState>();

        public FormStateManager()
        {
        }

        /// <summary>
        /// Puts the form at its saved bounds and state. A form never saved keeps its own.
        /// </summary>
        public void Restore(Form form)
        {
            FormState oState = States.Find(s => s.Name == form.Name);
            if (oState == null)
            {
                return;
            }
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = oState.Bounds;
            form.WindowState = oState.WindowState;
        }

        /// <summary>
        /// Records the form's state; for a maximised or minimised form, the bounds it returns to.
        /// </summary>
        public void Save(Form form)
        {
            FormState oState = States.Find(s => s.Name == form.Name);
            if (oState == null)
            {
                oState = new FormState() { Name = form.Name };
                States.Add(oState);
            }
            oState.WindowState = form.WindowState;
            oState.Bounds = (form.WindowState == FormWindowState.Normal) ? form.Bounds : form.RestoreBounds;
        }
    }
}
