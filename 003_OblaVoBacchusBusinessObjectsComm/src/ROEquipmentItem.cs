/*
 * Holds a read-only equipment item summary, built from a reader row by GetROEquipmentItem. Fetch
 * reads the row either by column name or by position, and the positions follow
 * GetSelectProperties. Number, description and serial number have public setters. Type
 * description, manufacturer and the archived flag change only through Fetch or ApplyValues. Name
 * and FullName return the description, while FriendlyName joins the number and type description
 * for display.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using QueryBuilder = OblaVo.QueryBuilder;
using cslavalid = Csla.Validation;
using cslabase = Csla;
using CSLA.Data;
using System.Security;
using System.Security.Cryptography;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class ROEquipmentItem : BacchusReadOnlyBase, IReferenceItem, IEquipmentItemSummary, IBacchusBusinessBase
    {
        #region ROEquipmentItem Members

        private string mSerialNumber = string.Empty;
        private string mDescription = string.Empty;
        private string mNumber = string.Empty;
        private string mEquipmentItemTypeDescription = string.Empty;
        private string mManufacturerDescription = string.Empty;
        private bool mIsArchived;

        #endregion

        #region Constructor

        private ROEquipmentItem() { }

        #endregion

        #region Properties

        public string EquipmentItemTypeDescription
        {
            get { return mEquipmentItemTypeDescription; }
        }

        public string ManufacturerDescription
        {
            get { return mManufacturerDescription; }
        }

        /// <summary>
        /// These setters change only the in-memory value; nothing in this class writes them back to
        /// the database.
        /// </summary>
        public string Number
        {
            get { return this.mNumber; }
            set { mNumber = value; }
        }

        public string Description
        {
            get { return this.mDescription; }
            set { mDescription = value; }
        }

        public string SerialNumber
        {
            get { return this.mSerialNumber; }
            set { mSerialNumber = value; }
        }

        public bool IsArchived
        {
            get { return this.mIsArchived; }
        }

        #endregion
        #region IReferenceItem Members

        /// <summary>
        /// Returns the Name of the item selected.
        /// </summary>
        public string Name
        {
            get { return this.mDescription; }

        }

        /// <summary>
        /// Always returns Description for this Lookup
        /// </summary>
        public string FullName
        {
            get { return this.mDescription; }
        }

        public bool IsHierarchical
        {
            get { return false; }
        }

        public int ParentID
        {
            get
            {
                return -1;
            }
        }

        public bool HasChildren
        {
            get
            {
                return false;
            }
        }

        public void ApplyValues(IReferenceItem fromItem)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IReferenceItem Members


        /// <summary>
        /// For example, number "E-12" and type "Pumps" give "E-12 - Pumps".
        /// </summary>
        public string FriendlyName
        {
            get { return string.Format("{0} - {1}", this.mNumber, this.mEquipmentItemTypeDescription); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The cast targets ROEquipmentItem, so any other IEquipmentItemSummary implementation
        /// becomes null and is ignored; matching values are then read through the interface.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            IEquipmentItemSummary lEquipment = roObject as ROEquipmentItem;
            if (lEquipment != null)
            {
                mNumber = lEquipment.Number;
                mDescription = lEquipment.Description;
                mSerialNumber = lEquipment.SerialNumber;
                this.mEquipmentItemTypeDescription = lEquipment.EquipmentItemTypeDescription;

                mIsArchived = lEquipment.IsArchived;
            }
        }

        /// <summary>
        /// This method defines the columns that will be included in the Select statement
        /// </summary>
        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            // The order fixes indexes 0 to 6 in positional Fetch; the type column is the type's
            // calculated path, not a plain name.
            QueryBuilder.FieldCollection fields = new QueryBuilder.FieldCollection();
            fields.Add(new QueryBuilder.Field("EquipmentItem.ID"));
            fields.Add(new QueryBuilder.Field("EquipmentItem.SerialNumber"));
            fields.Add(new QueryBuilder.Field("EquipmentItem.Description"));
            fields.Add(new QueryBuilder.Field("EquipmentItem.Number"));
            fields.Add(new QueryBuilder.Field("EquipmentItem.EquipmentItemTypeID.CalculatedPath"));
            fields.Add(new QueryBuilder.Field("EquipmentItem.ManufacturerID.Name"));
            fields.Add(new QueryBuilder.Field("EquipmentItem.IsArchived"));
            return fields;
        }

        /// <summary>
        /// The reader must be on a row; textBased chooses name-based or index-based reading.
        /// </summary>
        internal static ROEquipmentItem GetROEquipmentItem(SafeDataReader reader, bool textBased)
        {
            ROEquipmentItem item = new ROEquipmentItem();
            item.Fetch(reader, textBased);

            return item;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                // Name-based reading expects the aliased columns EquipmentItemTypeDescription and
                // ManufacturerDescription rather than the field paths.
                SetID(reader.GetInt32("ID"));
                mSerialNumber = reader.GetString("SerialNumber");
                mDescription = reader.GetString("Description");
                mNumber = reader.GetString("Number");
                mEquipmentItemTypeDescription = reader.GetString("EquipmentItemTypeDescription");
                mManufacturerDescription = reader.GetString("ManufacturerDescription");
                mIsArchived = reader.GetBoolean("IsArchived");
            }
            else
            {
                // Index 0 is the ID and index 6 the archived flag, in GetSelectProperties order.
                SetID(reader.GetInt32(0));
                mSerialNumber = reader.GetString(1);
                mDescription = reader.GetString(2);
                mNumber = reader.GetString(3);
                mEquipmentItemTypeDescription = reader.GetString(4);
                mManufacturerDescription = reader.GetString(5);
                mIsArchived = reader.GetBoolean(6);
            }
        }

        #endregion
    }
}
