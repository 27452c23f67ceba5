/*
 * Server-side unit of work whose factories reuse one XPO data layer per connection id, or per
 * connection id and persistent type for thread-safe layers. These layers are held in static
 * concurrent dictionaries for the life of the process. Connection strings are fetched from the
 * application server proxy only on the first request for a key. The class also reaches a
 * non-public PrepareSelectData method by reflection and copies its by-ref results back to the
 * caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.Xpo.Common
{
    public class XpoServerSession : UnitOfWork
    {
        #region Constructors
        public XpoServerSession() { }
        public XpoServerSession(IContainer container) : base(container) { }
        public XpoServerSession(XPDictionary dictionary) : base(dictionary) { }
        public XpoServerSession(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) { }
        public XpoServerSession(IObjectLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) { }
        #endregion Constructors

        #region Static Members

        /// <summary>
        /// Keyed by connection id; nothing here removes entries, so each layer lives as long as the
        /// process.
        /// </summary>
        private static ConcurrentDictionary<string, IDataLayer> mDataLayers = new ConcurrentDictionary<string, IDataLayer>();

        /// <summary>
        /// Keyed by the connection id followed by the persistent type's full name.
        /// </summary>
        private static ConcurrentDictionary<string, IDataLayer> mThreadSafeDataLayers =
            new ConcurrentDictionary<string, IDataLayer>();

        /// <summary>
        /// Builds a layer only on the first request for an id, with AutoCreateOption.None so no
        /// schema is created. If two threads miss together, both build a layer, but TryAdd keeps
        /// the first and TryGetValue hands every caller the stored one.
        /// </summary>
        public static XpoServerSession CreateSession(string connectionId)
        {
            if (!mDataLayers.ContainsKey(connectionId))
            {
                var connectionInfo = ApplicationServerClientProxy.DefaultInstance().GetConnection(connectionId);
                var dataLayer = XpoDefault.GetDataLayer(connectionInfo.ConnectionString, AutoCreateOption.None);
                mDataLayers.TryAdd(connectionId, dataLayer);
            }

            IDataLayer layer;
            mDataLayers.TryGetValue(connectionId, out layer);
            return new XpoServerSession(layer);
        }

        public static XpoServerSession CreateThreadSafeSession<T>(string connectionId, XPDictionary dictionary)
        {
            // Example: connection id "Main" and type Shop.Order give the key "MainShop.Order". The
            // dictionary passed on the first call for a key is the one the cached layer keeps.
            var threadSafeConnectionId = connectionId + dictionary.GetClassInfo(typeof(T)).ClassType.FullName;
            if (!mThreadSafeDataLayers.ContainsKey(threadSafeConnectionId))
            {
                var connectionInfo = ApplicationServerClientProxy.DefaultInstance().GetConnection(connectionId);
                var connectionProvider = XpoDefault.GetConnectionProvider(connectionInfo.ConnectionString, AutoCreateOption.None);
                // Unlike CreateSession, this is a ThreadSafeDataLayer bound to the given
                // dictionary over a plain connection provider.
                var dataLayer = new ThreadSafeDataLayer(dictionary, connectionProvider);
                mThreadSafeDataLayers.TryAdd(threadSafeConnectionId, dataLayer);
            }

            IDataLayer layer;
            mThreadSafeDataLayers.TryGetValue(threadSafeConnectionId, out layer);
            return new XpoServerSession(layer);
        }
        #endregion Static Members

        #region Methods

        /// <summary>
        /// Packs the ref parameters into an argument array, invokes PrepareSelectData, then reads
        /// the array back, because Invoke writes by-ref outputs into it. The element order must
        /// match the method's parameter order.
        /// </summary>
        public List<object[]> PrepareSelectDataExposed(XPClassInfo classInfo,
            ref CriteriaOperatorCollection properties,
            ref CriteriaOperator criteria, ref CriteriaOperatorCollection groupProperties,
            ref CriteriaOperator groupCriteria, ref SortingCollection sorting,
            bool doDetectPostProcessing, IPersistentValueExtractor persistentValueExtractor)
        {
            var args = new object[]
            {
                classInfo,
                properties,
                criteria,
                groupProperties,
                groupCriteria,
                sorting,
                doDetectPostProcessing,
                persistentValueExtractor
            };
            // Looked up by name only. If several non-public overloads share that name, GetMethod
            // throws AmbiguousMatchException; if none is found, prepareMethod is null.
            var prepareMethod =
                GetType()
                    .GetMethod("PrepareSelectData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            var result = prepareMethod.Invoke(this, args) as List<object[]>;

            properties = args[1] as CriteriaOperatorCollection;
            criteria = args[2] as CriteriaOperator;
            groupProperties = args[3] as CriteriaOperatorCollection;
            groupCriteria = args[4] as CriteriaOperator;
            sorting = args[5] as SortingCollection;

            return result;
        }

        #endregion Methods
    }
}
