namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// The primes each pair of modules uses in the unlock key exchange (UnlockModule.SetPrimes):
    /// row 0 for the client A key, row 1 for the server A key, row 2 for the client B key. The
    /// estimation engine holds the same LClassEngine_v4 table.
    /// </summary>
    public static class ModulePrimes
    {
        public static readonly int[,] LClassProject_v4 = new int[3, 4]
        {
            { 4001, 4003, 4007, 4013 },
            { 5003, 5009, 5011, 5021 },
            { 6007, 6011, 6029, 6037 }
        };

        public static readonly int[,] LClassEngine_v4 = new int[3, 4]
        {
            { 1009, 1013, 1019, 1021 },
            { 2003, 2011, 2017, 2027 },
            { 3001, 3011, 3019, 3023 }
        };
    }
}
