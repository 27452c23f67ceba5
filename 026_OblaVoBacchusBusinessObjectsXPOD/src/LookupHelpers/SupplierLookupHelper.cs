/*
 * Lookup helper for the field Supplier: it reports CalculatedPath as the calculated field name and
 * resolves a condition's path by passing the condition's field name and an int id to
 * LookupProvider.
 */
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.LookupHelpers
{
    public sealed class SupplierLookupHelper : LookupHelperBase
    {
        private const string CalculatedPathFieldName = "CalculatedPath";
        private const string TargetFieldName = "Supplier";

        public SupplierLookupHelper(ILookupValues lookupProvider) : base(lookupProvider)
        {

        }

        public override string GetCalculatedFieldName()
        {
            return CalculatedPathFieldName;
        }

        public override string GetCalculatedPath(SimpleCondition condition)
        {
            // Only the first value is used. Unboxing it to int throws InvalidCastException for a
            // boxed long or string, and NullReferenceException for null.
            var id = (int)condition.Values[0];
            return LookupProvider.GetCalculatedPath(condition.FieldName, id);
        }

        public override string GetFieldName()
        {
            return TargetFieldName;
        }

        public override string GetReferenceListFieldName()
        {
            throw new System.NotImplementedException();
        }
    }
}
