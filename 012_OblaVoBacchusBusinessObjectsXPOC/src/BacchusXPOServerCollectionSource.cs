using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.Extensions;
using IContainer = System.ComponentModel.IContainer;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
    /// <summary>
    /// The replacement class for DevExpress's XPServerCollecionSource
    /// </summary>
    public sealed class BacchusXPServerCollectionSource : XPServerCollectionSource
    {
        #region constructors
        public BacchusXPServerCollectionSource() : base() { }
        public BacchusXPServerCollectionSource(IContainer container) : base(container) { }
        public BacchusXPServerCollectionSource(Session session, XPClassInfo objectClassInfo,
            CriteriaOperator fixedFilterCriteria) : base(session, objectClassInfo, fixedFilterCriteria) { }
        public BacchusXPServerCollectionSource(Session session, XPClassInfo objectClassInfo) : base(session, objectClassInfo) { }
        public BacchusXPServerCollectionSource(Session session, Type objectType,
            CriteriaOperator fixedFilterCriteria) : base(session, objectType, fixedFilterCriteria) { }
        public BacchusXPServerCollectionSource(Session session, Type objectType) : base(session, objectType) { }
        #endregion
        /// <summary>
        /// Creates a XpoServerModeCore
        /// </summary>
        /// <returns>The XpoServerMode Core to use for handling large data sets</returns>
        protected override IXpoServerModeGridDataSource CreateServerModeCore()
        {
            // The same PreFetch collection instance is handed down, so paths added after the core
            // is created still reach the cache.
            return new BacchusXpoServerModeCore(Session, ObjectClassInfo, FixedFilterCriteria, DisplayableProperties, DefaultSorting, PreFetch);
        }
        /// <summary>
        /// Read-only reference but mutable contents: callers add association property paths here
        /// rather than replacing the collection.
        /// </summary>
        private readonly ICollection<string> _PreFetch = new List<string>();
        /// <summary>
        /// This property allows xpo to prefetch related objects
        /// </summary>
        public ICollection<string> PreFetch
        {
            get { return _PreFetch; }
        }
    }
    /// <summary>
    /// Our replacement for the XpoServerModeCore
    /// </summary>
    public sealed class BacchusXpoServerModeCore : XpoServerModeCore
    {
        private readonly ICollection<string> _PreFetch;
        public BacchusXpoServerModeCore(Session initialSession, XPClassInfo initialClassInfo,
            CriteriaOperator initialFixedCriteria, string displayableProps, string defaultSorting, ICollection<string> preFetch)
            : base(initialSession, initialClassInfo, initialFixedCriteria, displayableProps, defaultSorting)
        {
            _PreFetch = preFetch;
        }
        /// <summary>
        /// Creates the cache
        /// </summary>
        protected override DevExpress.Data.Helpers.ServerModeCache CreateCacheCore()
        {
            // The hint gets the same combined criteria that the cache filters by, so both see the
            // fixed filter and the user filter together.
            return new BacchusXpoServerModeCache(Session, ClassInfo, FixedCriteria & FilterClause, KeysCriteria, SortInfo, GroupCount, SummaryInfo, TotalSummaryInfo, _PreFetch)
            {
                IsFetchRowsGoodIdeaForSureHint_FullestPossibleCriteria = FixedCriteria & FilterClause,
            };
        }
    }
    /// <summary>
    /// XpoServerModeCache replacement that pre-fetches objects when finding by key
    /// </summary>
    public sealed class BacchusXpoServerModeCache : XpoServerModeCache
    {
        private readonly ICollection<string> _PreFetch;
        public BacchusXpoServerModeCache(Session session, XPClassInfo classInfo, CriteriaOperator externalCriteria, CriteriaOperator[] keyCriteria, ServerModeOrderDescriptor[][] sortInfo, int groupCount, ServerModeSummaryDescriptor[] summary, ServerModeSummaryDescriptor[] totalSummary, ICollection<string> preFetch)
            : base(session, classInfo, externalCriteria, keyCriteria, sortInfo, groupCount, summary, totalSummary)
        {
            _PreFetch = preFetch;
        }
        /// <summary>
        /// Overriden to load the objects directly by key when we're filtering by ID only
        /// </summary>
        /// <param name="keys">The object keys</param>
        protected override object[] FetchRowsByKeys(object[] keys)
        {
            // The direct key load is used only with a single key column, no optimistic lock field
            // and no external criteria; otherwise the base query applies those filters and checks.
            if (KeysCriteria.Length == 1 && ClassInfo.OptimisticLockField == null && ExternalCriteria == null)
            {
                ICollection request = Session.GetObjectsByKey(ClassInfo, keys, false);
                // Null or empty PreFetch skips the extra queries.
                if (_PreFetch != null && _PreFetch.Any())
                {
                    // Each path is pre-loaded for the whole batch, so related objects arrive in
                    // one query per path instead of one per row.
                    _PreFetch.ForEach(s => Session.PreFetch(ClassInfo, request, s));
                }
                return request.OfType<object>().ToArray();
            }
            return base.FetchRowsByKeys(keys);
        }
        /// <summary>
        /// Fetches the rows and pre-fetches the related objects
        /// </summary>
        /// <param name="where">Criteria Operator to limit query by</param>
        /// <param name="order">An array of order descriptors to use the sort the collection</param>
        /// <param name="take">The number of rows to fetch</param>
        protected override object[] FetchRows(CriteriaOperator where, ServerModeOrderDescriptor[] order, int take)
        {
            // ExternalCriteria is combined with the page criteria so a page never includes rows
            // outside the fixed and user filters.
            var request = Session.GetObjects(ClassInfo, ExternalCriteria & where, OrderDescriptorsToSortingCollection(order), take, false, false);
            if (_PreFetch != null && _PreFetch.Any())
            {
                _PreFetch.ForEach(s => Session.PreFetch(ClassInfo, request, s));
            }
            return ListHelper.FromCollection(request).ToArray();
        }
    }
}
