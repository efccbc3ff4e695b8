using System.Collections.Generic;

namespace BRASATEC.Application
{
    /// <summary>
    /// Output files the user may switch on or off, keyed by their extension.
    /// </summary>
    public interface IOptionalFiles
    {
        IEnumerable<string> Files { get; }

        IDictionary<string, bool> FileOptions { get; }

        bool GetFileOption(string strFile);

        void SetFileOption(string strFile, bool bInclude);

        void SetFileOptions(IDictionary<string, bool> options);
    }
}
