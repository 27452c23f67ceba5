/*
 * Overrides the display column for column-based reference list functions: Person maps to FullName,
 * Asset and EquipmentItem to Number, and every other type, Country included, to Name.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   public abstract class DynamicFieldReferenceListColumnFunction : DynamicFieldReferenceListFunction
   {
      protected override string GetColumn(string refType)
      {
         switch (refType)
         {
            case "Person":
               return "FullName";
            case "Asset":
            case "EquipmentItem":
               return "Number";
            default:
               return "Name";
         }
      }
   }
}
