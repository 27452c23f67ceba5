using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    ///  This interface is used for the creation/validation rules for the Occurrence General Data Fields.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Returns the method/event of a general data field.
        /// </summary>
        /// <returns>The RuleHandler</returns>
        RuleHandler<BaseDataField, RuleArgs> GetRuleMethod();

        /// <summary>
        /// The friendly name of the property this rule is being run against.
        /// </summary>
        string PropertyFriendlyName { get; set; }
    }
}
