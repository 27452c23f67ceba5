/*
 * Maps a field's data type and sub-type to the metadata DataType. The sub-type only matters for
 * Numeric, Reference and String.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Metadata;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public class DataTypeUtils
	{
		public static DataType GetDataTypeFromFieldDataType(FieldDataType dataType, FieldDataSubType dataSubType)
		{
			switch(dataType)
			{
				case FieldDataType.DateField:
				case FieldDataType.Date:
				case FieldDataType.DateTime:
					return DataType.DateTime;
				case FieldDataType.Numeric:
					// Only Float gives a floating type; any other sub-type, including None, gives
					// Integer.
					if(dataSubType == FieldDataSubType.Float)
					{
						return DataType.Float;
					}
					else
					{
						return DataType.Integer;
					}
				case FieldDataType.Fixed:
					return DataType.FixedPoint;
				case FieldDataType.Reference:
					// Hierarchy selects the hierarchy reference; every other sub-type gives a
					// plain writable reference.
					if(dataSubType == FieldDataSubType.Hierarchy)
					{
						return DataType.WritableHierarchyReference;
					}
					else
					{
						return DataType.WritableReference;
					}
				case FieldDataType.Boolean:
					return DataType.Boolean;
				case FieldDataType.Money:
					return DataType.Currency;
				case FieldDataType.String:
					if(dataSubType == FieldDataSubType.Memo)
					{
						return DataType.Memo;
					}
					else
					{
						return DataType.String;
					}
				// Any value not listed above yields Unknown rather than throwing.
				default:
					return DataType.Unknown;
			}
		}
	}
}
