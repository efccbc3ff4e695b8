using BRASATEC.Application.Licensing;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// The program's side of the key exchange that LClassProject.EstimateProject runs before it
    /// estimates: it hands out the client keys and checks the project module's answer.
    /// </summary>
    public class LClassProjectLock : IRequireUnlock
    {
        private UnlockModule oUnlockModule = new UnlockModule();

        public LClassProjectLock()
        {
            oUnlockModule.SetPrimes(ModulePrimes.LClassProject_v4);
        }

        public void RequestUnlockA(ref int[] aiKey)
        {
            oUnlockModule.GenerateClientUnlockAKey(ref aiKey);
        }

        /// <summary>
        /// Verifying the server key stores it, and the B key is seeded from it.
        /// </summary>
        public bool ReturnUnlockA(bool bSuccess, int[] aiKey)
        {
            return bSuccess && oUnlockModule.VerifyServerUnlockAKey(aiKey);
        }

        public void RequestUnlockB(ref int[] aiKey)
        {
            oUnlockModule.GenerateClientUnlockBKey(ref aiKey);
        }

        public void ReturnUnlockB(bool bSuccess)
        {
        }
    }
}
