namespace BRASATEC.Application
{
	/// <summary>
	///  DirtyEventArgs.cs State of data file: dirty or clean
	/// </summary>
	public struct DirtyEventArgs
	{
		#region Variables
		private bool bIsDirty;
		#endregion

		#region Properties
		public bool IsDirty
		{
			get{ return bIsDirty; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The constructor is private, so Dirty and NotDirty are the only ways to build one, though
		/// default(DirtyEventArgs) still gives IsDirty false.
		/// </summary>
		private DirtyEventArgs( bool bIsDirty )
		{
			this.bIsDirty = bIsDirty;
		}
		#endregion

		#region Dirty
		// Get "Dirty" args for signaling setting the DataFile Dirty
		public static DirtyEventArgs Dirty
		{
			get{ return new DirtyEventArgs( true ); }
		}
		#endregion

		#region NotDirty
		// Get "NotDirty" args for signaling clearting the DataFile Dirty
		public static DirtyEventArgs NotDirty
		{
			get{ return new DirtyEventArgs( false ); }
		}
		#endregion
	}
}
