// Stand-in for the outside COM library BRASATECUnlockModuleLib: the module side of the key
// exchange that pairs the program with its estimation engine.
namespace BRASATECUnlockModuleLib
{
    /// <summary>
    /// A module that answers the caller's unlock keys.
    /// </summary>
    public interface IUnlockModule
    {
        /// <summary>
        /// Checks the caller's A key and replaces it with the module's answer.
        /// </summary>
        bool UnlockA(ref int[] aiKey);

        /// <summary>
        /// Checks the caller's B key.
        /// </summary>
        bool UnlockB(ref int[] aiKey);
    }
}
