using System.Collections.Generic;
using System.Linq;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.Common.Customisation;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.Xpo.Common.Security;

namespace IxteLin.Core.XpoUtils
{
    /// <summary>
    /// Searches the XPO objects of type T: a filter condition is translated in the subclass's
    /// criteria context (with its lookup helpers and path translator), joined to any given
    /// criteria, loaded with the subclass's prefetch paths, and, when an authorisation manager is
    /// given, the loaded objects' dynamic permissions are put into its security cache.
    /// </summary>
    public abstract class XpoCollectionHelper<T> where T : IXpoBase
    {
        private readonly XpoClientSession mSession;
        private readonly IXpoAuthorisationManager mAuthorisationManager;

        /// <summary>
        /// The authorisation manager is optional. Without it, Search loads objects but puts no
        /// permissions into any security cache.
        /// </summary>
        protected XpoCollectionHelper(XpoClientSession session, IXpoAuthorisationManager authorisationManager = null)
        {
            mSession = session;
            mAuthorisationManager = authorisationManager;
        }

        protected virtual IList<ILookupValueHelper> RegisterLookupHelpers(ILookupValues lookupValues)
        {
            return new List<ILookupValueHelper>();
        }

        /// <summary>
        /// Return a new translator on each call, because Search disposes it after one use.
        /// </summary>
        protected abstract CriteriaPathTranslatorBase GetCriteiraTranslator();

        /// <summary>
        /// Names the context passed to Condition.ToCriteria when a condition is translated.
        /// </summary>
        protected abstract string CriteriaContext();

        protected virtual string[] GetPrefetchPaths()
        {
            return new string[0];
        }

        protected abstract SecurableObjectType GetSecurableObjectType();

        public IEnumerable<T> Search(Condition condition, SortingCollection sorting)
        {
            return Search(null, condition, sorting);
        }

        public IEnumerable<T> Search(CriteriaOperator criteria, SortingCollection sorting)
        {
            return Search(criteria, null, sorting);
        }

        public IEnumerable<T> Search(CriteriaOperator criteria, Condition condition, SortingCollection sorting)
        {
            // With no condition, the criteria pass through unchanged. When both are null, every
            // object of type T is loaded.
            if (!Condition.Null(condition))
            {
                // A fresh provider is built per search, and the subclass's helpers are registered
                // on it before the condition uses it.
                ILookupValues lookupValues = new BusinessObjectDataProvider();
                foreach (ILookupValueHelper helper in RegisterLookupHelpers(lookupValues))
                {
                    lookupValues.RegisterHelper(helper);
                }
                condition.LookupValues = lookupValues;

                using (CriteriaPathTranslatorBase translator = GetCriteiraTranslator())
                {
                    // The hook must stay in place only while ToCriteria runs. The finally block
                    // unhooks it even if translation throws.
                    translator.HookTranslator();
                    try
                    {
                        // GroupOperator.Combine ignores a null operand, so a null criteria leaves
                        // just the translated condition.
                        criteria = GroupOperator.Combine(GroupOperatorType.And, criteria, condition.ToCriteria(CriteriaContext()));
                    }
                    finally
                    {
                        translator.UnhookTranslator();
                    }
                }
            }

            XPCollection<T> collection = new XPCollection<T>(mSession, criteria, sorting == null ? null : sorting.ToArray());
            List<T> result = collection.ToList();

            string[] prefetchPaths = GetPrefetchPaths();
            // PreFetch is skipped when nothing was loaded or the subclass gives no paths.
            if (result.Count > 0 && prefetchPaths.Length > 0)
            {
                mSession.PreFetch(mSession.GetClassInfo(typeof(T)), result, prefetchPaths);
            }

            // Permissions for all loaded IDs are fetched in one call, and no call is made for an
            // empty result.
            if (mAuthorisationManager != null && result.Count > 0)
            {
                foreach (DynamicSecurityInfo info in mSession.GetObjectPermissions(GetSecurableObjectType(), result.Select(o => o.ID).ToArray()))
                {
                    mAuthorisationManager.SecurityCache.AddSecurity(info.ID, info.DynamicPermissions);
                }
            }

            return result;
        }
    }
}
