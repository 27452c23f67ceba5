using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.Core.Exceptions
{
	#region ConcurrencyException
	/// <summary>
	/// This class will expose specific information about the 
	/// new state of an object that has generated a concurrency exception.
	/// </summary>
	/// 
	/// <remarks>
	/// When a concurrency exception is triggered, the server sends back its current copy of the object
	/// so that the user can be shown as much detail as possible about the current state.
	/// </remarks>
	[Serializable]
	public class ConcurrencyException : CSLAUtils.SessionExceptions.BaseSessionException
	{
		#region Members
		/// <summary>
		/// Holds the record as the server currently has it, so the client can show what changed
		/// underneath the user; it may be null if a caller passed none.
		/// </summary>
		private Csla.Core.BusinessBase mServerState;
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrencyException"/> class.
		/// </summary>
		/// <param name="serverState">The server state.</param>
		public ConcurrencyException(Csla.Core.BusinessBase serverState) : base()
		{
			// The state is stored as given, without a null check or a copy.
			mServerState = serverState;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrencyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="serverState">The server state.</param>
		public ConcurrencyException(string message, Csla.Core.BusinessBase serverState) : base(message)
		{
			mServerState = serverState;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrencyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		/// <param name="serverState">The server state.</param>
		public ConcurrencyException(string message, Exception innerException, Csla.Core.BusinessBase serverState) : base(message, innerException)
		{
			mServerState = serverState;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrencyException"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
		protected ConcurrencyException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Restores the server's copy under the same "ServerState" key written by
			// GetObjectData; a null state stored there comes back as null.
			mServerState = (Csla.Core.BusinessBase)info.GetValue("ServerState", typeof(Csla.Core.BusinessBase));
		}
		#endregion

		#region Public Properties
		/// <summary>The current state fetched from the data store</summary>
		public Csla.Core.BusinessBase ServerState
		{
			// Read-only: the state is fixed when the exception is built or deserialized.
			get { return mServerState; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the object data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The "ServerState" key must match the one read in the deserialization constructor, or
			// the server's copy is lost when the exception crosses to the client.
			info.AddValue("ServerState", mServerState);
		}
		#endregion
	}
	#endregion
}
