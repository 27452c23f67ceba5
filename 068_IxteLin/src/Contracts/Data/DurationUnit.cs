using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Specifies a measurement of time.
	/// </summary>
	[DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
	public enum DurationUnit
	{
		/// <summary>
		/// Values start at 1, so the default 0 is not a valid unit.
		/// </summary>
		[EnumMember]
		Hours = 1,

		[EnumMember]
		Days = 2,

		[EnumMember]
		Months = 3,

		[EnumMember]
		Years = 4
	}
}
