/*
 * Describes a department with names, descriptions and related IDs as plain serialized fields.
 */
namespace IxteLin.Contracts.Data
{
   using System.Runtime.Serialization;
   
   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class Department 
   {
      /// <summary>
      /// With EmitDefaultValue = false a ParentID of 0 is not written, so a receiver sees 0 whether
      /// it was sent as 0 or left out.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public int ParentID;

      [DataMember(EmitDefaultValue = false)]
      public string DepartmentDescription;

      [DataMember(EmitDefaultValue = false)]
      public string DepartmentName;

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
