using System.Windows.Forms;

namespace BRASATEC.Application
{
    /// <summary>
    /// Keeps the bounds and window state of forms between sessions.
    /// </summary>
    public interface IFormStateManager
    {
        void Restore(Form form);

        void Save(Form form);
    }
}
