using System.Xml.Serialization;

namespace OblaVo.Utilities
{
	/// <summary>
	/// A server-independent kind of data held by a column or yielded by a term. Expression takes
	/// the highest kind of its terms by this order. Null (also None, Empty, Undefined) means
	/// "not known"; the other aliases are the older names of the same kinds. Aliases are
	/// left out of XML, which names each value once.
	/// </summary>
	public enum DataKind
	{
		Null = 0,
		[XmlIgnore] None = Null,
		[XmlIgnore] Empty = Null,
		[XmlIgnore] Undefined = Null,
		Boolean,
		[XmlIgnore] Bool = Boolean,
		Int,
		[XmlIgnore] Integer = Int,
		[XmlIgnore] BigInt = Int,
		Long,
		FixedInt,
		CountList,
		Decimal,
		Money,
		Number,
		FloatingPoint,
		[XmlIgnore] Double = FloatingPoint,
		DateTime,
		[XmlIgnore] Date = DateTime,
		String,
		Text,
		[XmlIgnore] DisplayText = Text,
		SysCode,
		SysCodeKey,
		NodePathKey,
		FreetextQuery,
		Choice,
		Fixed,
		SingleSelectList,
		MultiSelectList,
		Hierarchy,
		Tree,
		SingleSelectHierarchicalList,
		MultiSelectHierarchicalList
	}

	public static class DataKindExtensions
	{
		/// <summary>
		/// A lookup into a hierarchical (self-referencing) table, which Within may walk recursively.
		/// </summary>
		public static bool IsHierLookup(this DataKind dataKind)
		{
			return dataKind == DataKind.SingleSelectHierarchicalList || dataKind == DataKind.MultiSelectHierarchicalList;
		}
	}
}
