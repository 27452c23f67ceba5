/*
 * Client-side session that sends each list, object, save, paging and command request through the
 * CSLA DataPortal. Before most calls, CheckOnline puts the session's principal on the current
 * thread and throws SessionInvalidException if the session is offline. DoLogOn and DoTryGetObject
 * skip that check, and DoExecuteCommand skips it for an encryption passphrase request.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Threading;
using Belikov.GenuineChannels.Security;
using OblaVo.Bacchus.Security.Common;
using Csla;
using OblaVo.CSLAUtils.SessionExceptions;

namespace OblaVo.Bacchus.Core.Components
{
    public class ClientSession : Session
	{
		private readonly object mLockObject = new object();
		
		public ClientSession()
            : base(false)
		{ }
		
		/// <summary>
		/// The principal is swapped in under a lock so that DataPortal calls made on this thread
		/// run as the session's user. The online test comes afterwards, so even a rejected call
		/// leaves the thread principal set.
		/// </summary>
		protected void CheckOnline()
		{
			lock (mLockObject) 
            {
				if(MyPrincipal != null)
				{
					if(!ReferenceEquals(MyPrincipal, Thread.CurrentPrincipal))
					{
						Thread.CurrentPrincipal = MyPrincipal;
					}
				}
			}

		    if (!Online)
		        throw new SessionInvalidException("Session not online");
		}
		

        public override IAsyncResult BeginGetList(CriteriaBase criteria, 
		                                          AsyncCallback completeCallBack, object state)
		{
			CheckOnline();	// Check if the session is online
			return base.BeginGetList(criteria, completeCallBack, state);
		}
		
		protected override IList DoGetList(CriteriaBase criteria)
		{
			CheckOnline();
		    
			return (IList)DataPortal.Fetch(criteria);
		}

		
		protected override object DoGetObject(CriteriaBase criteria)
		{
			CheckOnline();
			return DataPortal.Fetch(criteria);
		}

		/// <summary>
		/// Create a new object which implements ICachableObject or ICachableLookup List/>
		/// </summary>
		/// <param name="criteria"/>
		/// <returns>One of ICatchable Object or ICachableLookupList</returns>
		protected override object DoNewObject(CriteriaBase criteria)
		{
			CheckOnline();
			return DataPortal.Create(criteria);
			
		}

		protected override object DoSaveObject(object saveable)
		{
			CheckOnline();
			return DataPortal.Update(saveable);
		}

		protected override void DoPageList(PageableCriteriaBase criteria, ListPagedCallback pageFetched)
        {
            CheckOnline();
            // The fetch runs inside a security context whose invocation timeout is
            // mPagingInvocationTimeoutMins minutes, and that context is disposed before completion
            // is signalled.
            using (SecurityContextKeeper ctxKeeper = new SecurityContextKeeper(
                new SecuritySessionParameters(SecuritySessionServices.DefaultContext.Name, SecuritySessionAttributes.None,
                    TimeSpan.FromMinutes(mPagingInvocationTimeoutMins))))
            {
                DataPortal.Fetch(criteria);
            }
            // The paging callback object is completed only after the fetch has returned.
            criteria.PagingCallbackObject.Complete(null, false, null);
        }

		protected override IIdentity DoLogOn(CriteriaBase criteria)
		{
			return (IIdentity)DataPortal.Fetch(criteria);
		}

		protected override object DoTryGetObject(CriteriaBase criteria)
		{
			return DataPortal.Fetch(criteria);
		}

		protected override CommandBase DoExecuteCommand(CommandBase command)
		{
            if (!IsEncryptionPassphraseRequest(command))
            {
                CheckOnline();
            }
			return DataPortal.Execute(command);
		}

	}
}
