/*
 * Provides two filtering pieces. The first is a filtered view over a WizardTemplatesList, which
 * keeps only templates whose WizardModule matches the Incidents module key. The second is a
 * comparer that accepts objects whose ID appears in a given list.
 */
using System;
using System.Collections.Generic;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common.Wizards;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class IdeaIncidentWizardFilteredList : FilterableCollectionBase
    {
        public IdeaIncidentWizardFilteredList(WizardTemplatesList wizardTemplatesList)
            : base(wizardTemplatesList)
        {
            SetupFilters();
        }

        private void SetupFilters()
        {
            // The view's only filter is added in the constructor. It compares the WizardModule
            // property against the Incidents key as an int.
            Filters.Add(new BitwiseInComparer("WizardModule", (int)ModuleKey.Incidents));
        }

        public WizardTemplate ObjectByIndex(int index)
        {
            return List[index] as WizardTemplate;
        }
    }

    public class UserSettingsIDListComparer : FilterComparerBase
    {
        private System.Collections.ArrayList mIDList = null;
        public UserSettingsIDListComparer(string property, System.Collections.ArrayList idList)
            : base(property)
        {
            mIDList = idList;
        }

        /// <summary>
        /// IReferenceItem is tested before BacchusBusinessBase. Null or any other type gives false.
        /// ArrayList.Contains compares with Equals, so boxed int IDs match by value.
        /// </summary>
        public override bool Compare(object obj)
        {
            //return false on null
            bool retVal = false;
            if (obj is IReferenceItem)
            {
                retVal = mIDList.Contains(((IReferenceItem)obj).ID);
            }
            else if (obj is BacchusBusinessBase)
            {
                retVal = mIDList.Contains(((BacchusBusinessBase)obj).ID);
            }

            return retVal;
        }
    }
}
