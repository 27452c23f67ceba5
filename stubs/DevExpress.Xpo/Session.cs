// Stands in for DevExpress XPO's persistent objects and sessions (DevExpress.Xpo), written from the calls this
// product makes: PersistentBase/XPLiteObject with SetPropertyValue, aliases, collections and delayed
// properties; Session and UnitOfWork with an identity map, loading through an object layer and saving on
// commit.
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
    /// <summary>The base of every persistent class: its session, its values and the tracking of its changes.</summary>
    [NonPersistent]
    public abstract class PersistentBase : IXPClassInfoProvider
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal bool isNew = true;
        private bool isDeleted;

        protected PersistentBase(Session session)
        {
            Session = session ?? XpoDefault.GetSession();
            ClassInfo = Session.GetClassInfo(GetType());
            if (Session.IsObjectsLoading)
            {
                IsLoading = true;
                return;
            }
            Session.RegisterNewObject(this);
            AfterConstruction();
        }

        [Browsable(false)] public Session Session { get; private set; }
        [Browsable(false)] public XPClassInfo ClassInfo { get; private set; }
        XPDictionary IXPDictionaryProvider.Dictionary { get { return ClassInfo.Dictionary; } }
        [Browsable(false)] public bool IsLoading { get; internal set; }
        [Browsable(false)] public bool IsSaving { get; internal set; }
        /// <summary>Set once the object's session is disposed; the object is then no longer usable with it.</summary>
        internal bool IsInvalidated { get; set; }
        [Browsable(false)] public bool IsDeleted { get { return isDeleted; } internal set { isDeleted = value; } }
        [Browsable(false)] public object This { get { return this; } }

        public virtual void AfterConstruction() { }

        public virtual void Save() { Session.Save(this); }
        public virtual void Delete() { Session.Delete(this); }

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            if (!IsLoading) Session.OnObjectChanged(this);
        }

        protected void OnChanged(string propertyName) { OnChanged(propertyName, null, null); }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue)) return false;
            T oldValue = propertyValueHolder;
            propertyValueHolder = newValue;
            OnChanged(propertyName, oldValue, newValue);
            return true;
        }

        protected bool SetPropertyValue(string propertyName, object newValue)
        {
            object oldValue = GetPropertyValue(propertyName);
            if (Equals(oldValue, newValue)) return false;
            values[propertyName] = newValue;
            OnChanged(propertyName, oldValue, newValue);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue) { return SetPropertyValue(propertyName, (object)newValue); }

        protected object GetPropertyValue(string propertyName)
        {
            object value;
            return values.TryGetValue(propertyName, out value) ? value : null;
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            object value = GetPropertyValue(propertyName);
            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// This stub keeps delayed properties with the other values and never loads them on first
        /// access. XPO reads a delayed property from the database only when it is first read.
        /// </summary>
        protected T GetDelayedPropertyValue<T>(string propertyName) { return GetPropertyValue<T>(propertyName); }

        protected bool SetDelayedPropertyValue<T>(string propertyName, T newValue) { return SetPropertyValue(propertyName, (object)newValue); }

        protected object EvaluateAlias(string memberName) { return ClassInfo.GetMember(memberName).EvaluateAlias(this); }

        protected XPCollection<T> GetCollection<T>(string propertyName)
        {
            object collection = GetPropertyValue(propertyName);
            if (collection == null)
            {
                collection = new XPCollection<T>(Session, this, ClassInfo.GetMember(propertyName));
                values[propertyName] = collection;
            }
            return (XPCollection<T>)collection;
        }

        protected XPCollection GetCollection(string propertyName)
        {
            object collection = GetPropertyValue(propertyName);
            if (collection == null)
            {
                collection = new XPCollection(Session, this, ClassInfo.GetMember(propertyName));
                values[propertyName] = collection;
            }
            return (XPCollection)collection;
        }
    }

    [NonPersistent]
    public abstract class XPBaseObject : PersistentBase
    {
        protected XPBaseObject(Session session) : base(session) { }
    }

    /// <summary>A persistent object deleted at once (no deferred deletion) and without optimistic locking.</summary>
    [NonPersistent]
    public abstract class XPLiteObject : XPBaseObject
    {
        protected XPLiteObject(Session session) : base(session) { }
    }

    public enum IdentityMapBehavior { Default, Weak, Strong }
    public enum PersistentCriteriaEvaluationBehavior { BeforeTransaction, InTransaction }

    public interface IWideDataStorage
    {
        bool TryGetWideDataItem(object key, out object value);
        void SetWideDataItem(object key, object value);
    }

    public delegate void AsyncCommitCallback(Exception exception);
    public delegate void AsyncSelectDataCallback(List<object[]> result, Exception exception);
    public delegate void AsyncFindObjectCallback(object result, Exception exception);

    /// <summary>
    /// A session: the identity map of the objects it has loaded or created, the objects waiting to be
    /// saved or deleted, and the object layer they are loaded from and committed to.
    /// </summary>
    public class Session : Component, ISessionProvider, IDataLayerProvider, IWideDataStorage
    {
        private IObjectLayer objectLayer;
        private readonly XPDictionary dictionary;
        private readonly IDisposable[] disposeOnDisconnect;
        private readonly Dictionary<XPClassInfo, Dictionary<object, PersistentBase>> identityMap = new Dictionary<XPClassInfo, Dictionary<object, PersistentBase>>();
        private readonly List<PersistentBase> newObjects = new List<PersistentBase>();
        private readonly List<PersistentBase> objectsToSave = new List<PersistentBase>();
        private readonly List<PersistentBase> objectsToDelete = new List<PersistentBase>();
        private readonly Dictionary<object, object> wideData = new Dictionary<object, object>();
        private int loading;

        public Session() : this((XPDictionary)null) { }
        public Session(IContainer container) : this() { if (container != null) container.Add(this); }
        public Session(XPDictionary dictionary) { this.dictionary = dictionary; }
        public Session(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : this(new SimpleObjectLayer(layer), disposeOnDisconnect) { }
        public Session(IObjectLayer layer, params IDisposable[] disposeOnDisconnect)
        {
            objectLayer = layer;
            this.disposeOnDisconnect = disposeOnDisconnect;
        }

        Session ISessionProvider.Session { get { return this; } }

        public IObjectLayer ObjectLayer
        {
            get { return objectLayer ?? (objectLayer = new SimpleObjectLayer(XpoDefault.GetDataLayer(dictionary))); }
        }

        public IDataLayer DataLayer { get { var provider = ObjectLayer as IDataLayerProvider; return provider == null ? null : provider.DataLayer; } }
        public XPDictionary Dictionary { get { return objectLayer != null ? objectLayer.Dictionary : dictionary ?? ObjectLayer.Dictionary; } }
        public bool IsObjectsLoading { get { return loading > 0; } }
        public bool InTransaction { get; private set; }
        public bool TrackPropertiesModifications { get; set; }
        internal int Version { get; private set; }

        /// <summary>
        /// This stub always answers Strong, so every loaded object stays in the map for the life of
        /// the session. XPO's default identity map holds objects weakly.
        /// </summary>
        public IdentityMapBehavior GetIdentityMapBehavior() { return IdentityMapBehavior.Strong; }

        public bool TryGetWideDataItem(object key, out object value) { return wideData.TryGetValue(key, out value); }
        public void SetWideDataItem(object key, object value) { wideData[key] = value; }

        public XPClassInfo GetClassInfo(Type classType) { return Dictionary.GetClassInfo(classType); }
        public XPClassInfo GetClassInfo(object theObject) { return Dictionary.GetClassInfo(theObject.GetType()); }
        public XPClassInfo GetClassInfo<T>() { return Dictionary.GetClassInfo(typeof(T)); }
        public XPClassInfo GetClassInfo(string assemblyName, string className) { return Dictionary.GetClassInfo(assemblyName, className); }

        #region Identity map and loading (used by the object layers)

        internal void RegisterNewObject(PersistentBase theObject)
        {
            newObjects.Add(theObject);
            Version++;
            if (this is UnitOfWork) AddToSave(theObject);
        }

        internal void OnObjectChanged(PersistentBase theObject)
        {
            Version++;
            if (this is UnitOfWork && !theObject.IsDeleted) AddToSave(theObject);
        }

        private void AddToSave(PersistentBase theObject)
        {
            if (!objectsToSave.Contains(theObject)) objectsToSave.Add(theObject);
        }

        private Dictionary<object, PersistentBase> MapOf(XPClassInfo classInfo)
        {
            Dictionary<object, PersistentBase> map;
            if (!identityMap.TryGetValue(classInfo.RootClass, out map)) identityMap.Add(classInfo.RootClass, map = new Dictionary<object, PersistentBase>());
            return map;
        }

        internal object GetLoadedObjectByKey(XPClassInfo classInfo, object id)
        {
            PersistentBase found;
            return MapOf(classInfo).TryGetValue(RowMapper.KeyToStore(classInfo.KeyProperty, id), out found) && classInfo.ClassType.IsInstanceOfType(found) ? found : null;
        }

        /// <summary>Returns the object of a stored row: the one already in the identity map, or a new one filled from the row.</summary>
        internal PersistentBase Materialize(XPClassInfo classInfo, IDictionary<string, object> row)
        {
            object storeKey = RowMapper.RowKey(classInfo, row);
            var map = MapOf(classInfo);
            PersistentBase theObject;
            if (map.TryGetValue(storeKey, out theObject)) return theObject;
            loading++;
            try
            {
                theObject = (PersistentBase)classInfo.CreateNewObject(this);
                theObject.isNew = false;
                map[storeKey] = theObject;
                RowMapper.FromRow(this, theObject, classInfo, row);
            }
            finally
            {
                loading--;
            }
            theObject.IsLoading = false;
            return theObject;
        }

        internal void OnObjectStored(PersistentBase theObject)
        {
            theObject.isNew = false;
            newObjects.Remove(theObject);
            MapOf(theObject.ClassInfo)[RowMapper.KeyToStore(theObject.ClassInfo.KeyProperty, theObject.ClassInfo.KeyProperty.GetValue(theObject))] = theObject;
        }

        internal void OnObjectRemoved(PersistentBase theObject)
        {
            newObjects.Remove(theObject);
            var map = MapOf(theObject.ClassInfo);
            foreach (var entry in map.Where(e => ReferenceEquals(e.Value, theObject)).ToList()) map.Remove(entry.Key);
        }

        /// <summary>Objects created in this session and not yet stored, of a class or its descendants.</summary>
        internal IEnumerable<PersistentBase> NewObjectsOf(XPClassInfo classInfo)
        {
            return newObjects.Where(o => !o.IsDeleted && classInfo.ClassType.IsInstanceOfType(o)).ToList();
        }

        #endregion

        #region Queries

        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int skipSelectedRecords, int topSelectedRecords, bool selectDeleted, bool force)
        {
            var result = ObjectLayer.LoadObjects(this, new[] { new ObjectsQuery(classInfo, criteria, sorting, skipSelectedRecords, topSelectedRecords, null, force) })[0];
            return selectDeleted ? result : result.Cast<object>().Where(o => !((PersistentBase)o).IsDeleted).ToList();
        }

        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force)
        {
            return GetObjects(classInfo, criteria, sorting, 0, topSelectedRecords, selectDeleted, force);
        }

        /// <summary>
        /// This stub loads and calls back synchronously on the calling thread before returning.
        /// XPO's asynchronous methods load on a background thread.
        /// </summary>
        public void GetObjectsAsync(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int skipSelectedRecords, int topSelectedRecords, bool selectDeleted, bool force, AsyncLoadObjectsCallback callback)
        {
            ICollection result;
            try
            {
                result = GetObjects(classInfo, criteria, sorting, skipSelectedRecords, topSelectedRecords, selectDeleted, force);
            }
            catch (Exception ex)
            {
                callback(null, ex);
                return;
            }
            callback(new[] { result }, null);
        }

        public object GetObjectByKey(XPClassInfo classInfo, object id)
        {
            if (id == null) return null;
            var loaded = GetLoadedObjectByKey(classInfo, id);
            if (loaded != null) return loaded;
            var found = ObjectLayer.GetObjectsByKey(this, new[] { new ObjectsByKeyQuery(classInfo, new[] { id }) })[0];
            return found.Cast<object>().FirstOrDefault();
        }

        public object GetObjectByKey(Type classType, object id) { return GetObjectByKey(GetClassInfo(classType), id); }
        public T GetObjectByKey<T>(object id) { return (T)GetObjectByKey(GetClassInfo<T>(), id); }

        public ICollection GetObjectsByKey(XPClassInfo classInfo, ICollection idCollection, bool alwaysGetFromDb)
        {
            var ids = idCollection.Cast<object>().ToList();
            var missing = alwaysGetFromDb ? ids : ids.Where(id => GetLoadedObjectByKey(classInfo, id) == null).ToList();
            if (missing.Count > 0) ObjectLayer.GetObjectsByKey(this, new[] { new ObjectsByKeyQuery(classInfo, missing) });
            return ids.Select(id => GetLoadedObjectByKey(classInfo, id)).Where(o => o != null).ToList();
        }

        public object FindObject(XPClassInfo classInfo, CriteriaOperator criteria)
        {
            return GetObjects(classInfo, criteria, null, 0, 1, false, false).Cast<object>().FirstOrDefault();
        }

        public T FindObject<T>(CriteriaOperator criteria) { return (T)FindObject(GetClassInfo<T>(), criteria); }

        /// <summary>
        /// As with GetObjectsAsync, this stub runs the search and the callback on the caller's
        /// thread.
        /// </summary>
        public void FindObjectAsync<T>(CriteriaOperator criteria, AsyncFindObjectCallback callback)
        {
            object result;
            try
            {
                result = FindObject<T>(criteria);
            }
            catch (Exception ex)
            {
                callback(null, ex);
                return;
            }
            callback(result, null);
        }

        /// <summary>Evaluates an expression (usually a top-level aggregate such as [].Count()) over the objects that fit the criteria.</summary>
        public object Evaluate(XPClassInfo classInfo, CriteriaOperator expression, CriteriaOperator criteria)
        {
            // This stub loads every object that fits and evaluates the expression in memory. XPO
            // sends such aggregates to the database as a single query.
            return ExpressionEvaluator.EvaluateOver(expression, GetObjects(classInfo, criteria, null, 0, 0, false, false));
        }

        public object Evaluate<T>(CriteriaOperator expression, CriteriaOperator criteria) { return Evaluate(GetClassInfo<T>(), expression, criteria); }

        /// <summary>Loads the given members (references and collections) of each object.</summary>
        public void PreFetch(XPClassInfo classInfo, IEnumerable objects, params string[] propertyPaths)
        {
            // This stub loads only collection members, one object at a time, and skips references.
            // XPO's PreFetch also loads references and batches its queries.
            foreach (object theObject in objects)
                foreach (string path in propertyPaths)
                {
                    var collection = EvalHelpers.GetPathValue(theObject, path) as XPBaseCollection;
                    if (collection != null) collection.Load();
                }
        }

        public void PreFetch(IEnumerable objects, string propertyPath, IEnumerable moreObjects)
        {
            foreach (var set in new[] { objects, moreObjects })
                foreach (object theObject in set)
                    PreFetch(GetClassInfo(theObject), new[] { theObject }, propertyPath);
        }

        public SelectedData ExecuteSproc(string sprocName, params OperandValue[] parameters)
        {
            var channel = ObjectLayer as ICommandChannel ?? DataLayer as ICommandChannel;
            if (channel == null) throw new NotSupportedException("The data layer cannot run stored procedures.");
            return (SelectedData)channel.Do(CommandChannelHelper.Command_ExecuteStoredProcedure, new CommandChannelHelper.SprocQuery(sprocName, parameters));
        }

        /// <summary>Not in the public list of XPO; kept under this name for callers that reach it by reflection.</summary>
        protected List<object[]> PrepareSelectData(XPClassInfo classInfo, ref CriteriaOperatorCollection properties, ref CriteriaOperator criteria,
            ref CriteriaOperatorCollection groupProperties, ref CriteriaOperator groupCriteria, ref SortingCollection sorting, bool doDetectPostProcessing, IPersistentValueExtractor persistentValueExtractor)
        {
            return ObjectLayer.SelectData(this, new ObjectsQuery(classInfo, criteria, sorting, 0, 0, null, false), properties, groupProperties, groupCriteria);
        }

        #endregion

        #region Saving and deleting

        public virtual void Save(object theObject)
        {
            var persistent = (PersistentBase)theObject;
            AddToSave(persistent);
            if (!InTransaction && !(this is UnitOfWork)) CommitTransaction();
        }

        public virtual void Delete(object theObject)
        {
            var persistent = (PersistentBase)theObject;
            if (persistent.IsDeleted) return;
            foreach (var member in persistent.ClassInfo.CollectionProperties.Where(m => m.IsAggregated))
                foreach (var child in ((IEnumerable)member.GetValue(persistent)).Cast<object>().ToList())
                    Delete(child);
            persistent.IsDeleted = true;
            objectsToSave.Remove(persistent);
            Version++;
            if (persistent.isNew) newObjects.Remove(persistent);
            else objectsToDelete.Add(persistent);
            if (!InTransaction && !(this is UnitOfWork)) CommitTransaction();
        }

        public void BeginTransaction() { InTransaction = true; }

        public virtual void CommitTransaction()
        {
            var deletes = objectsToDelete.ToList();
            var saves = new List<PersistentBase>();
            foreach (var theObject in objectsToSave.Where(o => !o.IsDeleted)) AddWithNewReferences(theObject, saves);
            foreach (var theObject in saves) theObject.IsSaving = true;
            try
            {
                ObjectLayer.CommitChanges(this, deletes, saves);
            }
            finally
            {
                foreach (var theObject in saves) theObject.IsSaving = false;
            }
            foreach (var theObject in deletes) OnObjectRemoved(theObject);
            objectsToDelete.Clear();
            objectsToSave.Clear();
            InTransaction = false;
            Version++;
        }

        /// <summary>Puts unsaved objects that an object refers to ahead of it, so their keys exist when it is stored.</summary>
        private void AddWithNewReferences(PersistentBase theObject, List<PersistentBase> saves)
        {
            if (saves.Contains(theObject)) return;
            saves.Add(theObject);
            int index = saves.Count - 1;
            foreach (var reference in RowMapper.References(theObject).Where(r => r.isNew && !r.IsDeleted && ReferenceEquals(r.Session, this)))
            {
                if (saves.Contains(reference)) continue;
                AddWithNewReferences(reference, saves);
                saves.Remove(theObject);
                saves.Add(theObject);
            }
        }

        public virtual void RollbackTransaction()
        {
            foreach (var theObject in objectsToDelete) theObject.IsDeleted = false;
            objectsToDelete.Clear();
            objectsToSave.Clear();
            InTransaction = false;
            Version++;
        }

        #endregion

        public void Disconnect()
        {
            if (disposeOnDisconnect != null)
                foreach (var disposable in disposeOnDisconnect.Where(d => d != null)) disposable.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var theObject in identityMap.Values.SelectMany(m => m.Values).Concat(newObjects)) theObject.IsInvalidated = true;
                Disconnect();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A session that saves every object created or changed in it when CommitChanges is called.</summary>
    public class UnitOfWork : Session
    {
        public UnitOfWork() { }
        public UnitOfWork(IContainer container) : base(container) { }
        public UnitOfWork(XPDictionary dictionary) : base(dictionary) { }
        public UnitOfWork(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) { }
        public UnitOfWork(IObjectLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) { }

        public void CommitChanges() { CommitTransaction(); }
    }
}
