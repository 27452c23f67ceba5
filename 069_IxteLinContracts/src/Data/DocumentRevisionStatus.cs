/*
 * Reports which revision of a document is active, with its name, title, path, reference and
 * whether its file can be viewed, alongside the current revision reference.
 */
namespace IxteLin.Contracts.Data
{
   using System.ServiceModel;
   using System.Runtime.Serialization;

   /// <summary>
   /// Document summary information.
   /// </summary>
   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DocumentRevisionStatus
   {
      /// <summary>
      /// CanViewFile and ActiveRevCanViewFile are separate flags, and false for either is omitted,
      /// so a missing flag reads back as false.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public bool CanViewFile;
      [DataMember(EmitDefaultValue = false)]
      public int ActiveRevisionID;

      [DataMember(EmitDefaultValue = false)]
      public string ActiveRevName;

      [DataMember(EmitDefaultValue = false)]
      public string ActiveRevTitle;

      [DataMember(EmitDefaultValue = false)]
      public string ActiveRevPath;

      [DataMember(EmitDefaultValue = false)]
      public string ActiveRevReference;

      [DataMember(EmitDefaultValue = false)]
      public bool ActiveRevCanViewFile;

      [DataMember(EmitDefaultValue = false)]
      public string CurrentRevisionReference;

      [DataMember(EmitDefaultValue = false)]
      public int ID;
   }
}
