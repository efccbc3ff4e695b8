namespace BRASATEC.Application
{
    /// <summary>
    /// Reports the progress of a long operation and whether the user cancelled it.
    /// </summary>
    public interface IProgressMeter
    {
        void Begin();

        void End();

        void SetParameters(int iMin, int iMax, int iIncrement);

        void SetPosition(int iPosition, string strMsg);

        void IncrementPosition(string strMsg);

        bool CheckForCancel();
    }
}
