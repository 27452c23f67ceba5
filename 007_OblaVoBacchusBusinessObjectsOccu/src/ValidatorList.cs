using System;

using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{ 
    [Serializable]
    public class ValidatorList : BacchusBusinessListBase<ValidatorList, Validator>
    {

        // Fetch by UIElementName - not by parent
        // Fetching with the parent makes no sense since the parent items
        // are UIElements, which are never used with their own validators
        [Serializable]
        protected class Criteria
        {
            string mName;

            public Criteria(string name)
            {
                this.mName = name;
            }

            public string Name
            {
                get { return mName; }
            }
        }

        /// <summary>
        /// Fetches by element name rather than through the parent, so a field's validators can be
        /// read on their own.
        /// </summary>
        public static ValidatorList GetValidatorList(string UIElementName)
        {
            return DataPortal.Fetch<ValidatorList>(new Criteria(UIElementName));
        }

        public static ValidatorList GetValidatorList(IBacchusGenericBusinessBase parent)
        {
            UIElement element = parent as UIElement;
            if (element != null)
            {
                return DataPortal.Fetch<ValidatorList>(new Criteria(element.ElementName));
            }
            else
                return null;
        }

        /// <summary>
        /// Allows retrieval of a validator list from a text based
        /// object instance.  Used to implement GetValidators in
        /// UIElementChild and LookupList (XML, Excel versions
        /// are implicitly prohibited, since they have no serializable
        /// connection to elements requiring validators
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static ValidatorList GetValidatorList(SafeDataReader reader)
        {
            // Reads rows from the reader's current position and does not call NextResult.
            ValidatorList list = NewValidatorList();
            while (reader.Read())
                list.Add(Validator.GetValidator(reader));

            return list;
        }

        public static ValidatorList NewValidatorList()
        {
            return new ValidatorList();
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            using (SafeDataReader reader = new SafeDataReader(
                DatabaseHelper.ExecuteReader(FetchSprocName,
                ConnectionFactory.GetParameter("DataFieldName", crit.Name, -1, "Sql"),
                ConnectionID)
            ))
            {
 
                while (reader.Read())
                    this.Add(PopulateChildObject(reader));
            }
        }

        protected override Validator PopulateChildObject(SafeDataReader reader)
        {
            return Validator.GetValidator(reader);
        }

        protected override string FetchSprocName
        {
            get { return "sprocFetchValidatorsForDataField"; }
        }

        /// <summary>
        /// The constructor is private, so lists come only from the factories, and every list is a
        /// child.
        /// </summary>
        private ValidatorList()
        {
            MarkAsChild();
        }
    }
}
