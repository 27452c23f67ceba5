using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Numbers are explicit, 0 to 3. LorbeLiaAuthentication is 0, so it is the value of an unset
	/// field.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/", IsReference = false)]
	public enum AuthenticationType
	{
		[EnumMember]
		LorbeLiaAuthentication = 0,
		[EnumMember]
		WindowsAuthentication = 1,
		[EnumMember]
		WindowsPromptedAuthentication = 2,
		[EnumMember]
		ExternalSSOAuthentication = 3,
		User = LorbeLiaAuthentication,
		Basic = LorbeLiaAuthentication,
		WindowsUser = WindowsAuthentication,
		UserOrWindowsUser = WindowsPromptedAuthentication,
		ExternalSSO = ExternalSSOAuthentication,
		Sso = ExternalSSOAuthentication
	};
}
