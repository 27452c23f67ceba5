/*
 * Server-side session, built with base(true), that calls DataPortal directly for fetch, create,
 * update and logon. It has no online check, no principal assignment and no portal logging.
 */
using System.Collections;
using System.Security.Principal;
using CSLA;

namespace OblaVo.CSLAUtils.Session {
	public class ServerSession : Session2
	{
		public ServerSession() : base(true)	{
		}

        protected override System.Collections.IList DoGetList(CSLA.CriteriaBase criteria) {
            return (IList)DataPortal.Fetch(criteria);
        }

        protected override object DoGetObject(CSLA.CriteriaBase criteria) {
            return DataPortal.Fetch(criteria);
        }

		protected override object DoNewObject(CSLA.CriteriaBase criteria) {
            return DataPortal.Create(criteria);
        }

        protected override object DoSaveObject(object saveable) {
            return DataPortal.Update(saveable);
        }

        protected override void DoPageList(PageableCriteriaBase  criteria, ListPagedCallback pageFetched) {
            // Paging is the one operation here that goes through GenuineDataPortal. Complete is
            // called on PagingCallbackObject only after Fetch returns, and this throws if that
            // object is null.
            GenuineDataPortal.Fetch(criteria);
            criteria.PagingCallbackObject.Complete(null, false, null);
        }

        protected override IIdentity DoLogOn(CriteriaBase criteria) {
            return (IIdentity)DataPortal.Fetch(criteria);
        }

        protected override object DoTryGetObject(CriteriaBase criteria) {
            return DataPortal.Fetch(criteria);
        }
    }
}
