/*
 * Represents the link between an incident and one equipment item as a child business object whose
 * descriptive fields are read-only copies. Instances come from three kinds of factory: one makes
 * an empty item, one copies an existing equipment summary, and one reads a data row and marks the
 * object as already stored. Saving writes only the incident and item pair. An insert adds the link
 * row if none exists, a delete removes it by both keys, and the display fields are never written
 * back. The incident's ID is held in the inherited ParentID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentEquipmentItem : BacchusBusinessBase2, IEquipmentItemSummary
    {
        /// <summary>
        /// Display fields copied from the equipment summary or the data row; the public setters
        /// throw, so only the copying constructor and Fetch change them.
        /// </summary>
        private bool mIsArchived;
        private string mNumber = string.Empty;
        private string mDescription = string.Empty;
        private string mEquipmentItemTypeDescription = string.Empty;
        private string mSerialNumber = string.Empty;
        
        #region BusinessBase Methods

        private IncidentEquipmentItem()
            : base()
        {
            // MarkAsChild runs on every construction path, including the copying constructor,
            // which chains here.
            MarkAsChild();
        }

        private IncidentEquipmentItem(IEquipmentItemSummary equipmentItem)
            : this()
        {
            // The link takes the equipment item's own ID, so ID identifies the equipment item
            // rather than a separate row; the parent ID is not set here.
            SetID(equipmentItem.ID);
            
            mNumber = equipmentItem.Number;
            mDescription = equipmentItem.Description;
            mEquipmentItemTypeDescription = equipmentItem.EquipmentItemTypeDescription;
            mSerialNumber = equipmentItem.SerialNumber;
            mIsArchived = equipmentItem.IsArchived;
        }

        #region Public

        /// <summary>
        ///  Returns the Incident ID of which the current object is part
        /// </summary>
        public int IncidentID
        {
            get
            {
                // Fetch sets this from the IncidentID column; an item built from a summary keeps
                // whatever ParentID the base class holds.
                return ParentID;
            }
        }

        public string EquipmentItemTypeDescription
        {
            get
            {
                return mEquipmentItemTypeDescription;
            }
        }

        public string Number
        {
            get
            {
                return mNumber;
            }
            set
            {
                // Assigning through this or any of the other summary setters throws
                // NotSupportedException, so the fields are read-only after construction.
                throw new NotSupportedException();
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string SerialNumber
        {
            get
            {
                return mSerialNumber;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsArchived
        {
            get
            {
                return mIsArchived;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Factory method to create a new instance of the <see cref="IncidentEquipmentItem"/> class.
        /// </summary>
        /// <returns>A new instance of the <see cref="IncidentEquipmentItem"/> class.</returns>
        public static IncidentEquipmentItem CreateIncidentEquipmentItem()
        {
            return new IncidentEquipmentItem();
        }

        #endregion

        #region Internal

        /// <summary>
        /// Factory method to create a new instance of the <see cref="IncidentEquipmentItem"/> class.
        /// </summary>
        /// <returns>A new instance of the <see cref="IncidentEquipmentItem"/> class.</returns>
        internal static IncidentEquipmentItem NewIncidentEquipmentItem()
        {
            return new IncidentEquipmentItem();
        }

        internal static IncidentEquipmentItem NewIncidentEquipmentItem(IEquipmentItemSummary equipmentItem)
        {
            // Copies the summary's ID and display fields into a new child item;
            // IncidentEquipmentItemsCollection.Add builds its entries this way.
            return new IncidentEquipmentItem(equipmentItem);
        }

        /// <summary>
        /// Factory method to fetch an existing business object from a <see cref="SafeDataReader"/>
        /// </summary>
        /// <param name="reader">A <see cref="SafeDataReader"/> from which to retrieve the data of the business object</param>
        /// <returns>An instance of the specified business object</returns>
        internal static IncidentEquipmentItem GetIncidentEquipmentItem(SafeDataReader reader)
        {
            IncidentEquipmentItem returnObj = new IncidentEquipmentItem();
            returnObj.Fetch(reader);
            return returnObj;
        }

        #endregion

        #endregion

        #region DataPortal Methods

        private void Fetch(SafeDataReader reader)
        {
            // Column names must match the result set of the fetch procedure; ItemID becomes the
            // object ID and IncidentID the parent ID.
            SetID(reader.GetInt32("ItemID"));
            SetParentID(reader.GetInt32("IncidentID"));

            mNumber = reader.GetString("Number");
            mDescription = reader.GetString("Description");
            mEquipmentItemTypeDescription = reader.GetString("EquipmentItemTypeDescription");
            mSerialNumber = reader.GetString("SerialNumber");
            mIsArchived = reader.GetBoolean("IsArchived");

            // Marks the object as already in the database, so a later save does not treat it as
            // new.
            MarkOld();
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds this item's counterpart in the parent incident's EquipmentItems by ID; returns
            // null when there is no parent object.
            return (parentServerObject == null) ? null : (BacchusBusinessBase)(parentServerObject as Incident).EquipmentItems.ItemByID(ID);
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Insert-or-ignore: the count of existing links for (IncidentID, ID) decides whether a
            // row is added. If the count is 1, nothing is written, so saving an existing item
            // changes nothing in the database.
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountIncidentEquipmentItems", IncidentID, ID);
            if (count == 0)
            {
                helper.ExecuteScalar(args.Transaction, "InsertNewIncidentEquipmentItem", IncidentID, ID);
            }
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Deletes by the same two keys used for the existence check.
            helper.ExecuteNonQuery(args.Transaction, "DeleteIncidentEquipmentItemByPK", IncidentID, ID);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList parameters = new ArrayList();

            // Only the two keys are sent; no display field is passed.
            parameters.Add(ConnectionFactory.GetParameter("@IncidentID", IncidentID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@EquipmentItemID", ID, -1, "Sql"));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        protected override CriteriaBase NewCriteria()
        {
            // The criteria identify the link by incident and item together.
            return new Criteria(IncidentID, ID);
        }

        #endregion // DataPortal Methods

        protected override void ReFetch()
        {
        }

        public override string FriendlyName
        {
            get
            {
                // Number is already a string; an item that was never filled returns the empty
                // string.
                return Number.ToString();
            }
        }

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Both keys stay -1 until the constructor sets them.
            /// </summary>
            public int mIncidentID = -1;
            public int mID = -1;

            public Criteria(int incidentID, int id)
                : base(typeof(IncidentEquipmentItem))
            {
                mIncidentID = incidentID;
                mID = id;
            }
        }

        #endregion
    }
}
