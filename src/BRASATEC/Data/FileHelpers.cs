using System.IO;

namespace BRASATEC.Data
{
    /// <summary>
    /// Helpers for files on disk.
    /// </summary>
    public static class FileHelpers
    {
        /// <summary>
        /// True when another program holds the file open so that it cannot be opened alone.
        /// </summary>
        public static bool IsFileOpen(string strFile)
        {
            try
            {
                using (new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
