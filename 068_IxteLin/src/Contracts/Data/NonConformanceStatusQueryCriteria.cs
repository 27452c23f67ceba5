using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Specifies a query criteria for non-conformance record status.
	/// </summary>
	[DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
	public enum NonConformanceStatusQueryCriteria
	{
		/// <summary>
		/// Any.
		/// </summary>
		[EnumMember]
		Any = 0,

		/// <summary>
		/// Open.
		/// </summary>
		[EnumMember]
		Open = 1,

		/// <summary>
		/// Closed.
		/// </summary>
		[EnumMember]
		Closed = 2,

		/// <summary>
		/// Pending.
		/// </summary>
		[EnumMember]
		Pending = 3
	}
}
