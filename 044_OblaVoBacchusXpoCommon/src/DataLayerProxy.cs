/*
 * Serves as the client-side data store for a CustomDataLayer by forwarding select statements over
 * a WCF channel to IXpoDataLayerService. Each call attaches the current thread principal as a
 * "Principal" message header. The reply carries both the result rows and dynamic security info.
 * Schema calls report an existing schema without contacting the service, and ModifyData returns
 * null.
 */
namespace OblaVo.Bacchus.Xpo.Common
{
    using OblaVo.Bacchus.BusinessObjects.Common;
    using System.ServiceModel;
    using System.Threading;
    using DevExpress.Xpo.DB;
    using System.ServiceModel.Channels;
    using OblaVo.Bacchus.Security.Common;
    using DevExpress.Xpo.Metadata;
    using DevExpress.Xpo.Helpers;

    public class DataLayerProxy : ICustomDataStore, IXpoExtendedSelect
    {
        private readonly IXpoDataLayerService mDataLayerService = null;


        public DataLayerProxy(IXpoDataLayerService remoteDataStore)
        {
            mDataLayerService = remoteDataStore;
        }

        public DevExpress.Xpo.DB.AutoCreateOption AutoCreateOption
        {
            get { return AutoCreateOption.SchemaAlreadyExists; }
        }

        public DevExpress.Xpo.DB.ModificationResult ModifyData(params DevExpress.Xpo.DB.ModificationStatement[] dmlStatements)
        {
            return null;
        }

        public ExtendedSelectedData CustomSelectData(params DevExpress.Xpo.DB.SelectStatement[] selects)
        {
            // The scope stays open for the whole remote call so the header added in
            // GetContextScopeWithHeaders goes out with it; disposing the scope restores the
            // previous context.
            using (OperationContextScope contextScope = GetContextScopeWithHeaders())
            {
                try
                {
                    return mDataLayerService.CustomSelectData(selects);
                }
                catch (System.Exception) 
                {
                    throw;
                }
            }
        }

        public SelectedData SelectData(params SelectStatement[] selects)
        {
            return CustomSelectData(selects).SelectedData;
        }

        public DevExpress.Xpo.DB.UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params DevExpress.Xpo.DB.DBTable[] tables)
        {
            return UpdateSchemaResult.SchemaExists;
        }

        private OperationContextScope GetContextScopeWithHeaders()
        {

            OperationContextScope contextScope = new OperationContextScope((IContextChannel)mDataLayerService);
            // The cast throws InvalidCastException unless Thread.CurrentPrincipal is a
            // BacchusPrincipal, so one must be set before any select.
            var mh = new MessageHeader<BacchusPrincipal>((BacchusPrincipal)Thread.CurrentPrincipal);
            var untypedHeader = mh.GetUntypedHeader("Principal", "ns");
            // OperationContext.Current is the context set up by the scope created above.
            OperationContext.Current.OutgoingMessageHeaders.Add(untypedHeader);
            return contextScope;

        }

        public IXpoDataLayerService Channel
        {
            get 
            {
                return mDataLayerService;
            }
        }
    }

    /// <summary>
    /// Reply of an extended select: SelectedData holds the rows and AdditionalData the security
    /// info. Either one may be absent because default values are not emitted.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://dataservice.example/DataLayerService/Xpo/v1.1/")]
    public class ExtendedSelectedData
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public SelectedData SelectedData;

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public DynamicSecurityInfo[] AdditionalData;
    }
}
