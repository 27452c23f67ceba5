using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Values are set explicitly from 1 to 10. Keep them unchanged, since both client and server
	/// map the same numbers to the same scope kinds.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	[Flags]
	public enum AuditScopeItemType
	{
		/// <summary>
		/// The AreaOfStandard.
		/// </summary>
		[EnumMember]
		AreaOfStandard = 1,
		/// <summary>
		/// The Department.
		/// </summary>
		[EnumMember]
		Department = 2,
		/// <summary>
		/// The Document.
		/// </summary>
		[EnumMember]
		Document = 3,
		/// <summary>
		/// The OtherSubject.
		/// </summary>
		[EnumMember]
		OtherSubject = 4,
		/// <summary>
		/// The Process.
		/// </summary>
		[EnumMember]
		Process = 5,
		/// <summary>
		/// The Supplier.
		/// </summary>
		[EnumMember]
		Supplier = 6,
		/// <summary>
		/// The ProductService.
		/// </summary>
		[EnumMember]
		ProductService = 7,
		/// <summary>
		/// The Risk.
		/// </summary>
		[EnumMember]
		Risk = 8,
		/// <summary>
		/// The HazardRegister.
		/// </summary>
		[EnumMember]
		HazardRegister = 9,
		/// <summary>
		/// The AssetRegister.
		/// </summary>
		[EnumMember]
		AssetRegister = 10,
	}
}
