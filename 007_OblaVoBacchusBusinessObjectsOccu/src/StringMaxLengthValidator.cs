/*
 * Checks a StringDataField's text length against a maximum held as text in the validator's
 * Parameter; GetRuleMethod hands the check out as a rule handler.
 */
using System;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  class StringMaxLengthValidator : Validator, IValidator
  {
    public bool ValidateMaxLength(object target, RuleArgs e)
    {
      StringDataField temp = target as StringDataField;
      //If the string value is null then should be ok
      if (temp.Value == null)
        return true;

      // The Parameter is parsed on every call: with "10", a 12-character value fails and the
      // description names the limit.
      int parameter = Int32.Parse(base.Parameter.ToString());
      string data = temp.Value.ToString();

      if (data.Length > parameter)
      {
        e.Description = this.PropertyFriendlyName + " : String is too long, should be " + parameter.ToString() + " characters or less";
        return false;
      }

      return true;
    }

    public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
    {
      return ValidateMaxLength;
    }
  }
}
