// Stands in for DevExpress XPO's serializable object layer (the client side of an object layer reached over a
// service: object stubs, dictionary stubs, SerializableObjectLayerClient, NestedStubLoader) and its client-side
// select generator, written from the calls this product makes. An object travels as a stub: its class name
// and the columns of its row, references given by key, as the data layer keeps them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo
{
    [Serializable]
    public class XPClassInfoStub
    {
        public XPClassInfoStub() { }
        public XPClassInfoStub(XPClassInfo classInfo) { AssemblyName = classInfo.ClassType.Assembly.GetName().Name; ClassName = classInfo.FullName; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    [Serializable]
    public class XPDictionaryStub
    {
        public XPDictionaryStub() { }
        public XPDictionaryStub(XPClassInfoStub[] classInfoList) { ClassInfoList = classInfoList; }
        public XPClassInfoStub[] ClassInfoList { get; set; }
    }

    /// <summary>An object on its way between object layers: its class and the columns of its row.</summary>
    [Serializable]
    public class XPObjectStub
    {
        public XPObjectStub() { }
        public XPObjectStub(string className, IDictionary<string, object> row)
        {
            ClassName = className;
            Columns = row.Keys.ToArray();
            Values = row.Values.ToArray();
        }
        public string ClassName { get; set; }
        public string[] Columns { get; set; }
        public object[] Values { get; set; }
        public bool IsNew { get; set; }
        public bool IsDeleted { get; set; }

        internal Dictionary<string, object> Row()
        {
            var row = new Dictionary<string, object>();
            for (int i = 0; i < Columns.Length; i++) row[Columns[i]] = Values[i];
            return row;
        }
    }

    [Serializable]
    public class XPObjectStubCollection : List<XPObjectStub>
    {
        public XPObjectStubCollection() { }
        public XPObjectStubCollection(IEnumerable<XPObjectStub> stubs) : base(stubs) { }
    }

    [Serializable]
    public class SerializableObjectLayerResult<T>
    {
        public SerializableObjectLayerResult() { }
        public SerializableObjectLayerResult(XPDictionaryStub dictionary, T result) { Dictionary = dictionary; Result = result; }
        public XPDictionaryStub Dictionary { get; set; }
        public T Result { get; set; }
    }

    /// <summary>A query as it travels: the class by name, with the criteria, sorting and paging.</summary>
    [Serializable]
    public class ObjectStubsQuery
    {
        public ObjectStubsQuery() { }
        public ObjectStubsQuery(ObjectsQuery query, Session session, NestedParentGuidMap map, XPObjectClassInfoStubCache ciCache)
        {
            ClassInfo = new XPClassInfoStub(query.ClassInfo);
            Criteria = query.Criteria;
            Sorting = query.Sorting;
            SkipSelectedRecords = query.SkipSelectedRecords;
            TopSelectedRecords = query.TopSelectedRecords;
            Force = query.Force;
        }
        public XPClassInfoStub ClassInfo { get; set; }
        public CriteriaOperator Criteria { get; set; }
        public SortingCollection Sorting { get; set; }
        public int SkipSelectedRecords { get; set; }
        public int TopSelectedRecords { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>The classes of a session as stubs, and the session's classes found again from stubs.</summary>
    public class XPObjectClassInfoStubCache
    {
        private readonly Session session;

        public XPObjectClassInfoStubCache(Session session) { this.session = session; }

        public XPDictionaryStub GetNewDictionaryStub()
        {
            return new XPDictionaryStub(session.Dictionary.Classes.Cast<XPClassInfo>().Select(c => new XPClassInfoStub(c)).ToArray());
        }

        public void UpdateClasses(XPDictionaryStub dictionary)
        {
            if (dictionary != null && dictionary.ClassInfoList != null)
                foreach (var stub in dictionary.ClassInfoList) session.Dictionary.QueryClassInfo(stub.AssemblyName, stub.ClassName);
        }

        public XPClassInfo GetClassInfo(string className) { return session.Dictionary.GetClassInfo(null, className); }
    }

    [ServiceContract]
    public interface ISerializableObjectLayer
    {
        bool CanLoadCollectionObjects { [OperationContract] get; }
        [OperationContract] SerializableObjectLayerResult<XPObjectStubCollection[]> LoadObjects(XPDictionaryStub dictionary, ObjectStubsQuery[] queries);
        [OperationContract] SerializableObjectLayerResult<XPObjectStubCollection> LoadCollectionObjects(XPDictionaryStub dictionary, string refPropertyName, XPObjectStub ownerObject);
        [OperationContract] SerializableObjectLayerResult<XPObjectStubCollection[]> GetObjectsByKey(XPDictionaryStub dictionary, ObjectStubsQuery[] queries);
        [OperationContract] SerializableObjectLayerResult<object[][]> SelectData(XPDictionaryStub dictionary, ObjectStubsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria);
        [OperationContract] SerializableObjectLayerResult<XPObjectStubCollection> CommitObjects(XPDictionaryStub dictionary, XPObjectStubCollection objectsForDelete, XPObjectStubCollection objectsForSave);
    }

    /// <summary>The object layer of a client session whose objects come from an ISerializableObjectLayer (a service).</summary>
    public class SerializableObjectLayerClient : IObjectLayerEx
    {
        internal readonly ISerializableObjectLayer objectLayer;
        private readonly XPDictionary dictionary;
        private readonly Dictionary<XPClassInfo, XPObjectType> objectTypes = new Dictionary<XPClassInfo, XPObjectType>();

        public SerializableObjectLayerClient(ISerializableObjectLayer objectLayer, XPDictionary dictionary)
        {
            this.objectLayer = objectLayer;
            this.dictionary = dictionary ?? XpoDefault.GetDictionary();
        }

        public XPDictionary Dictionary { get { return dictionary; } }
        public IObjectLayer ObjectLayer { get { return this; } }
        public IDataLayer DataLayer { get { return null; } }
        public AutoCreateOption AutoCreateOption { get { return AutoCreateOption.SchemaAlreadyExists; } }
        public IDbConnection Connection { get { return null; } }
        public bool CanLoadCollectionObjects { get { return objectLayer.CanLoadCollectionObjects; } }

        public event SchemaInitEventHandler SchemaInit { add { } remove { } }

        private static ObjectsQuery KeyQuery(XPClassInfo classInfo, object id)
        {
            return new ObjectsQuery(classInfo, new BinaryOperator(classInfo.KeyProperty.Name, id), null, 0, 0, null, false);
        }

        private static ICollection[] Load(Session session, XPObjectClassInfoStubCache cache, SerializableObjectLayerResult<XPObjectStubCollection[]> result)
        {
            cache.UpdateClasses(result.Dictionary);
            return new NestedStubLoader(session, null, cache).GetNestedObjects(result.Result, null);
        }

        public ICollection[] LoadObjects(Session session, ObjectsQuery[] queries)
        {
            var cache = new XPObjectClassInfoStubCache(session);
            return Load(session, cache, objectLayer.LoadObjects(cache.GetNewDictionaryStub(), queries.Select(q => new ObjectStubsQuery(q, session, null, cache)).ToArray()));
        }

        /// <summary>
        /// In this stub the load runs on the calling thread, the callback fires before the method
        /// returns, and the return value is null, unlike XPO, which runs the request in the
        /// background and returns a handle to it.
        /// </summary>
        public object LoadObjectsAsync(Session session, ObjectsQuery[] queries, AsyncLoadObjectsCallback callback)
        {
            ICollection[] result;
            try
            {
                result = LoadObjects(session, queries);
            }
            catch (Exception ex)
            {
                callback(null, ex);
                return null;
            }
            callback(result, null);
            return null;
        }

        public ICollection[] GetObjectsByKey(Session session, ObjectsByKeyQuery[] queries)
        {
            var cache = new XPObjectClassInfoStubCache(session);
            var stubQueries = queries.SelectMany(q => q.IdCollection.Cast<object>().Select(id => new ObjectStubsQuery(KeyQuery(q.ClassInfo, id), session, null, cache))).ToArray();
            var found = Load(session, cache, objectLayer.GetObjectsByKey(cache.GetNewDictionaryStub(), stubQueries));
            int next = 0;
            return queries.Select(q => (ICollection)Enumerable.Range(0, q.IdCollection.Count).SelectMany(i => found[next++].Cast<object>()).ToList()).ToArray();
        }

        public object[] LoadCollectionObjects(Session session, XPMemberInfo refProperty, object ownerObject)
        {
            var cache = new XPObjectClassInfoStubCache(session);
            var owner = NestedStubWorksHelper.CreateParentStubObjectJustWithIdentities(session, null, cache, ownerObject);
            var result = objectLayer.LoadCollectionObjects(cache.GetNewDictionaryStub(), refProperty.Name, owner);
            cache.UpdateClasses(result.Dictionary);
            return new NestedStubLoader(session, null, cache).GetNestedObjects(new[] { result.Result }, null)[0].Cast<object>().ToArray();
        }

        /// <summary>Sends the objects as stubs; the stubs that come back carry the keys the service gave new objects.</summary>
        public void CommitChanges(Session session, ICollection fullListForDelete, ICollection completeListForSave)
        {
            var cache = new XPObjectClassInfoStubCache(session);
            var saves = completeListForSave.Cast<PersistentBase>().ToList();
            Func<PersistentBase, XPObjectStub> stub = o => new XPObjectStub(o.ClassInfo.FullName, RowMapper.ToRow(o, o.ClassInfo)) { IsNew = o.isNew, IsDeleted = o.IsDeleted };
            var result = objectLayer.CommitObjects(cache.GetNewDictionaryStub(), new XPObjectStubCollection(fullListForDelete.Cast<PersistentBase>().Select(stub)), new XPObjectStubCollection(saves.Select(stub)));
            for (int i = 0; i < saves.Count; i++)
            {
                var key = saves[i].ClassInfo.KeyProperty;
                if (saves[i].isNew && key.IsAutoGenerate && !key.IsStruct) key.SetValue(saves[i], result.Result[i].Row()[key.MappingField]);
                session.OnObjectStored(saves[i]);
            }
        }

        public object CommitChangesAsync(Session session, ICollection fullListForDelete, ICollection completeListForSave, AsyncCommitCallback callback)
        {
            try
            {
                CommitChanges(session, fullListForDelete, completeListForSave);
            }
            catch (Exception ex)
            {
                callback(ex);
                return null;
            }
            callback(null);
            return null;
        }

        public List<object[]> SelectData(Session session, ObjectsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria)
        {
            var cache = new XPObjectClassInfoStubCache(session);
            return objectLayer.SelectData(cache.GetNewDictionaryStub(), new ObjectStubsQuery(query, session, null, cache), properties, groupProperties, groupCriteria).Result.ToList();
        }

        public object SelectDataAsync(Session session, ObjectsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria, AsyncSelectDataCallback callback)
        {
            List<object[]> result;
            try
            {
                result = SelectData(session, query, properties, groupProperties, groupCriteria);
            }
            catch (Exception ex)
            {
                callback(null, ex);
                return null;
            }
            callback(result, null);
            return null;
        }

        public PurgeResult Purge() { return PurgeResult.Ok; }
        public void CreateObjectType(XPObjectType objectType) { }
        public Dictionary<XPClassInfo, XPObjectType> GetObjectLayerWideObjectTypes() { return objectTypes; }
        public void SetObjectLayerWideObjectTypes(Dictionary<XPClassInfo, XPObjectType> loadedTypes) { foreach (var entry in loadedTypes) objectTypes[entry.Key] = entry.Value; }
        public bool IsStaticType(XPClassInfo type) { return false; }
        public IObjectMap GetStaticCache(XPClassInfo info) { return null; }
        public void RegisterStaticTypes(params XPClassInfo[] types) { }

        /// <summary>The service side owns the schema.</summary>
        public UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types) { return UpdateSchemaResult.SchemaExists; }

        /// <summary>
        /// This stub reads each value from the object already in memory, unlike XPO, which fetches
        /// delayed property values through the object layer.
        /// </summary>
        public ObjectDictionary<object> LoadDelayedProperties(Session session, IList objects, XPMemberInfo property)
        {
            var result = new ObjectDictionary<object>();
            foreach (object theObject in objects) result[theObject] = property.GetValue(theObject);
            return result;
        }

        public object[] LoadDelayedProperties(Session session, object theObject, MemberPathCollection props) { return props.Select(p => p.GetValue(theObject)).ToArray(); }
    }
}

namespace DevExpress.Xpo.Helpers
{
    /// <summary>Maps the objects of a parent session for nested loading; this object layer identifies objects by key, so the maps hold nothing.</summary>
    public abstract class NestedParentGuidMap { }
    public sealed class StrongNestedParentGuidMap : NestedParentGuidMap { public StrongNestedParentGuidMap(Session session) { } }
    public sealed class WeakNestedParentGuidMap : NestedParentGuidMap { public WeakNestedParentGuidMap(Session session) { } }
    public abstract class NestedGuidParentMap { }
    public sealed class StrongNestedGuidParentMap : NestedGuidParentMap { }
    public sealed class WeakNestedGuidParentMap : NestedGuidParentMap { }

    /// <summary>Turns stubs that came back from a service into the objects of a session.</summary>
    public class NestedStubLoader
    {
        private readonly Session session;
        private readonly XPObjectClassInfoStubCache cache;

        public NestedStubLoader(Session session, NestedParentGuidMap map, XPObjectClassInfoStubCache ciCache)
        {
            this.session = session;
            cache = ciCache;
        }

        public ICollection[] GetNestedObjects(XPObjectStubCollection[] stubs, bool[] force)
        {
            return stubs.Select(list => (ICollection)list.Select(s => (object)session.Materialize(cache.GetClassInfo(s.ClassName), s.Row())).ToList()).ToArray();
        }
    }

    internal static class NestedStubWorksHelper
    {
        /// <summary>A stub of an object that carries only its class and key.</summary>
        public static XPObjectStub CreateParentStubObjectJustWithIdentities(Session session, NestedParentGuidMap map, XPObjectClassInfoStubCache ciCache, object obj)
        {
            var persistent = (PersistentBase)obj;
            var key = persistent.ClassInfo.KeyProperty;
            var row = new Dictionary<string, object>();
            object value = key.GetValue(persistent);
            if (key.IsStruct) foreach (var sub in key.SubMembers) row[sub.MappingField] = RowMapper.ToStoreValue(sub.GetValue(value));
            else row[key.MappingField] = RowMapper.ToStoreValue(value);
            return new XPObjectStub(persistent.ClassInfo.FullName, row);
        }
    }
}

namespace DevExpress.Xpo.Generators
{
    /// <summary>The select statement for a class's rows: the table's columns, with the criteria and sorting over them.</summary>
    public static class ClientSelectSqlGenerator
    {
        /// <summary>
        /// This stub ignores properties, groupProperties, groupCriteria and
        /// collectionCriteriaPatcher and always selects every column of the root table with no
        /// grouping, unlike XPO, whose generator builds the select list and grouping from them.
        /// </summary>
        public static SelectStatement GenerateSelect(XPClassInfo classInfo, CriteriaOperator criteria, CriteriaOperatorCollection properties, SortingCollection sorting,
            CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria, CollectionCriteriaPatcher collectionCriteriaPatcher, int skipSelectedRecords, int topSelectedRecords)
        {
            var root = classInfo.RootClass;
            return new SelectStatement(root.TableName, RowMapper.TableColumns(root), criteria)
            {
                SortProperties = sorting,
                SkipSelectedRecords = skipSelectedRecords,
                TopSelectedRecords = topSelectedRecords
            };
        }
    }

    /// <summary>Reads the rows of a select made by ClientSelectSqlGenerator, evaluating the properties for each row in turn.</summary>
    public class QueryData
    {
        private readonly List<string> columns;
        private readonly CriteriaOperatorCollection properties;
        private SelectStatementResultRow[] rows = new SelectStatementResultRow[0];
        private int current = -1;
        private Dictionary<string, object> currentRow;

        public QueryData(XPClassInfo classInfo, CriteriaOperatorCollection properties)
        {
            columns = RowMapper.TableColumns(classInfo.RootClass);
            this.properties = properties;
        }

        public int Count { get { return rows.Length; } }

        public void SetData(SelectStatementResult data)
        {
            rows = data.Rows;
            current = -1;
        }

        // The current row is copied when it is reached, so values written back into it are not read again.
        public bool MoveNext()
        {
            if (++current >= rows.Length) return false;
            currentRow = new Dictionary<string, object>();
            for (int i = 0; i < columns.Count; i++) currentRow[columns[i]] = rows[current].Values[i];
            return true;
        }

        public QueryDataAccessor GetAccessor(int index)
        {
            return new QueryDataAccessor(new ExpressionEvaluator(properties[index]).Evaluate(currentRow));
        }
    }

    public sealed class QueryDataAccessor
    {
        internal QueryDataAccessor(object value) { Value = value; }
        public object Value { get; private set; }
    }
}
