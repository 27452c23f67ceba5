/*
 * Holds optional search filters for documents; every member is a string or a nullable type, so a
 * filter left null is omitted and arrives unset, while a deliberate 0 or enum zero is still sent.
 */
namespace IxteLin.Contracts.Data
{
   using System.ServiceModel;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DocumentQuery
   {
      [DataMember(EmitDefaultValue = false)]
      public string Keywords;

      [DataMember(EmitDefaultValue = false)]
      public int? DocumentOwnerID;

      [DataMember(EmitDefaultValue = false)]
      public int? DocumentTypeID;

      [DataMember(EmitDefaultValue = false)]
      public int? CopyHolderID;

      [DataMember(EmitDefaultValue = false)]
      public DocumentStatusType? DocumentStatus;

      [DataMember(EmitDefaultValue = false)]
      public int? ApproverID;
   }
}
