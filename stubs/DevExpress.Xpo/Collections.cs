// Stands in for DevExpress XPO's collections and views (XPCollection, XPCollection<T>, XPView, sorting), written
// from the calls this product makes: a collection loads the session's objects of a class that fit its criteria,
// or, for an association, the objects whose reference points back at the owner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo
{
    public enum SortDirection { None, Ascending, Descending }

    [Serializable]
    public class SortProperty
    {
        public SortProperty() { }
        public SortProperty(string propertyName, SortingDirection direction) : this(CriteriaOperator.Parse(propertyName), direction) { }
        public SortProperty(CriteriaOperator property, SortingDirection direction) { Property = property; Direction = direction; }
        public CriteriaOperator Property { get; set; }
        public string PropertyName { get { return Property is OperandProperty ? ((OperandProperty)Property).PropertyName : CriteriaOperator.ToString(Property); } }
        public SortingDirection Direction { get; set; }
    }

    [Serializable]
    public class SortingCollection : List<SortProperty>
    {
        public SortingCollection() { }
        public SortingCollection(params SortProperty[] sortProperties) : base(sortProperties.Where(p => p != null)) { }

        internal static IEnumerable<object> Sort(IEnumerable<object> objects, IEnumerable<SortProperty> sorting)
        {
            if (sorting == null) return objects;
            IOrderedEnumerable<object> sorted = null;
            var comparer = Comparer<object>.Create(EvalHelpers.Compare);
            foreach (var sort in sorting)
            {
                var evaluator = new ExpressionEvaluator(sort.Property);
                Func<object, object> key = evaluator.Evaluate;
                bool descending = sort.Direction == SortingDirection.Descending;
                sorted = sorted == null
                    ? (descending ? objects.OrderByDescending(key, comparer) : objects.OrderBy(key, comparer))
                    : (descending ? sorted.ThenByDescending(key, comparer) : sorted.ThenBy(key, comparer));
            }
            return sorted ?? objects;
        }
    }
}

namespace DevExpress.Xpo.Helpers
{
    /// <summary>Where a collection's objects come from: the class's objects in the session, an association's owner, or another collection.</summary>
    public class XPCollectionHelper
    {
        internal Session Session;
        internal XPClassInfo ClassInfo;
        internal object Owner;
        internal XPMemberInfo Property;
        internal IEnumerable Original;
        internal bool InTransaction;

        internal List<object> Fetch(XPBaseCollection collection)
        {
            IEnumerable<object> source;
            if (Original != null) source = Original.Cast<object>();
            else if (Owner != null)
            {
                string path = Property.AssociatedReferencePath;
                var stored = ((PersistentBase)Owner).isNew ? new object[0] : Session.ObjectLayer.LoadCollectionObjects(Session, Property, Owner);
                source = stored.Where(o => !((PersistentBase)o).IsDeleted).Concat(Session.NewObjectsOf(ClassInfo).Where(o => ReferenceEquals(EvalHelpers.GetPathValue(o, path), Owner)));
            }
            else
            {
                source = Session.GetObjects(ClassInfo, null, null, 0, 0, collection.SelectDeleted, false).Cast<object>();
                if (InTransaction || Session.InTransaction || Session is UnitOfWork) source = source.Concat(Session.NewObjectsOf(ClassInfo));
            }
            var criteria = new ExpressionEvaluator(collection.Criteria);
            var filter = new ExpressionEvaluator(collection.Filter);
            return SortingCollection.Sort(source.Distinct().Where(o => criteria.Fit(o) && filter.Fit(o)), collection.Sorting).ToList();
        }

        /// <summary>Points an object's association reference at the owner, or away from it.</summary>
        internal void SetReference(object theObject, object owner)
        {
            string[] path = Property.AssociatedReferencePath.Split('.');
            var member = ((PersistentBase)theObject).ClassInfo.GetMember(path[0]);
            if (path.Length == 1)
            {
                member.SetValue(theObject, owner);
                return;
            }
            object structValue = member.GetValue(theObject);
            member.SubMembers.First(s => s.Name == path[1]).SetValue(structValue, owner);
            member.SetValue(theObject, structValue);
        }
    }
}

namespace DevExpress.Xpo
{
    /// <summary>The objects of a class that a session holds, loaded on first use; an association's list follows the session's changes.</summary>
    public abstract class XPBaseCollection : Component, IList, IXPClassInfoProvider
    {
        internal XPCollectionHelper Helper = new XPCollectionHelper();
        private List<object> items;
        private int loadedVersion;
        private CriteriaOperator criteria, filter;
        private SortingCollection sorting;

        protected XPBaseCollection() { LoadingEnabled = true; }

        public Session Session { get { return Helper.Session; } }
        XPClassInfo IXPClassInfoProvider.ClassInfo { get { return Helper.ClassInfo; } }
        XPDictionary IXPDictionaryProvider.Dictionary { get { return Helper.ClassInfo.Dictionary; } }
        public CriteriaOperator Criteria { get { return criteria; } set { criteria = value; items = null; } }
        public CriteriaOperator Filter { get { return filter; } set { filter = value; items = null; } }
        public SortingCollection Sorting { get { return sorting; } set { sorting = value; items = null; } }
        public bool LoadingEnabled { get; set; }
        internal bool SelectDeleted { get; set; }
        public bool IsLoaded { get { return items != null; } }

        internal void Init(Session session, XPClassInfo classInfo)
        {
            Helper.Session = session;
            Helper.ClassInfo = classInfo;
        }

        internal List<object> Items
        {
            get
            {
                bool stale = Helper.Owner != null && loadedVersion != Helper.Session.Version;
                if (items == null || stale)
                {
                    loadedVersion = Helper.Session == null ? 0 : Helper.Session.Version;
                    items = LoadingEnabled && Helper.Session != null ? Helper.Fetch(this) : items ?? new List<object>();
                }
                return items;
            }
        }

        public void Load() { if (items == null) { var loaded = Items; } }

        public void Reload() { items = null; Load(); }

        /// <summary>
        /// Unlike XPO, which loads in the background, this stub loads synchronously and calls back
        /// before it returns.
        /// </summary>
        public bool LoadAsync(AsyncLoadObjectsCallback callback)
        {
            try
            {
                Reload();
            }
            catch (Exception ex)
            {
                callback(null, ex);
                return true;
            }
            callback(new ICollection[] { this }, null);
            return true;
        }

        public int Count { get { return Items.Count; } }

        protected int BaseAdd(object newObject)
        {
            var list = Items;
            if (Helper.Owner != null) Helper.SetReference(newObject, Helper.Owner);
            if (!list.Contains(newObject)) list.Add(newObject);
            loadedVersion = Helper.Session.Version;
            return list.IndexOf(newObject);
        }

        protected int BaseRemove(object theObject)
        {
            var list = Items;
            int index = list.IndexOf(theObject);
            if (index < 0) return -1;
            list.RemoveAt(index);
            if (Helper.Owner != null) Helper.SetReference(theObject, null);
            loadedVersion = Helper.Session.Version;
            return index;
        }

        int IList.Add(object value) { return BaseAdd(value); }
        void IList.Remove(object value) { BaseRemove(value); }
        bool IList.Contains(object value) { return Items.Contains(value); }
        int IList.IndexOf(object value) { return Items.IndexOf(value); }
        void IList.Insert(int index, object value) { BaseAdd(value); }
        void IList.RemoveAt(int index) { BaseRemove(Items[index]); }
        void IList.Clear() { foreach (var item in Items.ToList()) BaseRemove(item); }
        object IList.this[int index] { get { return Items[index]; } set { throw new NotSupportedException(); } }
        bool IList.IsReadOnly { get { return false; } }
        bool IList.IsFixedSize { get { return false; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }
        IEnumerator IEnumerable.GetEnumerator() { return Items.ToList().GetEnumerator(); }
    }

    public class XPCollection : XPBaseCollection
    {
        protected XPCollection(XPCollectionHelper helper) { Helper = helper; }
        public XPCollection() { }
        public XPCollection(IContainer container) { if (container != null) container.Add(this); }
        public XPCollection(Session session, object theOwner, XPMemberInfo refProperty)
        {
            Init(session, refProperty.CollectionElementType);
            Helper.Owner = theOwner;
            Helper.Property = refProperty;
        }
        public XPCollection(Type objType) : this(XpoDefault.GetSession(), objType) { }
        public XPCollection(Type objType, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : this(XpoDefault.GetSession(), objType, theCriteria, sortProperties) { }
        public XPCollection(Session session, Type objType) : this(session, session.GetClassInfo(objType)) { }
        public XPCollection(Session session, XPClassInfo objType) : this(session, objType, (CriteriaOperator)null) { }
        public XPCollection(Session session, Type objType, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : this(session, session.GetClassInfo(objType), theCriteria, sortProperties) { }
        public XPCollection(Session session, XPClassInfo objType, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
        {
            Init(session, objType);
            Criteria = theCriteria;
            if (sortProperties != null && sortProperties.Length > 0) Sorting = new SortingCollection(sortProperties);
        }
        public XPCollection(Session session, XPClassInfo objType, bool loadingEnabled) : this(session, objType) { LoadingEnabled = loadingEnabled; }
        public XPCollection(Session session, Type objType, bool loadingEnabled) : this(session, session.GetClassInfo(objType), loadingEnabled) { }
        /// <summary>
        /// Unlike XPO, where caseSensitive governs how the copy filter compares strings, this stub
        /// ignores the argument.
        /// </summary>
        public XPCollection(Session session, XPClassInfo objType, IEnumerable originalCollection, CriteriaOperator copyFilter, bool caseSensitive)
            : this(session, objType, copyFilter)
        {
            Helper.Original = originalCollection;
        }
        public XPCollection(Session session, XPClassInfo objType, IEnumerable originalCollection, CriteriaOperator copyFilter) : this(session, objType, originalCollection, copyFilter, false) { }
        public XPCollection(Session session, XPClassInfo objType, IEnumerable originalCollection) : this(session, objType, originalCollection, null, false) { }
        public XPCollection(Session session, XPBaseCollection originalCollection, CriteriaOperator copyFilter) : this(session, originalCollection, copyFilter, false) { }
        public XPCollection(Session session, XPBaseCollection originalCollection, CriteriaOperator copyFilter, bool caseSensitive)
            : this(session, ((IXPClassInfoProvider)originalCollection).ClassInfo, originalCollection, copyFilter, caseSensitive) { }
        public XPCollection(XPBaseCollection originalCollection, CriteriaOperator filter) : this(originalCollection.Session, originalCollection, filter, false) { }
        public XPCollection(XPBaseCollection originalCollection, CriteriaOperator filter, bool caseSensitive) : this(originalCollection.Session, originalCollection, filter, caseSensitive) { }
        public XPCollection(XPBaseCollection originalCollection) : this(originalCollection.Session, originalCollection, null, false) { }
        public XPCollection(Session session, XPBaseCollection originalCollection) : this(session, originalCollection, null, false) { }
        public XPCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, Session session, XPClassInfo objType, CriteriaOperator condition, bool selectDeleted)
            : this(session, objType, condition)
        {
            Helper.InTransaction = criteriaEvaluationBehavior == PersistentCriteriaEvaluationBehavior.InTransaction;
            SelectDeleted = selectDeleted;
        }
        public XPCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, Session session, XPClassInfo objType, CriteriaOperator condition)
            : this(criteriaEvaluationBehavior, session, objType, condition, false) { }
        public XPCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, Session session, Type objType, CriteriaOperator condition)
            : this(criteriaEvaluationBehavior, session, session.GetClassInfo(objType), condition, false) { }

        public object this[int index] { get { return Items[index]; } }
        public int Add(object newObject) { return BaseAdd(newObject); }
        public void Remove(object theObject) { BaseRemove(theObject); }
        public bool Contains(object theObject) { return Items.Contains(theObject); }
        public int IndexOf(object theObject) { return Items.IndexOf(theObject); }
    }

    public class XPCollection<T> : XPBaseCollection, IList<T>
    {
        public XPCollection(Session session) : this(session, (CriteriaOperator)null) { }
        public XPCollection(Session session, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
        {
            Init(session, session.GetClassInfo(typeof(T)));
            Criteria = theCriteria;
            if (sortProperties != null && sortProperties.Length > 0) Sorting = new SortingCollection(sortProperties);
        }
        public XPCollection(Session session, bool loadingEnabled) : this(session) { LoadingEnabled = loadingEnabled; }
        public XPCollection(Session session, IEnumerable originalCollection) : this(session) { Helper.Original = originalCollection; }
        public XPCollection(Session session, object theOwner, XPMemberInfo refProperty)
        {
            Init(session, session.GetClassInfo(typeof(T)));
            Helper.Owner = theOwner;
            Helper.Property = refProperty;
        }

        public T this[int index] { get { return (T)Items[index]; } set { throw new NotSupportedException(); } }
        public void Add(T newObject) { BaseAdd(newObject); }
        public void AddRange(IEnumerable<T> newObjects) { foreach (var item in newObjects) BaseAdd(item); }
        public bool Remove(T theObject) { return BaseRemove(theObject) >= 0; }
        public bool Contains(T theObject) { return Items.Contains(theObject); }
        public int IndexOf(T theObject) { return Items.IndexOf(theObject); }
        public void CopyTo(T[] array, int arrayIndex) { Items.Cast<T>().ToList().CopyTo(array, arrayIndex); }
        void IList<T>.Insert(int index, T item) { BaseAdd(item); }
        void IList<T>.RemoveAt(int index) { BaseRemove(Items[index]); }
        void ICollection<T>.Clear() { foreach (var item in Items.ToList()) BaseRemove(item); }
        bool ICollection<T>.IsReadOnly { get { return false; } }
        public IEnumerator<T> GetEnumerator() { return Items.Cast<T>().ToList().GetEnumerator(); }
    }

    public class ViewProperty
    {
        public ViewProperty() { }
        public ViewProperty(string name, SortDirection sorting, string property, bool group, bool fetch) : this(name, sorting, CriteriaOperator.Parse(property), group, fetch) { }
        public ViewProperty(string name, SortDirection sorting, CriteriaOperator property, bool group, bool fetch)
        {
            Name = name;
            Sorting = sorting;
            Property = property;
            Group = group;
            Fetch = fetch;
        }
        public string Name { get; set; }
        public SortDirection Sorting { get; set; }
        public CriteriaOperator Property { get; set; }
        public bool Group { get; set; }
        public bool Fetch { get; set; }
    }

    public class ViewPropertiesCollection : List<ViewProperty> { }

    public class ViewRecord
    {
        private readonly object[] values;

        public ViewRecord(XPView view, object[] values)
        {
            View = view;
            this.values = values;
        }

        public XPView View { get; private set; }
        public object this[int index] { get { return values[index]; } }
        public object this[string name] { get { return values[View.Properties.FindIndex(p => p.Name == name)]; } }
    }

    /// <summary>Rows of chosen expressions over the objects of a class that fit the criteria, grouped where properties say so.</summary>
    public class XPView : Component, IEnumerable
    {
        public XPView(Session session, Type objType)
        {
            Session = session;
            ObjectClassInfo = session.GetClassInfo(objType);
            Properties = new ViewPropertiesCollection();
        }

        public Session Session { get; private set; }
        public XPClassInfo ObjectClassInfo { get; private set; }
        public CriteriaOperator Criteria { get; set; }
        public ViewPropertiesCollection Properties { get; private set; }

        private IEnumerable<ViewRecord> Records()
        {
            var sorting = new SortingCollection(Properties.Where(p => p.Sorting != SortDirection.None)
                .Select(p => new SortProperty(p.Property, p.Sorting == SortDirection.Descending ? SortingDirection.Descending : SortingDirection.Ascending)).ToArray());
            // Unlike XPO, which leaves a property whose Fetch is false out of the data, this stub
            // ignores Fetch and selects every property.
            var properties = new CriteriaOperatorCollection();
            properties.AddRange(Properties.Select(p => p.Property));
            var groups = new CriteriaOperatorCollection();
            groups.AddRange(Properties.Where(p => p.Group).Select(p => p.Property));
            var rows = Session.ObjectLayer.SelectData(Session, new ObjectsQuery(ObjectClassInfo, Criteria, sorting, 0, 0, null, false), properties, groups, null);
            return rows.Select(r => new ViewRecord(this, r)).ToList();
        }

        public IEnumerator GetEnumerator() { return Records().GetEnumerator(); }
    }
}
