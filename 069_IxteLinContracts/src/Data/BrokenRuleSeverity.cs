/*
 * Error is 0, so a severity left unset reads as Error.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum BrokenRuleSeverity
	{
		[EnumMember]
		Error = 0,
		[EnumMember]
		Warning = 1,
	}
}
