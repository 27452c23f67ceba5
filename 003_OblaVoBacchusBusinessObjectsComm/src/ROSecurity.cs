/*
 * Two permission types: SecurityInfo pairs a command ID with a priority and an allowed flag and
 * orders by priority, and SecurityInfoCollection is an ArrayList filled through the CSLA data
 * portal. GetNISPermissions asks Session2 for the collection with a fresh Criteria, and
 * DataPortal_Fetch fills it with the non-instance-specific command IDs the security service
 * returns for the current user session.
 */
using System;
using System.Collections;
using OblaVo.CSLAUtils.Session;
using CSLA;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	#region SecurityInfo Class

	[Serializable()]
	public class SecurityInfo : IComparable
	{
        #region Member Declarations

        private int mCommandID;
		private int mPriority;
		/// <summary>
		/// Defaults to allowed, but the only constructor always overwrites it.
		/// </summary>
		private bool mIsAllowed = true;

        #endregion

        #region Constructors

        public SecurityInfo(int commandId, int priority, bool isAllowed)
				: base()
		{
			mCommandID = commandId;
			mPriority = priority;
			mIsAllowed = isAllowed;
		}
        #endregion

        #region Properties
        public int CommandID
		{
			get {return mCommandID;}
		}

		public int Priority
		{
			get {return mPriority;}
		}

		public bool IsAllowed
		{
			get{return mIsAllowed;}
		}
        #endregion

        #region Methods

		/// <summary>
		/// Sorts by descending priority; equal priorities compare as equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is SecurityInfo)
			{
				SecurityInfo commandInfo = (SecurityInfo)obj;
				// Example: this priority 5 against another of 3 returns -1, so the higher priority
				// sorts first; an argument that is not a SecurityInfo throws ArgumentException.
				if (commandInfo.Priority < this.Priority)
				{
					return -1;
				}
				else if (commandInfo.Priority == this.Priority)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
			else
			{
				throw new System.ArgumentException("Object is not of type CommandInfo");
			}
		}
        #endregion
    }

    #endregion
    #region SecurityInfoCollection

    [Serializable()]
	public class SecurityInfoCollection : ArrayList
	{
        #region CSLA

        [Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			public int mObjectType = -1;
			public int mInstanceID = -1;
			public Criteria() : base(typeof(SecurityInfoCollection)){}
		}

		public SecurityInfoCollection(){}

        public static SecurityInfoCollection GetNISPermissions()
		{
			// The as-cast yields null if the portal returns anything other than a
			// SecurityInfoCollection; the Criteria fields keep their -1 defaults.
			return Session2.Instance().GetObject(new Criteria())
				as SecurityInfoCollection;
		}

		protected void DataPortal_Fetch(object criteria)
		{
            SecurityClient securityClient = SecurityClient.GetInstance();
		    SecurableCommandID[] commands = securityClient.GetNonInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID());
		    foreach(SecurableCommandID command in commands)
		    {
		        // Each returned SecurableCommandID is added as it is, so entries are command IDs
		        // rather than SecurityInfo objects.
		        Add(command);
		    }
		}

		protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
		{
		}

		protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
		{
		}
        #endregion
    }

    #endregion
}
