/*
 * Describes one named field with its label, current value, data type, optional fixed list items
 * and validators, and holds data only with no logic of its own.
 */
namespace IxteLin.Contracts.Data
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DataField
   {
      [DataMember(EmitDefaultValue = false)]
      public string Name;

      [DataMember(EmitDefaultValue = false)]
      public string Description;

      [DataMember(EmitDefaultValue = false)]
      public string DisplayLabel;

      [DataMember(EmitDefaultValue = false)]
      public string Value;

      [DataMember(EmitDefaultValue = false)]
      public string ListItemDisplayValue;

      /// <summary>
      /// A null array here or in Validators is omitted, but an empty array is not a default value
      /// and is still written.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public FixedListItem[] FixedListItems;

      [DataMember(EmitDefaultValue = false)]
      public bool MultipleValuesAllowed;

      /// <summary>
      /// DataType has no EmitDefaultValue = false, so it is always written, even when it holds the
      /// enum's default value.
      /// </summary>
      [DataMember]
      public DataFieldType DataType;

      [DataMember(EmitDefaultValue = false)]
      public string ReferenceListName;

      [DataMember(EmitDefaultValue = false)]
      public DataFieldValidator[] Validators;

      [DataMember(EmitDefaultValue = false)]
      public string ElementIdentifier;

      [DataMember(EmitDefaultValue = false)]
      public string Prefix;

      [DataMember(EmitDefaultValue = false)]
      public string Suffix;

      [DataMember(EmitDefaultValue = false)]
      public string ControlType;

      [DataMember(EmitDefaultValue = false)]
      public bool OfficeUseOnly;
   }
}
