// Stands in for DevExpress XPO's server-mode data source (XPServerCollectionSource, XpoServerModeCore,
// XpoServerModeCache) and the DevExpress.Data types they use, written from the calls this product makes: a
// bindable list over the objects of a class that fit a fixed filter, fetched through the cache in the sort order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Data
{
    public interface IDisplayNameProvider
    {
        string GetDataSourceDisplayName();
        string GetFieldDisplayName(string[] fieldAccessors);
    }

    public class ServerModeOrderDescriptor
    {
        public ServerModeOrderDescriptor(CriteriaOperator sortExpression, bool isDesc) { SortExpression = sortExpression; IsDesc = isDesc; }
        public CriteriaOperator SortExpression { get; private set; }
        public bool IsDesc { get; private set; }
    }

    public class ServerModeSummaryDescriptor
    {
        public ServerModeSummaryDescriptor(CriteriaOperator summaryExpression, Aggregate summaryType) { SummaryExpression = summaryExpression; SummaryType = summaryType; }
        public CriteriaOperator SummaryExpression { get; private set; }
        public Aggregate SummaryType { get; private set; }
    }
}

namespace DevExpress.Data.Helpers
{
    /// <summary>The rows of a server-mode list, fetched once in the list's sort order.</summary>
    public abstract class ServerModeCache
    {
        private object[] rows;

        /// <summary>
        /// The group count and both summary lists are dropped in this stub. The XPO server-mode
        /// cache uses them to group rows and to compute summaries on the server.
        /// </summary>
        protected ServerModeCache(CriteriaOperator[] keysCriteria, ServerModeOrderDescriptor[][] sortInfo, int groupCount, ServerModeSummaryDescriptor[] summary, ServerModeSummaryDescriptor[] totalSummary)
        {
            KeysCriteria = keysCriteria;
            SortInfo = sortInfo;
        }

        public CriteriaOperator[] KeysCriteria { get; private set; }
        public ServerModeOrderDescriptor[][] SortInfo { get; private set; }

        protected abstract object[] FetchRows(CriteriaOperator where, ServerModeOrderDescriptor[] order, int take);
        protected abstract object[] FetchRowsByKeys(object[] keys);

        internal object[] Rows
        {
            // This stub loads every row in a single query on first use and keeps it for the life
            // of the cache. The XPO server-mode cache fetches rows in portions as they are needed.
            get { return rows ?? (rows = FetchRows(null, SortInfo == null ? new ServerModeOrderDescriptor[0] : SortInfo.SelectMany(s => s).ToArray(), 0)); }
        }
    }
}

namespace DevExpress.Xpo.Helpers
{
    public interface IXpoServerModeGridDataSource : IList
    {
    }
}

namespace DevExpress.Xpo
{
    public class XpoServerModeCache : ServerModeCache
    {
        public XpoServerModeCache(Session session, XPClassInfo classInfo, CriteriaOperator externalCriteria, CriteriaOperator[] keyCriteria, ServerModeOrderDescriptor[][] sortInfo,
            int groupCount, ServerModeSummaryDescriptor[] summary, ServerModeSummaryDescriptor[] totalSummary)
            : base(keyCriteria, sortInfo, groupCount, summary, totalSummary)
        {
            Session = session;
            ClassInfo = classInfo;
            ExternalCriteria = externalCriteria;
        }

        public Session Session { get; private set; }
        public XPClassInfo ClassInfo { get; private set; }
        public CriteriaOperator ExternalCriteria { get; private set; }
        public CriteriaOperator IsFetchRowsGoodIdeaForSureHint_FullestPossibleCriteria { get; set; }

        protected override object[] FetchRows(CriteriaOperator where, ServerModeOrderDescriptor[] order, int take)
        {
            return Session.GetObjects(ClassInfo, ExternalCriteria & where, OrderDescriptorsToSortingCollection(order), take, false, false).Cast<object>().ToArray();
        }

        protected override object[] FetchRowsByKeys(object[] keys)
        {
            var criteria = ExternalCriteria & new InOperator(ClassInfo.KeyProperty.Name, keys);
            return Session.GetObjects(ClassInfo, criteria, null, 0, false, false).Cast<object>().ToArray();
        }

        protected SortingCollection OrderDescriptorsToSortingCollection(ServerModeOrderDescriptor[] order)
        {
            return new SortingCollection((order ?? new ServerModeOrderDescriptor[0])
                .Select(o => new SortProperty(o.SortExpression, o.IsDesc ? SortingDirection.Descending : SortingDirection.Ascending)).ToArray());
        }
    }

    /// <summary>The list a grid binds to in server mode: the objects that fit the fixed and user filters, sorted by the default sorting.</summary>
    public class XpoServerModeCore : IXpoServerModeGridDataSource
    {
        private ServerModeCache cache;

        public XpoServerModeCore(Session initialSession, XPClassInfo initialClassInfo, CriteriaOperator initialFixedCriteria, string displayableProps, string defaultSorting)
        {
            Session = initialSession;
            ClassInfo = initialClassInfo;
            FixedCriteria = initialFixedCriteria;
            KeysCriteria = new CriteriaOperator[] { new OperandProperty(initialClassInfo.KeyProperty.Name) };
            SortInfo = string.IsNullOrEmpty(defaultSorting) ? new ServerModeOrderDescriptor[0][] : defaultSorting.Split(';', ',').Select(s => s.Trim()).Where(s => s.Length > 0)
                .Select(s => new[] { new ServerModeOrderDescriptor(CriteriaOperator.Parse(s.Split(' ')[0]), s.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase)) }).ToArray();
        }

        public Session Session { get; private set; }
        public XPClassInfo ClassInfo { get; private set; }
        public CriteriaOperator FixedCriteria { get; private set; }
        public CriteriaOperator FilterClause { get; set; }
        public CriteriaOperator[] KeysCriteria { get; private set; }
        public ServerModeOrderDescriptor[][] SortInfo { get; private set; }
        /// <summary>
        /// Grouping and summaries are never used here: the group count is always 0 and both summary
        /// lists are always empty. XPO's server-mode core supports both.
        /// </summary>
        public int GroupCount { get { return 0; } }
        public ServerModeSummaryDescriptor[] SummaryInfo { get { return new ServerModeSummaryDescriptor[0]; } }
        public ServerModeSummaryDescriptor[] TotalSummaryInfo { get { return new ServerModeSummaryDescriptor[0]; } }

        protected virtual ServerModeCache CreateCacheCore()
        {
            return new XpoServerModeCache(Session, ClassInfo, FixedCriteria & FilterClause, KeysCriteria, SortInfo, GroupCount, SummaryInfo, TotalSummaryInfo);
        }

        private object[] Rows { get { return (cache ?? (cache = CreateCacheCore())).Rows; } }

        public void Refresh() { cache = null; }

        public int Count { get { return Rows.Length; } }
        public object this[int index] { get { return Rows[index]; } set { throw new NotSupportedException(); } }
        public bool IsReadOnly { get { return true; } }
        public bool IsFixedSize { get { return true; } }
        public int Add(object value) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public bool Contains(object value) { return Rows.Contains(value); }
        public int IndexOf(object value) { return Array.IndexOf(Rows, value); }
        public void Insert(int index, object value) { throw new NotSupportedException(); }
        public void Remove(object value) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void CopyTo(Array array, int index) { Rows.CopyTo(array, index); }
        public object SyncRoot { get { return this; } }
        public bool IsSynchronized { get { return false; } }
        public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
    }

    /// <summary>A component a grid binds to for server mode over a class's objects.</summary>
    public class XPServerCollectionSource : Component, IListSource
    {
        public XPServerCollectionSource() { }
        public XPServerCollectionSource(IContainer container) { if (container != null) container.Add(this); }
        public XPServerCollectionSource(Session session, XPClassInfo objectClassInfo, CriteriaOperator fixedFilterCriteria)
        {
            Session = session;
            ObjectClassInfo = objectClassInfo;
            FixedFilterCriteria = fixedFilterCriteria;
        }
        public XPServerCollectionSource(Session session, XPClassInfo objectClassInfo) : this(session, objectClassInfo, null) { }
        public XPServerCollectionSource(Session session, Type objectType, CriteriaOperator fixedFilterCriteria) : this(session, session.GetClassInfo(objectType), fixedFilterCriteria) { }
        public XPServerCollectionSource(Session session, Type objectType) : this(session, objectType, null) { }

        public Session Session { get; set; }
        public XPClassInfo ObjectClassInfo { get; set; }
        public CriteriaOperator FixedFilterCriteria { get; set; }
        public string DisplayableProperties { get; set; }
        public string DefaultSorting { get; set; }

        protected virtual IXpoServerModeGridDataSource CreateServerModeCore()
        {
            return new XpoServerModeCore(Session, ObjectClassInfo, FixedFilterCriteria, DisplayableProperties, DefaultSorting);
        }

        bool IListSource.ContainsListCollection { get { return false; } }
        IList IListSource.GetList() { return CreateServerModeCore(); }
    }
}
