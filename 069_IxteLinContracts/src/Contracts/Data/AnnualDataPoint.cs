/*
 * Carries one year of integer data for serialization: an ID, the Year, a DataItems array and a
 * separate Total.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class AnnualDataPoint
	{
		[DataMemberAttribute]
		public int ID;

		[DataMemberAttribute]
		public int Year;

		[DataMemberAttribute]
		public int[] DataItems;

		[DataMemberAttribute]
		public int Total;
	}
}
