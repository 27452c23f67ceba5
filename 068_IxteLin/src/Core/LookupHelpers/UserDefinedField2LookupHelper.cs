/*
 * Lookup helper that reports "DocumentUserDefinedField2" as its target field and "CalculatedPath"
 * as its calculated field.
 */
using System;
using OblaVo.Filters.Conditions;

namespace IxteLin.Core.LookupHelpers
{
    public sealed class UserDefinedField2LookupHelper : LookupHelperBase
    {
        private const string CalculatedPathFieldName = "CalculatedPath";
        private const string TargetFieldName = "DocumentUserDefinedField2";

        public UserDefinedField2LookupHelper(ILookupValues lookupProvider)
            : base(lookupProvider)
        { }

        public override string GetCalculatedFieldName()
        {
            return CalculatedPathFieldName;
        }

        /// <summary>
        /// The key is cast from the condition's first value, so any value other than a boxed int
        /// throws; the path comes solely from the provider, looked up under the condition's
        /// FieldName.
        /// </summary>
        public override string GetCalculatedPath(SimpleCondition condition)
        {
            int key = (int)condition.Values[0];

            return LookupProvider.GetCalculatedPath(condition.FieldName, key);
        }

        public override string GetFieldName()
        {
            return TargetFieldName;
        }

        public override string GetReferenceListFieldName()
        {
            throw new NotImplementedException();
        }
    }
}
