/*
 * Carries one condition, made of a field name, an operator and a set of values, as a v1.1 data
 * contract; members left at their defaults are not written.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.1/")]
    public class DynamicFieldCondition
    {
        [DataMember(EmitDefaultValue = false)]
        public String FieldName;
        [DataMember(EmitDefaultValue = false)]
        public DynamicFieldOperator Operator;
        [DataMember(EmitDefaultValue = false)]
        public String[] Values;
    }
}
