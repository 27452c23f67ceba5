/*
 * Presents a wizard page collection without its hidden page: the single filter keeps only pages
 * whose PageNumber is above 0. ITypedList reports WizardPageDefinition's properties, so bound
 * views get the page columns even when no page passes the filter.
 */
using System;
using System.ComponentModel;

using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards
{
    [Serializable]
    public class WizardPageFilteredList : FilterableCollectionBase, ITypedList
    {
        public WizardPageFilteredList(WizardPageDefinitionCollection wizardPages)
            : base(wizardPages)
        {
            // Active from the start; the hidden page, number 0, fails the strict greater-than
            // test.
            Filters.Add(new IntFilter("PageNumber", 0));
        }

        #region ITypedList Members

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.GetType().Name;
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(WizardPageDefinition));
        }
        #endregion
        #region Filter types

        private class IntFilter : FilterComparerBase
        {
            private int mComparableValue;

            public IntFilter(string property, int value)
                : this(property, value, true)
            {
            }

            private IntFilter(string property, int value, bool active)
                : base(property, active)
            {
                mComparableValue = value;
            }

            public override bool Compare(object obj)
            {
                // A non-page object makes the cast throw; only null reaches the false return.
                WizardPageDefinition member = (WizardPageDefinition)obj;
                if (member == null) return false;
                return member.PageNumber > mComparableValue;
            }
        }
        #endregion
    }
}
