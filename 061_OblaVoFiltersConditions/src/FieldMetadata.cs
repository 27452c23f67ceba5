/*
 * Plain holder for a field's data kind, data type, field data type and subtype.
 */
using OblaVo.Metadata;
using OblaVo.Utilities;

namespace OblaVo.Filters.Conditions
{
   public class FieldMetadata
   {
      public DataKind DataKind { get; set; }
      public DataType DataType { get; set; }
      public FieldDataType FieldDataType { get; set; }
      public FieldDataSubType FieldDataSubType { get; set; }
   }
}
