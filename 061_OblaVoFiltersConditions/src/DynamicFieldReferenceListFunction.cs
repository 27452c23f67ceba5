/*
 * Base for reference list functions, mapping a reference type name to its table and its display
 * column. Asset and EquipmentItem share the EquipmentItem table, and any unlisted type falls back
 * to ReferenceListItem with CalculatedPath. Subclasses call these from Format, and the
 * column-based subclass overrides GetColumn.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   public abstract class DynamicFieldReferenceListFunction : DynamicFieldFunction
   {
      protected virtual string GetTable(string refType)
      {
         switch (refType)
         {
            case "Person":
               return "Person";
            case "Asset":
            case "EquipmentItem":
               return "EquipmentItem";
            case "Country":
               return "zCountry";
            case "Customer":
               return "yCustomer";
            case "Department":
               return "yDepartment";
            case "Supplier":
               return "ySupplier";
            default:
               return "ReferenceListItem";
         }
      }

      protected virtual string GetColumn(string refType)
      {
         switch (refType)
         {
            case "Person":
               return "FullName";
            case "Asset":
            case "EquipmentItem":
               return "Number";
            case "Country":
               return "Name";
            default:
               return "CalculatedPath";
         }
      }
   }
}
