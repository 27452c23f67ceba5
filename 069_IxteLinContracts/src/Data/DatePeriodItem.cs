/*
 * Names relative date periods and date comparisons, each a distinct power of two from 1 to 524288,
 * which is 2 to the 19th.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// No member is 0, so an unset field holds a value with no name.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum DatePeriodItem
	{
		[EnumMember]
		Any = 1,
		[EnumMember]
		Yesterday = 2,
		[EnumMember]
		Today = 4,
		[EnumMember]
		Tomorrow = 8,
		[EnumMember]
		LastWeek = 16,
		[EnumMember]
		ThisWeek = 32,
		[EnumMember]
		NextWeek = 64,
		[EnumMember]
		LastMonth = 128,
		[EnumMember]
		ThisMonth = 256,
		[EnumMember]
		NextMonth = 512,
		[EnumMember]
		LastQuarter = 1024,
		[EnumMember]
		ThisQuarter = 2048,
		[EnumMember]
		NextQuarter = 4096,
		[EnumMember]
		LastYear = 8192,
		[EnumMember]
		ThisYear = 16384,
		[EnumMember]
		NextYear = 32768,
		[EnumMember]
		EqualTo = 65536,
		[EnumMember]
		After = 131072,
		[EnumMember]
		Before = 262144,
		[EnumMember]
		Between = 524288,
		/// <summary>
		/// These are unmarked aliases of the four comparison members and share their values.
		/// </summary>
		DateEquals = EqualTo,
		DateAfter = After,
		DateBefore = Before,
		DateBetween = Between
	}
}
