using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    //This exists for the simple purpose of associating a broken rule with a field name,
    //in the mapping of the fields that appear on a form.  Really all that is done
    //is that the FieldName is always associated with the broken rule, so that 
    //when DataFieldConverter Redistributes the broken rules, it can differentiate them
    //between different data fields that have the same rule.
    public class DataFieldBrokenRule : BrokenRule
    {
        private string mFieldName;

        public DataFieldBrokenRule(IRuleMethod method)
            : base(method)
        {
        }

        /// <summary>
        /// Copies only the description, property and rule name from the source rule and tags it
        /// with the form field name. The rule method is not carried over.
        /// </summary>
        public DataFieldBrokenRule(BrokenRule rule, string fieldName)
            : base(null)
        {
            this.Description = rule.Description;
            this.Property = rule.Property;
            this.RuleName = rule.RuleName;

            this.mFieldName = fieldName;
        }

        public string FieldName
        {
            get { return mFieldName; }
        }

        #region Helper Properties

        /// <summary>
        /// These members hide the base-class members and write the base fields directly, which lets
        /// the copy constructor set values the base does not expose for setting.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Property
        {
            get { return _property; }
            set { _property = value; }
        }

        public string RuleName
        {
            get { return _ruleName; }
            set { _ruleName = value; }
        }

        #endregion
    }
}
