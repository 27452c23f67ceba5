/*
 * Pairs a report form ID with an IsDeleted flag, and both are always written to the message.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class ReportFormChange
	{
		[DataMemberAttribute]
		public int ID;
	
		[DataMemberAttribute]
		public bool IsDeleted;
	}
}
