/*
 * Works like SupplierLookupHelper except that its field name is DocumentUserDefinedField4: the
 * calculated path comes from LookupProvider, using the condition's field name and first value as
 * an int id.
 */
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.LookupHelpers
{
    public sealed class UserDefinedField4LookupHelper : LookupHelperBase
    {
        private const string CalculatedPathFieldName = "CalculatedPath";
        private const string TargetFieldName = "DocumentUserDefinedField4";

        public UserDefinedField4LookupHelper(ILookupValues lookupProvider) : base(lookupProvider)
        {
           
        }

        public override string GetCalculatedFieldName()
        {
            return CalculatedPathFieldName;
        }

        public override string GetCalculatedPath(SimpleCondition condition)
        {
            // Only Values[0] is read. Unboxing throws InvalidCastException unless it holds a boxed
            // int, and NullReferenceException if it is null.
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
