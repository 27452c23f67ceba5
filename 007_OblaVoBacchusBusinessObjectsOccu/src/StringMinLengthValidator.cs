/*
 * A minimum-length check for StringDataField values, plus StringValidatorFactory, which maps the
 * names StringMinLength and StringMaxLength to new validators and returns null for any other name.
 */
using System;

using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  public class StringMinLengthValidator : Validator, IValidator
  {
    public bool ValidateMinLength(object target, RuleArgs e)
    {
      StringDataField temp = target as StringDataField;
      //If the string value is null then should be ok
      if (temp.Value == null)
        return true;

      string data = temp.Value.ToString();

      int parameter = Int32.Parse(base.Parameter.ToString());

      // Empty text passes whatever the minimum is, so a blank field is not flagged by this rule.
      if (temp.Value == null || temp.Value.ToString() == string.Empty)
        return true;

      // Example: with a minimum of 3, "ab" fails and sets the description, while "abc" passes.
      if (data.Length < parameter)
      {
        e.Description = this.PropertyFriendlyName + " : String is too short, should be at least " + parameter.ToString() + " characters";
        return false;
      }
      return true;
    }

    public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
    {
      return ValidateMinLength;
    }
  }

  public class StringValidatorFactory
  {
    /// <summary>
    /// The name must match a case label exactly, and an unknown name yields null.
    /// </summary>
    public static Validator GetValidator(string type)
    {
      switch (type)
      {
        case ("StringMinLength"):
          return GetStringMinLengthValidator();
        case ("StringMaxLength"):
          return GetStringMaxLengthValidator();
        default:
          return null;
      }
    }

    private static Validator GetStringMinLengthValidator()
    {
      return new StringMinLengthValidator();
    }

    private static Validator GetStringMaxLengthValidator()
    {
      return new StringMaxLengthValidator();
    }
  }
}
