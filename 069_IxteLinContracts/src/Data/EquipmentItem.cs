/*
 * Describes one equipment item with its type description, number, serial number and parent ID as
 * plain serialized fields.
 */
namespace IxteLin.Contracts.Data
{
   using System.ServiceModel;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class EquipmentItem 
   {
      [DataMember(EmitDefaultValue = false)]
      public int ParentID;

      [DataMember(EmitDefaultValue = false)]
      public string EquipmentItemTypeDescription;

      [DataMember(EmitDefaultValue = false)]
      public string Number;

      [DataMember(EmitDefaultValue = false)]
      public string Description;

      [DataMember(EmitDefaultValue = false)]
      public string SerialNumber;

      [DataMember(EmitDefaultValue = false)]
      public string FriendlyName;

      [DataMember(EmitDefaultValue = false)]
      public int ID;

      /// <summary>
      /// IsArchived uses EmitDefaultValue = false, so an unarchived item sends no flag and reads
      /// back as false.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public bool IsArchived;
   }
}
