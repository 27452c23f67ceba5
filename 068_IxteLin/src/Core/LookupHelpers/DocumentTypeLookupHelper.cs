/*
 * Lookup helper for the DocumentType field that gives "CalculatedPath" as the name of its
 * calculated field.
 */
using System;
using OblaVo.Filters.Conditions;

namespace IxteLin.Core.LookupHelpers
{
    public sealed class DocumentTypeLookupHelper : LookupHelperBase
    {
        private const string CalculatedPathFieldName = "CalculatedPath";
        private const string TargetFieldName = "DocumentType";

        public DocumentTypeLookupHelper(ILookupValues lookupProvider)
            : base(lookupProvider)
        { }

        public override string GetCalculatedFieldName()
        {
            return CalculatedPathFieldName;
        }

        /// <summary>
        /// Casts the condition's first value to an int key, which throws if it is not a boxed int,
        /// and returns the provider's path unchanged, null or empty included, with no database
        /// fallback.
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
