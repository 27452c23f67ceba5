using System;

namespace OblaVo.Bacchus.Core.Components
{
	#region Object Saved Event

	/// <summary>
	/// Delegate signature for when an object has been saved.
	/// </summary>
	public delegate void ObjectSavedEventHandler(object sender, ObjectSavedEventArgs e);

	#endregion

	#region Object Created Event

	/// <summary>
	/// Delegate signature for when an object has been created.
	/// </summary>
	public delegate void ObjectCreatedEventHandler(object sender, ObjectCreatedEventArgs e);

	#endregion

	#region Object Fetched Event

	/// <summary>
	/// Delegate signature for when a read-only object has been fetched.
	/// </summary>
	public delegate void ObjectFetchedEventHandler(object sender, ObjectFetchedEventArgs e);

	#endregion

	#region List Fetched Event

	/// <summary>
	/// Delegate signature for when a list has been fetched.
	/// </summary>
	public delegate void ListFetchedEventHandler(object sender, ListFetchedEventArgs e);

	#endregion

	#region List Paged Callback

	/// <summary>
	/// Delegate signature for when a paged list has recieved its page of data.
	/// </summary>
	public delegate void ListPagedCallback(object sender, ListPagedCallbackArgs e);

	#endregion

	#region Paged List Fetched Event

	/// <summary>
	/// Delegate signature for when a paged list has been fetched.
	/// </summary>
	public delegate void ListPagedEventHandler(object sender, ListPagedEventArgs e);

	#endregion

	#region Logged On Event

	/// <summary>
	/// Delegate signature for when a user is logged on to the system.
	/// </summary>
	public delegate void LoggedOnEventHandler(object sender, EventArgs e);

	#endregion

	#region Logged Off Event

	/// <summary>
	/// Delegate signature for when a user is logged off of the system.
	/// </summary>
	public delegate void LoggedOffEventHandler(object sender, EventArgs e);

	#endregion

	#region Lookup List Updated Event

	/// <summary>
	/// Delegate signature for when a lookup list has been updated.
	/// </summary>
	public delegate void LookupListUpdatedEventHandler(object sender, LookupListUpdatedEventArgs e);

	#endregion
}
