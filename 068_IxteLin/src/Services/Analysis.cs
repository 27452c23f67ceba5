namespace IxteLin.Services
{
    using System.ServiceModel;
    using IxteLin.Contracts.Service;
    using IxteLin.Core.ExceptionHandling;
	using System.Data.SqlClient;
	using Csla;
	using System.Web.Configuration;
    using System.ServiceModel.Activation;

	/// <summary>
	/// Analysis Engine API Services
	/// </summary>
    [ErrorHandlerBehavior]
    [ServiceBehavior(Namespace = "http://services.example/IxteLin/v1.2/",
    IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode =
        AspNetCompatibilityRequirementsMode.Allowed)]
    public class Analysis : ServiceBase, IAnalysis
    {
        #region ctor

        /// <summary> 
        /// ctor
        /// </summary>
        public Analysis()
        {
        }


        #endregion
	}

}
