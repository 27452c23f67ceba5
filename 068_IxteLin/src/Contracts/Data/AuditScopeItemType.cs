using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Values start at 1, so the default 0 matches no member and cannot be serialized as this enum.
	/// </summary>
	[DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
	public enum AuditScopeItemType
	{
		/// <summary>
		/// The audit scope item is an area of standard.
		/// </summary>
		[EnumMember]
		AreaOfStandard = 1,

		/// <summary>
		/// The audit scope item is a department.
		/// </summary>
		[EnumMember]
		Department = 2,

		/// <summary>
		/// The audit scope item is a document.
		/// </summary>
		[EnumMember]
		Document = 3,

		/// <summary>
		/// The audit scope item is another type of subject.
		/// </summary>
		[EnumMember]
		OtherSubject = 4,

		/// <summary>
		/// The audit scope item is a process.
		/// </summary>
		[EnumMember]
		Process = 5,

		/// <summary>
		/// The audit scope item is a supplier.
		/// </summary>
		[EnumMember]
		Supplier = 6,

		/// <summary>
		/// The audit scope item is a product or service.
		/// </summary>
		[EnumMember]
		ProductService = 7
	}
}
