using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Application
{
    /// <summary>
    /// A document the application opens, edits and saves.
    /// </summary>
    public interface IProject
    {
        string GetProjectFileName();

        string GetProjectPath();

        string GetNotes();

        bool SetNotes(string strNotes);

        DialogResult Save(IInterfaceRequest request = null);

        bool SaveAs(string strNewProjectFile);
    }

    /// <summary>
    /// An object that can list what is wrong with it.
    /// </summary>
    public interface ISupportErrorQueries
    {
        IEnumerable<ErrorQueryInfo> QueryErrors(object obj = null);
    }

    /// <summary>
    /// An object that needs the application's settings.
    /// </summary>
    public interface IRequireApplicationSettings
    {
        IApplicationSettings ApplicationSettings { get; set; }
    }

    public delegate void DirtyEventHandler(object sender, DirtyEventArgs e);

    /// <summary>
    /// An object that tracks unsaved changes and tells when that changes.
    /// </summary>
    public interface ISupportDirtyEvents
    {
        event DirtyEventHandler DirtyChanged;

        bool IsDirty { get; }

        void SetDirty();

        void ClearDirty();
    }
}
