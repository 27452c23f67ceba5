/*
 * Builds XPO sessions whose object layer reads through a remote data service over a WCF channel.
 * The session raises events when that service reports dynamic security info and when the session
 * is disposed. A nested static helper creates a channel from the "XpoDataService" endpoint
 * configuration and opens it. It wraps the channel in a DataLayerProxy inside a CustomDataLayer
 * and puts that behind an ObjectLayerWrapper, which is handed to the session. On disposal the
 * session raises Disposing, disposes the base session, then closes its data layer's channel,
 * aborting it if the close throws.
 */
namespace OblaVo.Bacchus.Xpo.Common
{
    using System;
    using DevExpress.Xpo;
    using DevExpress.Xpo.Metadata;
    using System.ServiceModel;

    public class CustomSession : Session, ICustomSession
    {
        /// <summary>
        /// Raised from OnDynamicSecurityChanged when a select through the custom layers returns
        /// security info along with the rows.
        /// </summary>
        public event EventHandler<DynamicSecurityCalculatedEventArgs> DynamicSecurityChanged;

        /// <summary>
        /// Raised at the start of Dispose, before base.Dispose runs.
        /// </summary>
        public event EventHandler Disposing;

        private static class SessionHelper
        {
            private static ChannelFactory<IXpoDataLayerService> mChannelFactory = null;

            public static CustomSession CreateSession()
            {
                return new CustomSession(new ObjectLayerWrapper(DefaultDataLayer));
            }

            public static CustomSession CreateSession(XPDictionary dictionary)
            {
                ObjectLayerWrapper localObjectLayer = new ObjectLayerWrapper(CreateDataLayer(dictionary));
                return new CustomSession(localObjectLayer);
            }

            /// <summary>
            /// Only a CustomDataLayer whose connection provider is a DataLayerProxy has a channel
            /// to close; any other layer is left as is.
            /// </summary>
            public static void CloseChannel(DevExpress.Xpo.Helpers.IDataLayerProvider dataLayerProvider)
            {
                
                var customLayer = dataLayerProvider.DataLayer as CustomDataLayer;
                if (customLayer == null) return;
                CloseChannel(customLayer.ConnectionProvider as DataLayerProxy);

            }

            private static void CloseChannel(DataLayerProxy dataLayerproxy)
            {
                if (dataLayerproxy == null)
                    return;
                var channel = dataLayerproxy.Channel as System.ServiceModel.IClientChannel;
                if (channel == null)
                {
                    return;
                }
                // Close can throw, for example on a faulted channel; Abort then releases the
                // channel without a graceful shutdown.
                try
                {
                    channel.Close();
                }
                catch (Exception)
                {
                    channel.Abort();
                }
            }

            private static CustomDataLayer DefaultDataLayer
            {
                get { return mDefaultDataLayer ?? CreateDataLayer(null); }
            }

            private static CustomDataLayer mDefaultDataLayer;
            /// <summary>
            /// The channel is opened explicitly before it is wrapped. When no dictionary is given,
            /// a new ReflectionDictionary is built for this layer.
            /// </summary>
            private static CustomDataLayer CreateDataLayer(XPDictionary dictionary = null)
            {
                var channel = ChannelFactory.CreateChannel();
                (channel as System.ServiceModel.IClientChannel).Open();
                var dict = dictionary;
                if (dictionary == null)
                {
                    dict = new DevExpress.Xpo.Metadata.ReflectionDictionary();
                }
                CustomDataLayer layer = new CustomDataLayer(dict, new DataLayerProxy(channel)); 
                return layer;
            }

            private static ChannelFactory<IXpoDataLayerService> ChannelFactory
            {
                get
                {
                    // This constructor reads the client endpoint configuration named
                    // "XpoDataService".
                    return mChannelFactory ?? new ChannelFactory<IXpoDataLayerService>("XpoDataService");
                }
            }
        }

        /// <summary>
        /// The same layer goes to the base Session and into ObjectLayer, where it keeps its
        /// ICustomObjectLayer type for callers.
        /// </summary>
        private CustomSession(ICustomObjectLayer layer, params IDisposable[] disposeOnDisconnect)
            : base(layer, disposeOnDisconnect)
        {
            ObjectLayer = layer;
        }

        /// <summary>
        /// ObjectLayerWrapper.SelectData calls this with the AdditionalData of an extended select.
        /// Nothing happens when no handler is attached.
        /// </summary>
        internal void OnDynamicSecurityChanged(IDynamicSecurityInfo[] securityInfo)
        {
            if (DynamicSecurityChanged != null)
            {
                DynamicSecurityChanged(this, new DynamicSecurityCalculatedEventArgs(securityInfo));
            }
        }

        protected override void Dispose(bool disposing)
        {
            OnDisposing();
            // DataLayer is captured before base.Dispose runs. When disposing is false, the channel
            // is not touched.
            var dataLayer = disposing ? DataLayer : null;
            base.Dispose(disposing);
            // The channel opened for the session's own data layer is closed with it.
            if (dataLayer != null)
                SessionHelper.CloseChannel(dataLayer);
        }

        private void OnDisposing()
        {
            if (Disposing != null)
                Disposing(this, EventArgs.Empty);
        }

        public ISecurityCache SecurityCache
        {
            get;
            set;
        }

        public ICustomObjectLayer ObjectLayer
        {
            get;
            private set;
        }

        /// <summary>
        /// Passing a null dictionary makes CreateDataLayer build a ReflectionDictionary.
        /// </summary>
        public static CustomSession CreateSession(XPDictionary dictionary = null)
        {
            return SessionHelper.CreateSession(dictionary);
        }
    }

    public interface ICustomSession
    {
        event EventHandler<DynamicSecurityCalculatedEventArgs> DynamicSecurityChanged;
        ISecurityCache SecurityCache { get; set; }
    }
}
