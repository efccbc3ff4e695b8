namespace BRASATEC.Application
{
    /// <summary>
    /// A status line with a progress meter, as shown at the bottom of a window.
    /// </summary>
    public interface IStatus : IProgressMeter
    {
        void SetMessage(string strMessage);

        void RestoreDefaultMessage();

        void EnableCancel(bool bEnable);

        void EnableVisualProgress(bool bEnable);
    }
}
