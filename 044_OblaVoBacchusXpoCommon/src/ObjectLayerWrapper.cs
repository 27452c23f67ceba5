/*
 * Implements the XPO object layer by delegating most members to a SimpleObjectLayer built over the
 * given data layer. SelectData is the exception: it generates the select statement itself. When
 * both the session and the data layer are the custom types, SelectData uses the extended select,
 * so dynamic security info reaches the session's DynamicSecurityChanged event before the rows come
 * back. CustomSession gives an instance of this wrapper to the base Session as its object layer.
 */
namespace OblaVo.Bacchus.Xpo.Common
{

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using DevExpress.Data.Filtering;
    using DevExpress.Xpo;
    using DevExpress.Xpo.DB;
    using DevExpress.Xpo.Exceptions;
    using DevExpress.Xpo.Generators;
    using DevExpress.Xpo.Helpers;
    using DevExpress.Xpo.Metadata;
    using DevExpress.Xpo.Metadata.Helpers;

    public class ObjectLayerWrapper : ICustomObjectLayer
    {
        private readonly SimpleObjectLayer mObjectLayer;

        public ObjectLayerWrapper(IDataLayer dataLayer)
        {
            mObjectLayer = new SimpleObjectLayer(dataLayer);
        }

        /// <summary>
        /// Returns null for a null data layer instead of building a SimpleObjectLayer over nothing.
        /// </summary>
        public static ObjectLayerWrapper FromDataLayer(IDataLayer dataLayer)
        {
            return (dataLayer != null) ? new ObjectLayerWrapper(dataLayer) : null;
        }

        public bool CanLoadCollectionObjects
        {
            get { return mObjectLayer.CanLoadCollectionObjects; }
        }

        public void CommitChanges(DevExpress.Xpo.Session session, ICollection fullListForDelete, ICollection completeListForSave)
        {
            mObjectLayer.CommitChanges(session, fullListForDelete, completeListForSave);
        }

        public object CommitChangesAsync(DevExpress.Xpo.Session session, ICollection fullListForDelete, ICollection completeListForSave, AsyncCommitCallback callback)
        {
            return mObjectLayer.CommitChangesAsync(session, fullListForDelete, completeListForSave, callback);
        }

        public void CreateObjectType(DevExpress.Xpo.XPObjectType objectType)
        {
            mObjectLayer.CreateObjectType(objectType);
        }

        public Dictionary<DevExpress.Xpo.Metadata.XPClassInfo, DevExpress.Xpo.XPObjectType> GetObjectLayerWideObjectTypes()
        {
            return mObjectLayer.GetObjectLayerWideObjectTypes();
        }

        public ICollection[] GetObjectsByKey(DevExpress.Xpo.Session session, ObjectsByKeyQuery[] queries)
        {
            return mObjectLayer.GetObjectsByKey(session, queries);
        }

        public IObjectMap GetStaticCache(DevExpress.Xpo.Metadata.XPClassInfo info)
        {
            return mObjectLayer.GetStaticCache(info);
        }

        public bool IsStaticType(DevExpress.Xpo.Metadata.XPClassInfo type)
        {
            return mObjectLayer.IsStaticType(type);
        }

        public object[] LoadCollectionObjects(DevExpress.Xpo.Session session, DevExpress.Xpo.Metadata.XPMemberInfo refProperty, object ownerObject)
        {
            return mObjectLayer.LoadCollectionObjects(session, refProperty, ownerObject);
        }

        public ICollection[] LoadObjects(DevExpress.Xpo.Session session, ObjectsQuery[] queries)
        {
            return mObjectLayer.LoadObjects(session, queries);
        }

        public object LoadObjectsAsync(DevExpress.Xpo.Session session, ObjectsQuery[] queries, AsyncLoadObjectsCallback callback)
        {
            return mObjectLayer.LoadObjectsAsync(session, queries, callback);
        }

        public DevExpress.Xpo.Helpers.PurgeResult Purge()
        {
            return mObjectLayer.Purge();
        }

        public void RegisterStaticTypes(params DevExpress.Xpo.Metadata.XPClassInfo[] types)
        {
            mObjectLayer.RegisterStaticTypes(types);
        }

        public List<object[]> SelectData(DevExpress.Xpo.Session session, ObjectsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria)
        {
            // QueryData maps the result columns back to the requested properties. It is filled
            // with the result set only after the select has run.
            QueryData qd = new QueryData(query.ClassInfo, properties);
            // Builds one SelectStatement from the query's class, criteria, sorting, grouping and
            // skip/top settings, so its result is read from ResultSet[0].
            SelectStatement select = DevExpress.Xpo.Generators.ClientSelectSqlGenerator.GenerateSelect(query.ClassInfo, query.Criteria, properties, query.Sorting, groupProperties, groupCriteria, query.CollectionCriteriaPatcher, query.SkipSelectedRecords, query.TopSelectedRecords);
            var customSession = session as CustomSession;
            var customLayer = DataLayer as CustomDataLayer;
            SelectStatementResult data = null;

            // The extended path needs both objects: the custom layer to fetch security info and
            // the custom session to raise it. Otherwise the plain select runs and no security info
            // is seen.
            if(customSession != null && customLayer != null)
            {
                var additionalData = customLayer.CustomSelectData(select);
                // Security info is raised before any rows are processed, even when the reply
                // carries no rows.
                if (additionalData.AdditionalData != null)
                    customSession.OnDynamicSecurityChanged(additionalData.AdditionalData);
                // A reply without SelectedData gives an empty list rather than an exception.
                if (additionalData.SelectedData != null)
                    data = additionalData.SelectedData.ResultSet[0];
                else
                    return new List<object[]>();
            }
            else
                data = DataLayer.SelectData(select).ResultSet[0];
            qd.SetData(data);
            List<object[]> res = new List<object[]>(qd.Count);
            // Row arrays are reused only when the result has at least one row and its column count
            // equals the property count. For example, with 3 properties, 3-column rows are reused,
            // while 4-column rows lead to new 3-slot arrays.
            bool queryPropsOk = data.Rows.Length > 0 && properties.Count == data.Rows[0].Values.Length;
            // ir counts the loop passes and indexes data.Rows alongside qd.MoveNext.
            for (int ir = 0; qd.MoveNext(); ir++)
            {
                object[] row = queryPropsOk ? data.Rows[ir].Values : new object[properties.Count];
                for (int i = 0; i < properties.Count; i++)
                {
                    // Every slot is overwritten with the accessor's value, so a reused row array
                    // ends up holding property values and not the raw column values.
                    row[i] = qd.GetAccessor(i).Value;
                }
                res.Add(row);
            }
            return res;
        }

        /// <summary>
        /// The async path goes straight to SimpleObjectLayer and does not raise
        /// DynamicSecurityChanged.
        /// </summary>
        public object SelectDataAsync(DevExpress.Xpo.Session session, ObjectsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria, AsyncSelectDataCallback callback)
        {
            return mObjectLayer.SelectDataAsync(session, query, properties, groupProperties, groupCriteria, callback);
        }

        public void SetObjectLayerWideObjectTypes(Dictionary<DevExpress.Xpo.Metadata.XPClassInfo, DevExpress.Xpo.XPObjectType> loadedTypes)
        {
            mObjectLayer.SetObjectLayerWideObjectTypes(loadedTypes);
        }

        /// <summary>
        /// Returns the wrapper itself, so callers asking for the object layer get the custom
        /// SelectData and not the inner SimpleObjectLayer.
        /// </summary>
        public IObjectLayer ObjectLayer
        {
            get { return this; }
        }

        public DevExpress.Xpo.Metadata.XPDictionary Dictionary
        {
            get { return mObjectLayer.Dictionary; }
        }

        public IDataLayer DataLayer
        {
            get { return mObjectLayer.DataLayer; }
        }

        public AutoCreateOption AutoCreateOption
        {
            get { return mObjectLayer.AutoCreateOption; }
        }

        public IDbConnection Connection
        {
            get { return mObjectLayer.Connection; }
        }

        public ObjectDictionary<object> LoadDelayedProperties(DevExpress.Xpo.Session session, IList objects, DevExpress.Xpo.Metadata.XPMemberInfo property)
        {
            return mObjectLayer.LoadDelayedProperties(session, objects, property);
        }

        public object[] LoadDelayedProperties(DevExpress.Xpo.Session session, object theObject, MemberPathCollection props)
        {
            return mObjectLayer.LoadDelayedProperties(session, theObject, props);
        }

        /// <summary>
        /// Subscriptions are forwarded to the event of the inner SimpleObjectLayer.
        /// </summary>
        public event SchemaInitEventHandler SchemaInit
        {
            add { mObjectLayer.SchemaInit += value; }
            remove { mObjectLayer.SchemaInit -= value; }
        }

        public UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params DevExpress.Xpo.Metadata.XPClassInfo[] types)
        {
            return mObjectLayer.UpdateSchema(dontCreateIfFirstTableNotExist, types);
        }
    }
}
