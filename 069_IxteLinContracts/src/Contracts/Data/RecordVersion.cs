/*
 * Pairs a record ID with its Version string; ManagedListVersionInfo sends an array of these.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class RecordVersion
	{
		[DataMemberAttribute]
		public int ID;
	
		[DataMemberAttribute]
		public string Version;
	}
}
