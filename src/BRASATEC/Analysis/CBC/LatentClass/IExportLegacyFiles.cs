/*
 * Declares a single operation that creates a VAL file from a status and a request.
 */
namespace BRASATEC.Analysis.CBC.LatentClass
{
    using BRASATEC.Application;

    public interface IExportLegacyFiles
    {
        // create a VAL file
        void CreateVALFile(IStatus status, IInterfaceRequest request);
    }
}
