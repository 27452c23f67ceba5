/*
 * Criteria for paged fetches, carrying the IDataFetchFeedback object that the sessions call
 * Complete on.
 */
using System;
using CSLA;
using OblaVo.CommonInterfaces;

namespace OblaVo.CSLAUtils.Session {
	[Serializable]
	public class PageableCriteriaBase : CriteriaBase {
        public IDataFetchFeedback PagingCallbackObject ; 
		public PageableCriteriaBase(System.Type type) : base(type ) {
        }
	}
}
