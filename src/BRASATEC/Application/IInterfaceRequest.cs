using System.Windows.Forms;

namespace BRASATEC.Application
{
    /// <summary>
    /// Lets code without a user interface ask the user a question through whoever hosts it.
    /// </summary>
    public interface IInterfaceRequest
    {
        DialogResult Request(string strText, string strCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>
        /// Shows data of a named type (such as "build") and asks what to do with it.
        /// </summary>
        DialogResult Request(string strType, object objData, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>
        /// Returns the 0-based index of the option the user chose.
        /// </summary>
        int Request(string strText, string strCaption, params string[] astrChoiceOptions);
    }
}
