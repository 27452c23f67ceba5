using System;
using OblaVo.Utilities;

namespace Velnozo.SQL
{
	/// <summary>
	/// Conversions between .NET values, SQL Server type names and DataKind.
	/// </summary>
	public static class Utils
	{
		public static DataKind ToDataKind(object value)
		{
			if (value == null)
				return DataKind.Null;
			// Enums are written as their int value.
			if (value is Enum)
				return DataKind.Int;
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: return DataKind.Boolean;
				// Byte and Int16 widen to Int. SByte and the unsigned types fall through to None.
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.Int32: return DataKind.Int;
				case TypeCode.Int64: return DataKind.Long;
				case TypeCode.Decimal: return DataKind.Decimal;
				case TypeCode.Single:
				case TypeCode.Double: return DataKind.FloatingPoint;
				case TypeCode.DateTime: return DataKind.DateTime;
				case TypeCode.Char:
				case TypeCode.String: return DataKind.String;
			}
			// Any other type code, including Object types such as Guid, maps to None.
			return DataKind.None;
		}

		public static DataKind GetDefaultDataKind(string sqlType)
		{
			// Null is treated as empty and matching ignores case. The name must match exactly, so
			// "nvarchar(50)" maps to None.
			switch ((sqlType ?? string.Empty).ToLowerInvariant())
			{
				case "bit": return DataKind.Boolean;
				case "tinyint":
				case "smallint":
				case "int": return DataKind.Int;
				case "bigint": return DataKind.Long;
				case "decimal":
				case "numeric": return DataKind.Decimal;
				case "money":
				case "smallmoney": return DataKind.Money;
				case "real":
				case "float": return DataKind.FloatingPoint;
				case "date":
				case "datetime":
				case "datetime2":
				case "smalldatetime": return DataKind.DateTime;
				case "char":
				case "nchar":
				case "varchar":
				case "nvarchar": return DataKind.String;
				case "text":
				case "ntext": return DataKind.Text;
			}
			return DataKind.None;
		}

		/// <summary>
		/// The SQL type a value of the kind is read as, e.g. in an XML value() call.
		/// </summary>
		public static string ToSqlType(DataKind dataKind)
		{
			switch (dataKind)
			{
				case DataKind.Boolean: return "bit";
				case DataKind.Int: return "int";
				case DataKind.Long: return "bigint";
				// The widest precision: 28 digits before the point and 10 after.
				case DataKind.Decimal: return "decimal(38, 10)";
				case DataKind.Money: return "money";
				case DataKind.FloatingPoint: return "float";
				case DataKind.DateTime: return "datetime";
			}
			// String, Text, None and any unlisted kind are read as nvarchar(max).
			return "nvarchar(max)";
		}

		public static Type ToType(DataKind dataKind)
		{
			switch (dataKind)
			{
				case DataKind.Boolean: return typeof(bool);
				case DataKind.Int: return typeof(int);
				case DataKind.Long: return typeof(long);
				case DataKind.Decimal:
				case DataKind.Money:
				// Number maps to decimal, although GetDefaultDataKind never returns it.
				case DataKind.Number: return typeof(decimal);
				case DataKind.FloatingPoint: return typeof(double);
				case DataKind.DateTime: return typeof(DateTime);
				// Null gives no type at all, while every unlisted kind maps to string.
				case DataKind.Null: return null;
			}
			return typeof(string);
		}
	}
}
