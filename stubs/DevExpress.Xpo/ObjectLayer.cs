// Stands in for DevExpress XPO's object layer (IObjectLayer, SimpleObjectLayer and the query classes), written
// from the calls this product makes: it turns the rows of the data layer into the session's objects and the
// session's objects back into insert, update and delete statements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.Helpers
{
    public interface IObjectLayerProvider : IXPDictionaryProvider
    {
        IObjectLayer ObjectLayer { get; }
    }

    public interface IDataLayerProvider : IXPDictionaryProvider
    {
        IDataLayer DataLayer { get; }
    }

    public interface ISessionProvider : IObjectLayerProvider, IDataLayerProvider
    {
        Session Session { get; }
    }

    public interface ICommandChannel
    {
        object Do(string command, object args);
    }

    public static class CommandChannelHelper
    {
        public const string Command_ExecuteStoredProcedure = "DevExpress.Xpo.Helpers.CommandChannelHelper.ExecuteStoredProcedure";

        [Serializable]
        public class SprocQuery
        {
            public SprocQuery() { }
            public SprocQuery(string sprocName, OperandValue[] parameters) { SprocName = sprocName; Parameters = parameters; }
            public string SprocName { get; set; }
            public OperandValue[] Parameters { get; set; }
        }

        [Serializable]
        public class SqlQuery
        {
            public SqlQuery() { }
            public SqlQuery(string sql, QueryParameterCollection parameters) { Sql = sql; Parameters = parameters; }
            public string Sql { get; set; }
            public QueryParameterCollection Parameters { get; set; }
        }
    }

    public delegate void AsyncLoadObjectsCallback(ICollection[] result, Exception exception);

    public enum PurgeResult { Ok }

    public interface IObjectMap
    {
    }

    public class ObjectDictionary<T> : Dictionary<object, T> { }

    public interface IPersistentValueExtractor
    {
    }
}

namespace DevExpress.Xpo
{
    public delegate void SchemaInitEventHandler(object sender, SchemaInitEventArgs e);

    public class SchemaInitEventArgs : EventArgs
    {
        public SchemaInitEventArgs(DBTable table) { Table = table; }
        public DBTable Table { get; private set; }
    }

    /// <summary>A class type recorded by the object layer (the XPObjectType table of XPO).</summary>
    public class XPObjectType
    {
        public XPObjectType(string assemblyName, string typeName) { AssemblyName = assemblyName; TypeName = typeName; }
        public string AssemblyName { get; private set; }
        public string TypeName { get; private set; }
    }

    public sealed class CollectionCriteriaPatcher
    {
        public CollectionCriteriaPatcher(bool selectDeleted) { SelectDeleted = selectDeleted; }
        public bool SelectDeleted { get; private set; }
    }

    public class ObjectsQuery
    {
        public ObjectsQuery(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int skipSelectedRecords, int topSelectedRecords, CollectionCriteriaPatcher collectionCriteriaPatcher, bool force)
        {
            ClassInfo = classInfo;
            Criteria = criteria;
            Sorting = sorting;
            SkipSelectedRecords = skipSelectedRecords;
            TopSelectedRecords = topSelectedRecords;
            CollectionCriteriaPatcher = collectionCriteriaPatcher;
            Force = force;
        }

        public XPClassInfo ClassInfo { get; private set; }
        public CriteriaOperator Criteria { get; private set; }
        public SortingCollection Sorting { get; private set; }
        public int SkipSelectedRecords { get; private set; }
        public int TopSelectedRecords { get; private set; }
        public CollectionCriteriaPatcher CollectionCriteriaPatcher { get; private set; }
        public bool Force { get; private set; }
    }

    public class ObjectsByKeyQuery
    {
        public ObjectsByKeyQuery(XPClassInfo classInfo, ICollection idCollection) { ClassInfo = classInfo; IdCollection = idCollection; }
        public XPClassInfo ClassInfo { get; private set; }
        public ICollection IdCollection { get; private set; }
    }

    public interface IObjectLayer : IObjectLayerProvider
    {
        bool CanLoadCollectionObjects { get; }
        ICollection[] LoadObjects(Session session, ObjectsQuery[] queries);
        object LoadObjectsAsync(Session session, ObjectsQuery[] queries, AsyncLoadObjectsCallback callback);
        ICollection[] GetObjectsByKey(Session session, ObjectsByKeyQuery[] queries);
        object[] LoadCollectionObjects(Session session, XPMemberInfo refProperty, object ownerObject);
        void CommitChanges(Session session, ICollection fullListForDelete, ICollection completeListForSave);
        object CommitChangesAsync(Session session, ICollection fullListForDelete, ICollection completeListForSave, AsyncCommitCallback callback);
        List<object[]> SelectData(Session session, ObjectsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria);
        object SelectDataAsync(Session session, ObjectsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria, AsyncSelectDataCallback callback);
        PurgeResult Purge();
        void CreateObjectType(XPObjectType objectType);
        Dictionary<XPClassInfo, XPObjectType> GetObjectLayerWideObjectTypes();
        void SetObjectLayerWideObjectTypes(Dictionary<XPClassInfo, XPObjectType> loadedTypes);
        bool IsStaticType(XPClassInfo type);
        IObjectMap GetStaticCache(XPClassInfo info);
        void RegisterStaticTypes(params XPClassInfo[] types);
    }

    public interface IObjectLayerEx : IObjectLayer, IDataLayerProvider
    {
        AutoCreateOption AutoCreateOption { get; }
        IDbConnection Connection { get; }
        event SchemaInitEventHandler SchemaInit;
        UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types);
        ObjectDictionary<object> LoadDelayedProperties(Session session, IList objects, XPMemberInfo property);
        object[] LoadDelayedProperties(Session session, object theObject, MemberPathCollection props);
    }

    /// <summary>The object layer over a data layer: objects are read from, and written to, the rows of the data layer's store.</summary>
    public class SimpleObjectLayer : IObjectLayerEx, ICommandChannel
    {
        private readonly Dictionary<XPClassInfo, XPObjectType> objectTypes = new Dictionary<XPClassInfo, XPObjectType>();

        public SimpleObjectLayer(IDataLayer dataLayer) { DataLayer = dataLayer; }

        public IDataLayer DataLayer { get; private set; }
        public XPDictionary Dictionary { get { return DataLayer.Dictionary; } }
        public IObjectLayer ObjectLayer { get { return this; } }
        public bool CanLoadCollectionObjects { get { return true; } }
        public AutoCreateOption AutoCreateOption { get { return DataLayer.AutoCreateOption; } }
        public IDbConnection Connection { get { return DataLayer.Connection; } }

        public event SchemaInitEventHandler SchemaInit;

        /// <summary>All rows of a class's table whose object type is the class or one of its descendants, as objects of the session.</summary>
        private List<PersistentBase> Load(Session session, XPClassInfo classInfo, CriteriaOperator rowCondition)
        {
            var root = classInfo.RootClass;
            var columns = RowMapper.TableColumns(root);
            var select = new SelectStatement(root.TableName, columns, rowCondition);
            var rows = DataLayer.SelectData(select).ResultSet[0].Rows;
            var result = new List<PersistentBase>();
            foreach (var row in rows)
            {
                var values = new Dictionary<string, object>();
                for (int i = 0; i < columns.Count; i++) values[columns[i]] = row.Values[i];
                var rowClass = RowMapper.RowClass(root, values);
                if (rowClass.IsAssignableTo(classInfo)) result.Add(session.Materialize(rowClass, values));
            }
            return result;
        }

        public ICollection[] LoadObjects(Session session, ObjectsQuery[] queries)
        {
            return queries.Select(q => (ICollection)Filter(Load(session, q.ClassInfo, null), q)).ToArray();
        }

        /// <summary>
        /// The query's CollectionCriteriaPatcher is ignored here, so objects marked as deleted are
        /// not left out. XPO's object layer leaves them out unless SelectDeleted is set, and it
        /// puts the criteria, sorting, skip and top into the select statement instead of applying
        /// them in memory.
        /// </summary>
        internal static List<object> Filter(IEnumerable<object> objects, ObjectsQuery query)
        {
            var evaluator = new ExpressionEvaluator(query.Criteria);
            var result = objects.Where(evaluator.Fit);
            result = SortingCollection.Sort(result, query.Sorting);
            if (query.SkipSelectedRecords > 0) result = result.Skip(query.SkipSelectedRecords);
            if (query.TopSelectedRecords > 0) result = result.Take(query.TopSelectedRecords);
            return result.ToList();
        }

        /// <summary>
        /// In this stub the load runs on the calling thread and the callback fires before the
        /// method returns null. XPO's object layer runs it in the background and returns a request
        /// object.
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
            return queries.Select(q => (ICollection)q.IdCollection.Cast<object>()
                .Select(id => Load(session, q.ClassInfo, RowMapper.KeyCondition(q.ClassInfo, id)).FirstOrDefault())
                .Where(o => o != null).ToList()).ToArray();
        }

        public object[] LoadCollectionObjects(Session session, XPMemberInfo refProperty, object ownerObject)
        {
            var path = refProperty.AssociatedReferencePath;
            return Load(session, refProperty.CollectionElementType, null)
                .Where(o => EvalHelpers.AreEqual(EvalHelpers.GetPathValue(o, path), ownerObject)).Cast<object>().ToArray();
        }

        /// <summary>Deletes, then inserts or updates, one statement at a time so that generated keys are known to the objects stored after them.</summary>
        public void CommitChanges(Session session, ICollection fullListForDelete, ICollection completeListForSave)
        {
            foreach (PersistentBase theObject in fullListForDelete)
            {
                if (theObject.isNew) continue;
                var root = theObject.ClassInfo.RootClass;
                DataLayer.ModifyData(new DeleteStatement(root.TableName, RowMapper.KeyCondition(theObject.ClassInfo, theObject.ClassInfo.KeyProperty.GetValue(theObject))));
            }
            foreach (PersistentBase theObject in completeListForSave)
            {
                var classInfo = theObject.ClassInfo;
                var key = classInfo.KeyProperty;
                if (key == null) throw new Exceptions.KeyPropertyAbsentException(classInfo.FullName);
                if (theObject.isNew && key.IsAutoGenerate && key.MemberType == typeof(Guid) && Equals(key.GetValue(theObject), Guid.Empty))
                    key.SetValue(theObject, Guid.NewGuid());
                bool identity = theObject.isNew && key.IsAutoGenerate && key.MemberType != typeof(Guid);
                var row = RowMapper.ToRow(theObject, classInfo);
                if (identity) row.Remove(key.MappingField);
                ModificationStatement statement = theObject.isNew
                    ? new InsertStatement(classInfo.RootClass.TableName, row, identity ? key.MappingField : null)
                    : (ModificationStatement)new UpdateStatement(classInfo.RootClass.TableName, row, RowMapper.KeyCondition(classInfo, key.GetValue(theObject)));
                var result = DataLayer.ModifyData(statement);
                if (identity) key.SetValue(theObject, result.Identities[0].Value);
                session.OnObjectStored(theObject);
            }
        }

        /// <summary>
        /// The commit runs on the calling thread and the callback fires before null is returned. In
        /// XPO the commit runs in the background.
        /// </summary>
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

        /// <summary>Evaluates the properties for each object that fits the query, grouped when group properties are given.</summary>
        public List<object[]> SelectData(Session session, ObjectsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria)
        {
            var objects = Filter(Load(session, query.ClassInfo, null), query);
            if (groupProperties == null || groupProperties.Count == 0)
                return objects.Select(o => properties.Select(p => new ExpressionEvaluator(p).Evaluate(o)).ToArray()).ToList();
            var groups = objects.GroupBy(o => string.Join("\u0001", groupProperties.Select(g => Convert.ToString(new ExpressionEvaluator(g).Evaluate(o)))));
            var result = new List<object[]>();
            foreach (var group in groups)
            {
                var members = group.ToList();
                if (!ReferenceEquals(groupCriteria, null) && !EvalHelpers.IsTrue(ExpressionEvaluator.EvaluateOver(groupCriteria, members))) continue;
                result.Add(properties.Select(p => p is AggregateOperand && ((AggregateOperand)p).IsTopLevel
                    ? ExpressionEvaluator.EvaluateOver(p, members) : new ExpressionEvaluator(p).Evaluate(members[0])).ToArray());
            }
            return result;
        }

        /// <summary>
        /// The select runs on the calling thread and the callback fires before null is returned. In
        /// XPO it runs in the background.
        /// </summary>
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

        /// <summary>
        /// Nothing is purged in this stub. XPO deletes the rows of objects marked as deleted and
        /// reports the counts in a PurgeResult class, not an enum.
        /// </summary>
        public PurgeResult Purge() { return PurgeResult.Ok; }

        /// <summary>
        /// Nothing is written in this stub. XPO inserts a row for the type into the XPObjectType
        /// table.
        /// </summary>
        public void CreateObjectType(XPObjectType objectType) { }

        public Dictionary<XPClassInfo, XPObjectType> GetObjectLayerWideObjectTypes() { return objectTypes; }

        public void SetObjectLayerWideObjectTypes(Dictionary<XPClassInfo, XPObjectType> loadedTypes)
        {
            foreach (var entry in loadedTypes) objectTypes[entry.Key] = entry.Value;
        }

        public bool IsStaticType(XPClassInfo type) { return false; }
        public IObjectMap GetStaticCache(XPClassInfo info) { return null; }
        public void RegisterStaticTypes(params XPClassInfo[] types) { }

        public UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types)
        {
            var tables = types.Select(t => RowMapper.Table(t.RootClass)).ToArray();
            if (SchemaInit != null) foreach (var table in tables) SchemaInit(this, new SchemaInitEventArgs(table));
            return DataLayer.UpdateSchema(dontCreateIfFirstTableNotExist, types);
        }

        /// <summary>Delayed properties are read with the rest of the row, so this hands back the values already held.</summary>
        public ObjectDictionary<object> LoadDelayedProperties(Session session, IList objects, XPMemberInfo property)
        {
            // Only the values already in memory are returned. XPO's object layer selects the
            // delayed property's column from the store.
            var result = new ObjectDictionary<object>();
            foreach (object theObject in objects) result[theObject] = property.GetValue(theObject);
            return result;
        }

        public object[] LoadDelayedProperties(Session session, object theObject, MemberPathCollection props)
        {
            return props.Select(p => p.GetValue(theObject)).ToArray();
        }

        public object Do(string command, object args)
        {
            var channel = DataLayer as ICommandChannel;
            if (channel == null) throw new NotSupportedException("The data layer does not run the command " + command + ".");
            return channel.Do(command, args);
        }
    }

    /// <summary>
    /// Turns objects into rows and back. A class hierarchy shares the table of its topmost persistent class; there
    /// the column ObjectType names each row's class. A reference is kept as the key of the referenced object and a
    /// struct member (a composite key) as one column per struct member.
    /// </summary>
    internal static class RowMapper
    {
        public const string ObjectTypeColumn = "ObjectType";

        private static IEnumerable<KeyValuePair<string, XPMemberInfo[]>> Columns(XPClassInfo classInfo)
        {
            foreach (var member in classInfo.PersistentProperties)
            {
                if (member.IsStruct)
                    foreach (var sub in member.SubMembers) yield return new KeyValuePair<string, XPMemberInfo[]>(sub.MappingField, new[] { member, sub });
                else yield return new KeyValuePair<string, XPMemberInfo[]>(member.MappingField, new[] { member });
            }
        }

        /// <summary>Every column of a table: those of the root class and of each descendant the dictionary knows.</summary>
        public static List<string> TableColumns(XPClassInfo root)
        {
            var classes = new[] { root }.Concat(Descendants(root)).ToList();
            var columns = classes.SelectMany(c => Columns(c).Select(col => col.Key));
            return (classes.Count > 1 ? new[] { ObjectTypeColumn }.Concat(columns) : columns).Distinct().ToList();
        }

        private static IEnumerable<XPClassInfo> Descendants(XPClassInfo root)
        {
            return root.Dictionary.Classes.Cast<XPClassInfo>().Where(c => c != root && c.IsAssignableTo(root));
        }

        public static DBTable Table(XPClassInfo root)
        {
            var table = new DBTable(root.TableName);
            foreach (var column in TableColumns(root)) table.Columns.Add(new DBColumn(column));
            return table;
        }

        public static XPClassInfo RowClass(XPClassInfo root, IDictionary<string, object> row)
        {
            object typeName;
            if (!row.TryGetValue(ObjectTypeColumn, out typeName) || typeName == null) return root;
            return root.Dictionary.QueryClassInfo(null, (string)typeName) ?? root;
        }

        public static Dictionary<string, object> ToRow(PersistentBase theObject, XPClassInfo classInfo)
        {
            var row = new Dictionary<string, object>();
            if (classInfo != classInfo.RootClass || Descendants(classInfo).Any()) row[ObjectTypeColumn] = classInfo.FullName;
            foreach (var column in Columns(classInfo))
            {
                object value = column.Value[0].GetValue(theObject);
                if (column.Value.Length > 1) value = value == null ? null : column.Value[1].GetValue(value);
                row[column.Key] = ToStoreValue(value);
            }
            return row;
        }

        public static object ToStoreValue(object value)
        {
            var persistent = value as PersistentBase;
            if (persistent == null) return value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value;
            var key = persistent.ClassInfo.KeyProperty;
            return KeyToStore(key, key.GetValue(persistent));
        }

        /// <summary>The identity of a key in the store: the value itself, or for a struct key the values of its members.</summary>
        public static object KeyToStore(XPMemberInfo keyMember, object keyValue)
        {
            if (keyMember == null || !keyMember.IsStruct || keyValue == null) return ToStoreValue(keyValue) ?? DBNull.Value;
            return new CompositeKey(keyMember.SubMembers.Select(s => ToStoreValue(s.GetValue(keyValue))).ToArray());
        }

        public static object RowKey(XPClassInfo classInfo, IDictionary<string, object> row)
        {
            var key = classInfo.KeyProperty;
            if (key.IsStruct) return new CompositeKey(key.SubMembers.Select(s => Get(row, s.MappingField)).ToArray());
            return Get(row, key.MappingField) ?? DBNull.Value;
        }

        private static object Get(IDictionary<string, object> row, string column)
        {
            object value;
            return row.TryGetValue(column, out value) && !(value is DBNull) ? value : null;
        }

        public static CriteriaOperator KeyCondition(XPClassInfo classInfo, object keyValue)
        {
            var key = classInfo.KeyProperty;
            if (!key.IsStruct) return new BinaryOperator(new QueryOperand(key.MappingField, null), new OperandValue(ToStoreValue(keyValue)), BinaryOperatorType.Equal);
            return new GroupOperator(GroupOperatorType.And, key.SubMembers.Select(s =>
                (CriteriaOperator)new BinaryOperator(new QueryOperand(s.MappingField, null), new OperandValue(ToStoreValue(s.GetValue(keyValue))), BinaryOperatorType.Equal)));
        }

        public static void FromRow(Session session, PersistentBase theObject, XPClassInfo classInfo, IDictionary<string, object> row)
        {
            foreach (var member in classInfo.PersistentProperties)
            {
                if (member.IsStruct)
                {
                    object value = Activator.CreateInstance(member.MemberType);
                    foreach (var sub in member.SubMembers) sub.SetValue(value, FromStoreValue(session, sub, Get(row, sub.MappingField)));
                    member.SetValue(theObject, value);
                }
                else if (row.ContainsKey(member.MappingField)) member.SetValue(theObject, FromStoreValue(session, member, Get(row, member.MappingField)));
            }
        }

        private static object FromStoreValue(Session session, XPMemberInfo member, object value)
        {
            var referenceType = member.ReferenceType;
            if (value == null || referenceType == null) return value;
            var key = referenceType.KeyProperty;
            if (key.IsStruct)
            {
                object keyValue = Activator.CreateInstance(key.MemberType);
                var parts = ((CompositeKey)value).Values;
                var subs = key.SubMembers;
                for (int i = 0; i < subs.Count; i++) subs[i].SetValue(keyValue, FromStoreValue(session, subs[i], parts[i]));
                value = keyValue;
            }
            return session.GetObjectByKey(referenceType, value);
        }

        /// <summary>The persistent objects an object refers to, through its references and the references in its struct members.</summary>
        public static IEnumerable<PersistentBase> References(PersistentBase theObject)
        {
            foreach (var member in theObject.ClassInfo.PersistentProperties)
            {
                object value = member.GetValue(theObject);
                if (value is PersistentBase) yield return (PersistentBase)value;
                else if (member.IsStruct && value != null)
                    foreach (var sub in member.SubMembers)
                    {
                        var reference = sub.GetValue(value) as PersistentBase;
                        if (reference != null) yield return reference;
                    }
            }
        }
    }

    /// <summary>The store identity of a struct key: the values of its members, compared one by one.</summary>
    [Serializable]
    internal sealed class CompositeKey
    {
        public CompositeKey(object[] values) { Values = values; }
        public object[] Values { get; private set; }
        public override bool Equals(object obj) { var other = obj as CompositeKey; return other != null && Values.SequenceEqual(other.Values); }
        public override int GetHashCode() { return Values.Aggregate(17, (h, v) => h * 31 + (v == null ? 0 : v.GetHashCode())); }
    }
}
