/*
 * Records one review of a document revision, with who reviewed it, when, the outcome and a
 * comment, as plain serialized fields.
 */
namespace IxteLin.Contracts.Data
{
   using System;
   using System.ServiceModel;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DocumentReview
   {
      [DataMember(EmitDefaultValue = false)]
      public int DocumentID;

      /// <summary>
      /// RevisionReference is a plain string here, unlike the wrapped type used on Document.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public string RevisionReference;

      [DataMember(EmitDefaultValue = false)]
      public string ReviewedDate;

      /// <summary>
      /// ReviewedDateTime is a non-nullable DateTime, so DateTime.MinValue is omitted and reads
      /// back as MinValue, while the nullable DateCreatedTime and TargetDateTime below arrive as
      /// null when absent.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public DateTime ReviewedDateTime;

      [DataMember(EmitDefaultValue = false)]
      public int ReviewedByPersonID;

   [DataMember(EmitDefaultValue = false)]
      public string ReviewedByPersonName;

      [DataMember(EmitDefaultValue = false)]
      public int OutcomeID;

      [DataMember(EmitDefaultValue = false)]
      public string OutcomeName;

      [DataMember(EmitDefaultValue = false)]
      public string Comment;

      [DataMember(EmitDefaultValue = false)]
      public int CreatedByPersonID;
   
      [DataMember(EmitDefaultValue = false)]
      public string FriendlyName;

      [DataMember(EmitDefaultValue = false)]
      public int ID;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? DateCreatedTime;

      [DataMember(EmitDefaultValue = false)]
     public DateTime? TargetDateTime;
   }
}
