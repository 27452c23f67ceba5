/*
 * Describes one element of an occurrence report form, including its control type, validators and
 * nested child items, so a whole form is a tree built from ChildItems arrays.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class OccurrenceReportFormItem
    {
        [DataMember(EmitDefaultValue = false)]
        public string ElementID;
        [DataMember(EmitDefaultValue = false)]
        public string Tooltip;
        [DataMember(EmitDefaultValue = false)]
        public string Caption;
        [DataMember(EmitDefaultValue = false)]
        public bool CaptionVisible;
        [DataMember(EmitDefaultValue = false)]
        public string DefaultValue;
        [DataMember(EmitDefaultValue = false)]
        public string ParentElementID;
        /// <summary>
        /// From this member on, EmitDefaultValue = false is absent, so nulls and false are written
        /// rather than omitted; a leaf item with null ChildItems still carries a nil ChildItems
        /// element.
        /// </summary>
        [DataMember]
        public int? ReferenceListID;
        [DataMember]
        public string ReferenceListName;
        [DataMember]
        public string FixedListItems;
        [DataMember]
        public OccurrenceReportFormItemControlType ControlType;
        [DataMember]
        public DataFieldValidator[] Validators;
        [DataMember]
        public OccurrenceReportFormItem[] ChildItems;
        [DataMember]
        public string Prefix;
        [DataMember]
        public string Suffix;
        [DataMember]
        public bool OfficeUseOnly;
    }
}
