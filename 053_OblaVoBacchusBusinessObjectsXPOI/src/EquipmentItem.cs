/*
 * Persists a piece of equipment: its number, type, description, serial number and two flags for
 * availability and archiving. The type is a foreign key in column EquipmentItemTypeID kept in step
 * with the EquipmentItemType side by an XPO association. Every setter goes through
 * SetPropertyValue, so XPO records each change before the session commits it.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    public class EquipmentItem : IncidentBaseObject
    {
        /// <summary>
        /// Defaults to false, so a new item counts as unavailable until IsAvailable is set.
        /// </summary>
        bool _IsAvailable;
        
        public EquipmentItem(Session session)
            : base(session)
        { }

        string fNumber;
        /// <summary>
        /// Number is capped at 200 characters, while Description and SerialNumber allow 2000.
        /// </summary>
        [Size(200)]
        public string Number
        {
            get { return fNumber; }
            set { SetPropertyValue<string>("Number", ref fNumber, value); }
        }

        /// <summary>
        /// Also false by default; archiving and availability are independent flags with no rule
        /// linking them here.
        /// </summary>
        bool _IsArchived;

        EquipmentItemType fEquipmentItemType;
        [Association("EquipmentItemReferencesyEquipmentItemType"),Persistent("EquipmentItemTypeID")]
        public EquipmentItemType EquipmentItemType
        {
            get { return fEquipmentItemType; }
            set { SetPropertyValue<EquipmentItemType>("EquipmentItemType", ref fEquipmentItemType, value); }
        }

        string fDescription;
        [Size(2000)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>("Description", ref fDescription, value); }
        }

        string fSerialNumber;
        [Size(2000)]
        public string SerialNumber
        {
            get { return fSerialNumber; }
            set { SetPropertyValue<string>("SerialNumber", ref fSerialNumber, value); }
        }
        public bool IsAvailable
        {
            get
            {
                return _IsAvailable;
            }
            set
            {
                SetPropertyValue<bool>("IsAvailable", ref _IsAvailable, value);
            }
        }
        public bool IsArchived
        {
            get
            {
                return _IsArchived;
            }
            set
            {
                SetPropertyValue<bool>("IsArchived", ref _IsArchived, value);
            }
        }
    }
}
