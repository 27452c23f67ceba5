using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Administration 
{	

	#region ActiveSessionCollection
    /// <summary>
    /// Collection of read only sessions retrieved from the server, for extra functionalty see <see cref="ActiveSession"/>
    /// </summary>
	[Serializable]
	public class ActiveSessionCollection : CollectionBase
	{
        #region Properties
		#region Factory methods

		private ActiveSessionCollection() 
		{
			/* require use of factory methods */ 
		}


		/// <summary>
		/// This makes a new snapshot of the sessions logged in at the moment of the call.
		/// </summary>
		public static ActiveSessionCollection GetActiveSessions()
		{
			return Session2.Instance().GetObject(new Criteria()) as ActiveSessionCollection;
		}
		#endregion

		#region Item

		public ActiveSession this[int idx]
		{
			get
			{
				return (ActiveSession) List[idx];
			}
			set 
			{
				List[idx] = value;
			}
		}

		public void Add( ActiveSession session )
		{
			((IList)this).Add(session);
		}
	    #endregion
        #endregion

        #region Data Access

        /// <summary>
        /// For each session ID, a separate GetSessionInfo call is made on the server.
        /// </summary>
        protected void DataPortal_Fetch(object criteria)
        {
            foreach(string id in ApplicationServerClientProxy.DefaultInstance().LoggedInSessions)
            {
                // A session that ends between listing and lookup makes GetSessionInfo return
                // whatever the server gives for an unknown ID.
                Add( new ActiveSession(id, ApplicationServerClientProxy.DefaultInstance().GetSessionInfo(id)) );
            }
        }

        protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
		{
		}

		protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
		{
		}


		#endregion

		#region Criteria

		/// <summary>
		/// Encapsulates criteria used to fetch the collection of active sessions
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Criteria() : base(typeof (ActiveSessionCollection)){}

		}

		#endregion

    }
    #endregion
}
