/*
 * Pairs a validator type with an optional string parameter: the type is always serialized, and a
 * null parameter is omitted.
 */
namespace IxteLin.Contracts.Data
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DataFieldValidator
   {
      [DataMember]
      public DataFieldValidatorType ValidatorType;

      [DataMember(EmitDefaultValue = false)]
      public string Parameter;
   }
}
