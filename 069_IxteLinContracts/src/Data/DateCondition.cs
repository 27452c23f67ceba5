/*
 * Holds a date operator with optional start and end dates; a null date is left out of the message,
 * so either bound can be absent.
 */
namespace IxteLin.Contracts.Data
{
   using System;
   using System.ServiceModel;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DateCondition
   {
      [DataMember(EmitDefaultValue = false)]
      public DatePeriodItem Operator;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? StartDate;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? EndDate;
   }
}
