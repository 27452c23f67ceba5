/*
 * Carries one copy-holder record for a document revision as a data contract made of plain public
 * fields with no behaviour. Every member uses EmitDefaultValue = false, so a zero ID, a false
 * flag, a null string or a DateTime.MinValue date is left out of the message, and the receiving
 * side reads that same default back.
 */
namespace IxteLin.Contracts.Data
{
   using System;
   using System.ServiceModel;
   using System.Runtime.Serialization;
   
   /// <summary>
   /// Document copy holder
   /// </summary>
   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class CopyHolder
   {
      [DataMember(EmitDefaultValue = false)]
      public int RevisionID;

      [DataMember(EmitDefaultValue = false)]
      public int PersonID;

      [DataMember(EmitDefaultValue = false)]
      public string PersonName;

      [DataMember(EmitDefaultValue = false)]
      public string PersonDepartmentOrganisation;

      [DataMember(EmitDefaultValue = false)]
      public string CopyNumber;

      /// <summary>
      /// The string NotifiedDate and the DateTime NotifiedDateTime below are serialized separately,
      /// and nothing in this class keeps them in step.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public string NotifiedDate;

      [DataMember(EmitDefaultValue = false)]
      public DateTime NotifiedDateTime;

      /// <summary>
      /// Because false is omitted, the wire cannot tell an explicit false from a flag that was
      /// never set.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public bool IsNotified;

      [DataMember(EmitDefaultValue = false)]
      public int CopyTypeID;

      [DataMember(EmitDefaultValue = false)]
      public string CopyTypeName;

      [DataMember(EmitDefaultValue = false)]
      public string Comment;

      [DataMember(EmitDefaultValue = false)]
      public int AcknowledgedByPersonID;

      [DataMember(EmitDefaultValue = false)]
      public string AcknowledgedByPersonName;

      [DataMember(EmitDefaultValue = false)]
      public string AcknowledgedDate;

      [DataMember(EmitDefaultValue = false)]
      public DateTime AcknowledgedDateTime;

      [DataMember(EmitDefaultValue = false)]
      public bool HasAcknowledged;

      [DataMember(EmitDefaultValue = false)]
      public int CreatedByPersonID;

      [DataMember(EmitDefaultValue = false)]
      public bool CanAcknowledge;

      [DataMember(EmitDefaultValue = false)]
      public string FriendlyName;

      [DataMember(EmitDefaultValue = false)]
      public int ID;
   }
}
