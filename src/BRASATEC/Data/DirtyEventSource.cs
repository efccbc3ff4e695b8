using BRASATEC.Application;

namespace BRASATEC.Data
{
    /// <summary>
    /// Base of the project's data objects: keeps the dirty flag and raises DirtyChanged on every
    /// SetDirty and ClearDirty, as the project does.
    /// </summary>
    public abstract class DirtyEventSource : ISupportDirtyEvents
    {
        private bool bIsDirty;

        public event DirtyEventHandler DirtyChanged;

        public bool IsDirty
        {
            get { return bIsDirty; }
        }

        public void SetDirty()
        {
            bIsDirty = true;
            RaiseDirtyChanged();
        }

        public void ClearDirty()
        {
            bIsDirty = false;
            RaiseDirtyChanged();
        }

        private void RaiseDirtyChanged()
        {
            if (DirtyChanged != null)
            {
                DirtyChanged(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }
    }
}
