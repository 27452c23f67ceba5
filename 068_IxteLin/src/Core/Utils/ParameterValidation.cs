/*
 * Checks a list of arguments against a parallel list of names and reports every argument that is
 * null, or is an enum value not defined in its type, in one NullParameterFault.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxteLin.Contracts.Fault;

namespace IxteLin.Core.Utils
{
    public static class ParameterValidation
    {
        internal static void ValidateParams(IList<object> parameters, IList<string> names)
        {
            List<string> failedValidationNames = new List<string>();

            // names is read at the same index i, so it needs at least as many entries as
            // parameters.
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i] == null)
                {
                    failedValidationNames.Add(names[i]);
                }
                else 
                {
                    Enum enumParam = parameters[i] as Enum;
                    // Enum.IsDefined is false for combined flag values, so these also fail and are
                    // reported with the 'null' wording.
                    if ((enumParam != null) && !(Enum.IsDefined(parameters[i].GetType(), parameters[i])))
                    {
                        failedValidationNames.Add(names[i]);
                    }
                }
            }

            if (failedValidationNames.Count == 0)
            {
                return;
            }
            else if (failedValidationNames.Count == 1)
            {
                Global.Throw(string.Format("{0} parameter has been received as 'null'",failedValidationNames[0]), ServiceFaultCode.NullParameterFault);

            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // Example: failures a and b give "The parameters: a, b,  have been received as
                // 'null'".
                foreach (string name in failedValidationNames)
                {
                    sb.Append(name);
                    sb.Append(", ");
                }
                Global.Throw(string.Format("The parameters: {0} have been received as 'null'", sb), ServiceFaultCode.NullParameterFault);
            }
            
        }
    }
}
