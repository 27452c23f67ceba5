/*
 * Returns server details as auto-properties: licensee, LicenceGNumber, web services version, and
 * arrays of databases, enabled features and external identity providers.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class ServerInfo
	{
		[DataMemberAttribute]
		public string LicenceeName { get; set; }

		[DataMemberAttribute]
		public string LicenceGNumber { get; set; }

		[DataMemberAttribute]
		public string WebServicesVersion { get; set; }

		/// <summary>
		/// These arrays have no EmitDefaultValue = false, so a null array is written as a nil
		/// element.
		/// </summary>
		[DataMemberAttribute]
		public DatabaseInfo[] AvailableDatabases { get; set; }

		[DataMemberAttribute]
		public LicenceFeature[] EnabledFeatures { get; set; }

		[DataMemberAttribute]
		public ExternalIdentityProviderInfo[] ExternalIdentityProviders { get; set; }
	}
}
