using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.BusinessObjects.XPO.Incidents;
using OblaVo.Bacchus.Xpo.Common;

using OblaVo.Bacchus.Xpo.Common.Security;

namespace IxteLin.Core.XpoUtils
{
    /// <summary>
    /// this class is a variation of the document xpo collection helper allowing load more documents in batch
    /// (it doesn't prefecth any paths) to avoid the unnecessary hit to the database
    /// </summary>
    public class DocumentWorkloadXpoCollectionHelper : DocumentXpoCollectionHelper
    {
        public DocumentWorkloadXpoCollectionHelper(XpoClientSession session, IXpoAuthorisationManager authorisationManager = null) : base(session, authorisationManager)
        {
        }

        /// <summary>
        /// Replaces the base list of eleven prefetch paths with none, so revisions are loaded
        /// without their related collections.
        /// </summary>
        protected override string[] GetPrefetchPaths()
        {
            return new string[0];
        }
    }
}
