/*
 * Wraps one list value, and Value is always written, even when null.
 */
namespace IxteLin.Contracts.Data
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class FixedListItem
   {
      [DataMember]
      public string Value;
   }
}
