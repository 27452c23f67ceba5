/*
 * Links a standard to a document by DocumentID, with names, descriptions and source and target IDs
 * as plain fields.
 */
namespace IxteLin.Contracts.Data
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DocumentStandard 
   {
      /// <summary>
      /// A DocumentID or any other int ID of 0 is omitted and reads back as 0.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public int DocumentID;

      [DataMember(EmitDefaultValue = false)]
      public string StandardDescription;

      [DataMember(EmitDefaultValue = false)]
      public string StandardName;

      [DataMember(EmitDefaultValue = false)]
      public string FriendlyName;

      [DataMember(EmitDefaultValue = false)]
      public string Description;

      [DataMember(EmitDefaultValue = false)]
      public int TargetID;

      [DataMember(EmitDefaultValue = false)]
      public int SourceID;

      [DataMember(EmitDefaultValue = false)]
      public int ID;
   }
}
