// Stand-in for the outside COM library CoLClassEngineLib: the interfaces through which the
// program hands a build file to the latent class estimation engine and reads its results.
namespace CoLClassEngineLib
{
    public enum ENUM_STRING_ALIGNMENT
    {
        ENUM_STRING_ALIGN_LEFT,
        ENUM_STRING_ALIGN_CENTER,
        ENUM_STRING_ALIGN_RIGHT
    }

    [System.Flags]
    public enum ENUM_FONT_STYLE
    {
        ENUM_FONT_NORMAL = 0,
        ENUM_FONT_BOLD = 1,
        ENUM_FONT_ITALIC = 2
    }

    /// <summary>
    /// Numerically the same as the program's ReportGridCellStyles, to which it is forwarded.
    /// </summary>
    [System.Flags]
    public enum ENUM_CELL_STYLE
    {
        ENUM_CELL_STYLE_NORMAL = 0,
        ENUM_CELL_STYLE_TAB = 1,
        ENUM_CELL_STYLE_BOLD = 2,
        ENUM_CELL_STYLE_RIGHTBORDER = 4
    }

    /// <summary>
    /// Where the engine writes its report, tab by tab and cell by cell.
    /// </summary>
    public interface ILClassGrid
    {
        void BeginWriting();
        void AddTab(string bstrTitle);
        void WriteString(string bstr, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle);
        void WriteInt32(int l, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle);
        void WriteDouble(double d, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle);
        void Write();
        void LineFeed(int lNumRows);
        void FinishedWriting();
    }

    /// <summary>
    /// Where the engine reports its progress and its log.
    /// </summary>
    public interface IProgressWindow
    {
        void SetParentWindow(int hWnd);
        void AddMessage(string bstrMessage, int lPercent);
        void SetFinalReport(string bstrReport);
    }

    /// <summary>
    /// Estimates the latent class models described by a build file.
    /// </summary>
    public interface ILClassEngine
    {
        bool Estimate(string bstrBuildFile, IProgressWindow progress, ILClassGrid grid);
    }

    /// <summary>
    /// The solutions of the last estimation.
    /// </summary>
    public interface ILClassResults
    {
        /// <summary>
        /// The inclusive range of group counts estimated.
        /// </summary>
        void GetNumGroups(ref int lMinGroups, ref int lMaxGroups);

        int GetNumRespondents();

        /// <summary>
        /// The solution with nGroups groups: utilities group by group (nVars each) and the group
        /// shares; the fourth array is not used.
        /// </summary>
        void GetSolution(int nGroups, out int nVars, out double[] adUtilities, out double[] adNotUsed, out double[] adWeights);

        /// <summary>
        /// Respondent i (0-based): its ID, weight and membership probabilities, one block per
        /// group count from min to max.
        /// </summary>
        void GetNextRespondent(int i, ref string bstrID, ref double dWeight, ref double[] adProbabilities);
    }
}
