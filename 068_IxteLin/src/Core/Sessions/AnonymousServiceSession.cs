namespace IxteLin.Core.Sessions
{
	/// <summary>
	/// This class is used only in certain cases (like displaying the login page) where a user hasn't logged in yet but
	/// some kind of operation needs to be performed.  It should be kept internal to the assembly to encourage the use
	/// of authenticated ServiceSessions instead
	/// </summary>
	class AnonymousServiceSession : ServiceSession
	{
		/// <summary>
		/// Opens a session from a database name alone, for work done before any user logs in.
		/// </summary>
		internal AnonymousServiceSession(string databaseName)
		{
			InitAnonymous(databaseName);
		}
	}
}
