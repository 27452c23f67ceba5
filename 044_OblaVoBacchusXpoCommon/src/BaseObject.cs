using System.ComponentModel;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// Not mapped to a table itself; derived classes inherit a database-generated integer key
	/// stored in column "ID".
	/// </summary>
	[NonPersistent()]
	public abstract class BaseObject : XPLiteObject, IXpoBase
	{
		#region Properties

		/// <summary>
		/// True only for sessions built on the secure client layer; server sessions return false.
		/// </summary>
		protected bool IsClientSide
		{
			get { return Session is XpoClientSession; }
		}

		[Persistent("ID")]
		[Key(true)]
		[MemberDesignTimeVisibility(false), Browsable(false)]
		// ReSharper disable once InconsistentNaming
		private int mID;
		/// <summary>
		/// Read-only to callers; the value comes from the generated key and stays 0 until the
		/// object is saved.
		/// </summary>
		[PersistentAlias("mID")]
		[Browsable(false)]
		public int ID
		{
			get { return mID; }
		}

		#endregion Properties
		
		protected BaseObject(Session session)
			: base(session)
		{
		}
	}
}
