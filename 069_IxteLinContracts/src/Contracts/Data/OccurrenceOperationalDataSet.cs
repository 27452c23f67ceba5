/*
 * Holds a named set of yearly data points for occurrences, tagged as months or periods, with an
 * overall Total and any broken rules.
 */
using System.Runtime.Serialization;
using IxteLin.Contracts.Data;



namespace IxteLin.Contracts.Contracts.Data
{
	/// <summary>
	/// Months is 0, so an unset DataSetType reads as Months.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum OccurrenceOperationalDataSetType
	{
		[EnumMember]
		Months =0,
		[EnumMember]
		Periods =1
	}
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class OccurrenceOperationalDataSet
	{
		[DataMemberAttribute]
		public int ID;

		[DataMemberAttribute]
		public string Name;

		[DataMemberAttribute]
		public string Description;

		[DataMemberAttribute]
		public OccurrenceOperationalDataSetType DataSetType;

		/// <summary>
		/// A null array is left out of the message, both here and on BrokenRulesCollection.
		/// </summary>
		[DataMemberAttribute(EmitDefaultValue = false)]
		public AnnualDataPoint[] DataPoints;

		[DataMemberAttribute]
		public int Total;

		[DataMemberAttribute(EmitDefaultValue = false)]
		public BrokenRule[] BrokenRulesCollection;
	}
}
