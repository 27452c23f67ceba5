/*
 * Holds one permission flag; false is the default and is not emitted, so a missing element reads
 * back as false.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class PersonPermission
	{
		[DataMemberAttribute(EmitDefaultValue = false)]
		public bool HasStaticOccurrenceOfficeUseEditPermission;
	}
}
