/*
 * Describes one condition on a named field as an operator applied to a list of string values; the
 * operator is always serialized, and null names or values are omitted.
 */
namespace IxteLin.Contracts.Data
{
   using System.ServiceModel;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DynamicFieldCondition
   {
      [DataMember(EmitDefaultValue = false)]
      public string FieldName;

      [DataMember(EmitDefaultValue = false)]
      public string FieldSystemName;

      [DataMember]
      public DynamicFieldOperator Operator;

      [DataMember(EmitDefaultValue = false)]
      public string[] Values;
   }
}
