/*
 * Holds two fixed lists of file extensions for legacy latent class imports: .att in the list named
 * required, and the settings extensions that LClassv2Import reads in the list named optional.
 */
namespace BRASATEC.Analysis.CBC.LatentClass 
{
    public sealed class ImportFileInfo
    {
        public ImportFileInfo() { }
        public static readonly string[] OptionalExtensions = 
            new string[] { ".con"
                         , ".eff"
                         , ".qal"
                         , ".par"
                         , ".sub"
                         , ".val"
                         , ".wt" };

        public static readonly string[] RequiredExtensions = 
            new string[] { ".att" };
    }
}
