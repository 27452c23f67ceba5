/*
 * Lookup helper for the Department field, whose calculated path comes from the lookup provider or,
 * failing that, from the Department record loaded through XPO.
 */
using System;

using DevExpress.Xpo;

using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;

using  IxteLin.Core.XpoUtils;

namespace IxteLin.Core.LookupHelpers
{
    public sealed class DepartmentLookupHelper : LookupHelperBase
    {
        private const string CalculatedPathFieldName = "CalculatedPath";
        private const string TargetFieldName = "Department";

        public DepartmentLookupHelper(ILookupValues lookupProvider)
            : base(lookupProvider)
        { }

        public override string GetCalculatedFieldName()
        {
            return CalculatedPathFieldName;
        }

        /// <summary>
        /// The condition's first value must be a boxed int key, or the cast throws. A null or empty
        /// path from the provider triggers a fresh XPO session lookup by that key; if no Department
        /// has that key, the provider's null or empty value is returned.
        /// </summary>
        public override string GetCalculatedPath(SimpleCondition condition)
        {
            int key = (int)condition.Values[0];

            string calculatedPath = LookupProvider.GetCalculatedPath(condition.FieldName, key);

            if (!String.IsNullOrEmpty(calculatedPath))
            {
                return calculatedPath;
            }

            // The using block disposes the session as soon as the path has been read.
            using (XpoClientSession session = XpoApiSessionHelper.CreateSession())
            {
                Department department = session.GetObjectByKey<Department>(key);

                if (department != null)
                {
                    calculatedPath = department.CalculatedPath;
                }
            }

            return calculatedPath;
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
