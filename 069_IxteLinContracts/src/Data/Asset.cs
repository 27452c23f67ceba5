using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// An asset (equipment item); names are sent next to their IDs, dates as SmartDate text.
    /// </summary>
    [DataContract(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
    public class Asset
    {
        /// <summary>
        /// Every member leaves out its default value: 0, false and null are not written, and a
        /// missing element reads back as that default. So an ID of 0 and an absent ID arrive the
        /// same.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public int CreatedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string CreatedByPersonName;
        /// <summary>
        /// Kept as text rather than DateTime, so the SmartDate form passes through without being
        /// parsed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DateCreated;
        /// <summary>
        /// false is never sent, so a reader cannot tell an asset that is not archived from one
        /// whose flag was never set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsArchived;
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentItemTypeID;
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentItemTypeName;
        [DataMember(EmitDefaultValue = false)]
        public string SerialNumber;
        [DataMember(EmitDefaultValue = false)]
        public int OwnerPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentItemLocationID;
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentItemLocationName;
        [DataMember(EmitDefaultValue = false)]
        public string Description;
        [DataMember(EmitDefaultValue = false)]
        public int ManufacturerID;
        [DataMember(EmitDefaultValue = false)]
        public string ManufacturerName;
        [DataMember(EmitDefaultValue = false)]
        public int DepartmentID;
        [DataMember(EmitDefaultValue = false)]
        public string DepartmentName;
        /// <summary>
        /// The same holds here: an unavailable asset carries no IsAvailable element at all.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsAvailable;
        [DataMember(EmitDefaultValue = false)]
        public int UnavailableReasonID;
        [DataMember(EmitDefaultValue = false)]
        public string UnavailableReasonName;
        [DataMember(EmitDefaultValue = false)]
        public int AssociatedDocumentID;
        [DataMember(EmitDefaultValue = false)]
        public string AssociatedDocumentRevisionReferenceAndTitle;
        [DataMember(EmitDefaultValue = false)]
        public string PurchaseDate;
        /// <summary>
        /// A cost of exactly 0 is left out and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal Cost;
        [DataMember(EmitDefaultValue = false)]
        public int CurrencyID;
        [DataMember(EmitDefaultValue = false)]
        public string CurrencyName;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField1;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField2;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField3;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField4;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField5;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField6;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField7;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField8;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField9;
    }
}
