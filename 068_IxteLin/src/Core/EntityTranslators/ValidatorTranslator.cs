using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Provides methods to translate business objects <see cref="OblaVo.Bacchus.BusinessObjects.Occurrences.Validator"/> to their contract equivalents
    /// </summary>
    public static class ValidatorTranslator
    {
        /// <summary>
        /// Translates a validator from the server to a contract
        /// </summary>
        public static DataFieldValidator ObjectToContract(OblaVo.Bacchus.BusinessObjects.Occurrences.Validator from)
        {
            // Parameter is sent as text whatever its underlying type, so the client must parse it
            // according to the validator type.
            return new DataFieldValidator
            {
                Parameter = from.Parameter.ToString(),
                ValidatorType = GetValidatorType(from.ValidatorName)
            };
        }

        /// <summary>
        /// Gets the validator type from a dynamic validator name from the server.
        /// </summary>
        private static DataFieldValidatorType GetValidatorType(string validatorTypeName)
        {
            // Matching is exact and case-sensitive against the server's validator names.
            switch (validatorTypeName)
            {
                case "IntegerValue":
                    return DataFieldValidatorType.IntegerValue;
                case "Mandatory":
                    return DataFieldValidatorType.Mandatory;
                case "MaxValue":
                    return DataFieldValidatorType.MaxValue;
                case "MinValue":
                    return DataFieldValidatorType.MinValue;
                case "NegativeValue":
                    return DataFieldValidatorType.NegativeValue;
                case "PositiveValue":
                    return DataFieldValidatorType.PositiveValue;
                case "StringMaxLength":
                    return DataFieldValidatorType.StringMaxLength;
                case "StringMinLength":
                    return DataFieldValidatorType.StringMinLength;
                // Any unrecognised or null name falls back to Mandatory, so a new server validator
                // type reaches the client as a mandatory check rather than failing.
                default:
                    return DataFieldValidatorType.Mandatory;
            }
        }
    }
}
