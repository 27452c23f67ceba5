using System;

namespace OblaVo.CSLAUtils.Session
{
	/// <summary>
	/// Delegate signature for when a list has been fetched.
	/// </summary>
	public delegate void ListFetchedEventHandler(object sender, ListFetchedEventArgs e);

	/// <summary>
	/// Delegate signature for when an object has been fetched.
	/// </summary>
	public delegate void ObjectFetchedEventHandler(object sender, ObjectFetchedEventArgs e);

	/// <summary>
	/// Delegate signature for when an object has been created.
	/// </summary>
	public delegate void ObjectCreatedEventHandler(object sender, ObjectCreatedEventArgs e);

	/// <summary>
	/// Delegate signature for when an object has been saved.
	/// </summary>
	public delegate void ObjectSavedEventHandler(object sender, ObjectSavedEventArgs e);

	/// <summary>
	/// Delegate signature for when a paged list has been fetched.
	/// </summary>
	public delegate void ListPagedEventHandler(object sender, ListPagedEventArgs e);

	/// <summary>
	/// Delegate signature for when a paged list has recieved its page of data.
	/// </summary>
	public delegate void ListPagedCallback(object sender, ListPagedCallbackArgs e);

	/// <summary>
	/// Delegate signature for seeing an error before the session throws it.
	/// </summary>
	public delegate void PreviewExceptionHandler(object sender, PreviewExceptionEventArgs e);
}
