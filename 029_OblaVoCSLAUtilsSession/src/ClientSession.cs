/*
 * Client-side session that sends each fetch, create, update and page request through
 * GenuineDataPortal. Most operations first call CheckOnline, which puts the session's principal on
 * the calling thread and rejects the call when the session is offline. Each portal call is then
 * wrapped in PortalLogger begin and end calls, keyed by type name and operation kind. DoLogOn and
 * DoTryGetObject skip CheckOnline.
 */
using System;
using System.Collections;
using CSLA;
using System.Threading;
using System.Security.Principal;
using OblaVo.CSLAUtils.SessionExceptions;

namespace OblaVo.CSLAUtils.Session {

	public class ClientSession : Session2 {
        /// <summary>
        /// Serialises the principal check-and-assign across threads that share this session.
        /// </summary>
        private readonly object mLockObject = new object();

        public ClientSession() : base(false){
        }

        protected void CheckOnline() {
            lock (mLockObject) {
                // The principal is assigned before the Online test, so it is set even when the
                // call then throws SessionInvalidException.
                if (MyPrincipal != null && MyPrincipal != System.Threading.Thread.CurrentPrincipal) {
                    System.Threading.Thread.CurrentPrincipal = MyPrincipal;
                }
            }

            if (!Online) {
                throw new SessionInvalidException("Session not online");
            }//if
        }

        public override IAsyncResult BeginGetList(CSLA.CriteriaBase criteria, AsyncCallback completeCallBack, object state) {
            CheckOnline();
            try {
                // The finally block runs as soon as the base returns the IAsyncResult, so the
                // logged span covers starting the fetch, not its completion.
                PortalLogger.BeginLogPortalCall(criteria.ObjectType.Name, PortalOpType.Fetch);
                return base.BeginGetList(criteria, completeCallBack, state);
            }
            finally {
                PortalLogger.EndLogPortalCall(criteria.ObjectType.Name, PortalOpType.Fetch);
            }
        }

        protected override IList DoGetList(CriteriaBase criteria) {
            CheckOnline();
            try {
                PortalLogger.BeginLogPortalCall(criteria.ObjectType.Name, PortalOpType.Fetch);
                return (IList)GenuineDataPortal.Fetch(criteria);
            }
            finally {
                PortalLogger.EndLogPortalCall(criteria.ObjectType.Name, PortalOpType.Fetch);
            }
        }

        protected override object DoGetObject(CSLA.CriteriaBase criteria) {
            CheckOnline();
            try {
                PortalLogger.BeginLogPortalCall(criteria.ObjectType.Name, PortalOpType.Fetch);
                return GenuineDataPortal.Fetch(criteria);
            }
            finally {
                PortalLogger.EndLogPortalCall(criteria.ObjectType.Name, PortalOpType.Fetch);
            }
        }

		protected override object DoNewObject(CSLA.CriteriaBase criteria) {
            CheckOnline();
            try {
                PortalLogger.BeginLogPortalCall(criteria.ObjectType.Name, PortalOpType.Create);
                return GenuineDataPortal.Create(criteria);
            }
            finally {
                PortalLogger.EndLogPortalCall(criteria.ObjectType.Name, PortalOpType.Create);
            }
        }

        protected override object DoSaveObject(object saveable) {
            CheckOnline();
            try {
                PortalLogger.BeginLogPortalCall(saveable.GetType().Name, PortalOpType.Update);
                return GenuineDataPortal.Update(saveable);
            }
            finally {
                PortalLogger.EndLogPortalCall(saveable.GetType().Name, PortalOpType.Update);
            }
        }

        protected override void DoPageList(PageableCriteriaBase  criteria, ListPagedCallback pageFetched) {
            CheckOnline();
            try {
                PortalLogger.BeginLogPortalCall(criteria.GetType().Name, PortalOpType.Page);
                // Only for the duration of the fetch, the call runs under security session
                // parameters named "DefaultContext" with a timeout of mPagingInvocationTimeoutMins
                // minutes. Disposing the keeper at the end of the using block leaves that context.
                using (new Belikov.GenuineChannels.Security.SecurityContextKeeper(new Belikov.GenuineChannels.Security.SecuritySessionParameters("DefaultContext", Belikov.GenuineChannels.Security.SecuritySessionAttributes.None, TimeSpan.FromMinutes(mPagingInvocationTimeoutMins)))) { 
                    GenuineDataPortal.Fetch(criteria  );
                }
                // Completion is signalled only after Fetch returns without throwing.
                // PagingCallbackObject must be non-null here, or this line throws.
                criteria.PagingCallbackObject.Complete(null,false,null);
            }
            finally {
                PortalLogger.EndLogPortalCall(criteria.GetType().Name, PortalOpType.Page);
            }
        }

        protected override IIdentity DoLogOn(CSLA.CriteriaBase criteria) {
            // There is no CheckOnline call and no logging, so logon works while the session is not
            // yet online and leaves the thread principal as it is.
            return (IIdentity)GenuineDataPortal.Fetch(criteria);
        }

        protected override object DoTryGetObject(CriteriaBase criteria) {
            try {
                // Logs under the criteria's own type name rather than ObjectType.Name, and skips
                // CheckOnline, so it also runs while offline.
                PortalLogger.BeginLogPortalCall(criteria.GetType().Name, PortalOpType.Fetch);
                return GenuineDataPortal.Fetch(criteria);
            }
            finally {
                PortalLogger.EndLogPortalCall(criteria.GetType().Name, PortalOpType.Fetch);
            }
        }

    }
}
