/*
 * Represents one batch recorded against an incident, as a child business object whose ID comes
 * from the session and whose parent ID is the incident ID. An instance is built either blank
 * through NewBatch or from a data reader row through GetBatch and Fetch. After that, property
 * setters mark it dirty and raise a notification. During save, the base class calls
 * CheckSimpleRules, AssignServerDefaults and GetParametersCollection to validate it, stamp the
 * creator and build the stored-procedure parameters. CopyValuesTo and GetServerObject let it pull
 * values from, and find, the matching batch under a parent Incident.
 */
using System;
using System.Data;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Threading;
using CSLA;
using System.Security.Principal;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class Batch : BacchusBusinessBase
    {
        /// <summary>
        /// Upper bounds enforced by CheckSimpleRules against the trimmed text. A Number of 201
        /// non-blank characters breaks the rule, while 200 characters plus trailing spaces does
        /// not.
        /// </summary>
        private const int NumberLength = 200;
        private const int StockLocationLength = 200;
		#region Business Methods

        private int mItemCount;
        private int mRejectCount;
        private string mNumber = string.Empty;
        private string mStockLocation = string.Empty;
        /// <summary>
        /// A value of -1 stands for "no lookup selected". Fetch and CopyValuesTo overwrite it.
        /// </summary>
        private int mWorkOrderNumberID = -1;
        private string mWorkOrderNumberDescription = string.Empty;
        private int mCustomerReferenceID = -1;
        private string mCustomerReferenceDescription = string.Empty;
        /// <summary>
        /// Stays -1 until Fetch loads it or AssignServerDefaults fills it from the current
        /// identity. It is sent only on insert.
        /// </summary>
        private int mCreatedByPersonID = -1;

        /// <summary>
        /// Private, so instances come only from NewBatch or GetBatch. The ID set here is replaced
        /// by the stored ID when GetBatch goes on to call Fetch.
        /// </summary>
        private Batch()
        {
            MarkAsChild();
            SetID(CSLAUtils.Session.Session2.NewID);
            RegisterToObjects();
        }

        public int IncidentID { get { return ParentID; } }

        [Visibility(VisibilityTargets.Dialog)]
        public string Number
        {
            get { return mNumber; }
            set
            {
                // Assigning an equal value does nothing, so the object is not marked dirty and no
                // "Number" notification fires.
                if (value != mNumber)
                {
                    mNumber = value;
                    MarkDirtyNotify("Number", mNumber);
                }
            }
        }

        [Visibility(VisibilityTargets.Dialog)]
        public int ItemCount
        {
            get { return mItemCount; }
            set
            {
                if (value != mItemCount)
                {
                    mItemCount = value;
                    MarkDirtyNotify("ItemCount", mItemCount);
                }
            }
        }

        [Visibility(VisibilityTargets.Dialog)]
        public int RejectCount
        {
            get { return mRejectCount; }
            set
            {
                if (value != mRejectCount)
                {
                    mRejectCount = value;
                    MarkDirtyNotify("RejectCount", mRejectCount);
                }
            }
        }

        [Visibility(VisibilityTargets.Dialog)]
        public string StockLocation
        {
            get { return mStockLocation; }
            set
            {
                if (value != mStockLocation)
                {
                    mStockLocation = value;
                    MarkDirtyNotify("StockLocation", mStockLocation);
                }
            }
        }
        /// <summary>
        /// Unlike its neighbours, this ID carries no Visibility attribute. The dialog shows the
        /// description, which SystemKeyField ties back to this ID.
        /// </summary>
        public int WorkOrderNumberID
        {
            get { return mWorkOrderNumberID; }
            set
            {
                if (value != mWorkOrderNumberID)
                {
                    mWorkOrderNumberID = value;
                    MarkDirtyNotify("WorkOrderNumberID", mWorkOrderNumberID);
                }
            }
        }

        /// <summary>
        /// The setter neither marks the object dirty nor notifies. Only WorkOrderNumberID is saved,
        /// and this text is for display.
        /// </summary>
        [Visibility(VisibilityTargets.Dialog)]
        [SystemKeyField("WorkOrderNumberID")]
        public string WorkOrderNumberDescription
        {
            get { return mWorkOrderNumberDescription; }
            set { mWorkOrderNumberDescription = value; }
        }
        /// <summary>
        /// Reduces the description to its final path segment through PathUtilities.GetPathLeaf.
        /// </summary>
        public string WorkOrderNumberName { get { return PathUtilities.GetPathLeaf(WorkOrderNumberDescription); } }

        public int CustomerReferenceID
        {
            get { return mCustomerReferenceID; }
            set
            {
                if (value != mCustomerReferenceID)
                {
                    mCustomerReferenceID = value;
                    MarkDirtyNotify("CustomerReferenceID", mCustomerReferenceID);
                }
            }
        }

        [Visibility(VisibilityTargets.Dialog)]
        [SystemKeyField("CustomerReferenceID")]
        public string CustomerReferenceDescription
        {
            get { return mCustomerReferenceDescription; }
            set { mCustomerReferenceDescription = value; }
        }
        public string CustomerReferenceName { get { return PathUtilities.GetPathLeaf(CustomerReferenceDescription); } }
        #endregion

        #region Data Access

		internal static Batch NewBatch()
		{
			return new Batch();
		}

        /// <summary>
        /// Produces an existing (old) batch from the reader's current row. The caller must already
        /// have advanced the reader with Read.
        /// </summary>
        internal static Batch GetBatch(CSLA.Data.SafeDataReader reader)
        {
            Batch obj = new Batch();
            obj.Fetch(reader);
            return obj;
        }

        /// <summary>
        /// Fetch the data from the specified reader
        /// </summary>
        private void Fetch(CSLA.Data.SafeDataReader reader)
        {
            // These columns replace the constructor's session ID and the default field values. No
            // setter runs, so no dirty notifications are raised.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("IncidentID"));
            mNumber = reader.GetString("Number");
            mItemCount = reader.GetInt32("ItemCount");
            mRejectCount = reader.GetInt32("RejectCount");
            mStockLocation = reader.GetString("StockLocation");
            mWorkOrderNumberID = reader.GetInt32("WorkOrderNumberID");
            mWorkOrderNumberDescription = reader.GetString("WorkOrderNumberDescription");
            mCustomerReferenceID = reader.GetInt32("CustomerReferenceID");
            mCustomerReferenceDescription = reader.GetString("CustomerReferenceDescription");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // Copies up to 8 bytes of the Version column into the VersionString buffer, from
            // offset 0.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            // Marks the object as existing in the database, so a later save updates it rather than
            // inserting it.
            MarkOld();
        }

        /// <summary>
        /// Finds the batch with this ID inside the parent incident's BatchesCollection. With no
        /// parent server object, the result is null.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as Incident).BatchesCollection.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Copies values in the reverse direction to the name: from the given Batch into this
        /// instance. The fields are written directly, so nothing is marked dirty or notified. ID,
        /// parent ID and creator are left untouched, and a non-Batch argument is ignored.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            Batch redefinition = dbObj as Batch;

            if (redefinition != null)
            {
                mNumber = redefinition.Number;
                mItemCount = redefinition.ItemCount;
                mRejectCount = redefinition.RejectCount;
                mStockLocation = redefinition.StockLocation;
                mWorkOrderNumberID = redefinition.WorkOrderNumberID;
                mWorkOrderNumberDescription = redefinition.WorkOrderNumberDescription;
                mCustomerReferenceID = redefinition.CustomerReferenceID;
                mCustomerReferenceDescription = redefinition.CustomerReferenceDescription;
            }
        }

        /// <summary>
        /// Each Assert holds a broken rule while its condition is true, and clears it otherwise.
        /// The rule name, message and property name are passed with it.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            // Build simple rule set
            BrokenRules.Assert("NumberLengthExceeded", string.Format("The length of the Number field has exceeded the maximum length of {0}", NumberLength.ToString()), "Number", mNumber.Trim().Length > NumberLength);
            BrokenRules.Assert("StockLocationLengthExceeded", string.Format("The length of the StockLocation field has exceeded the maximum length of {0}", StockLocationLength.ToString()), "StockLocation", mStockLocation.Trim().Length > StockLocationLength);
            base.CheckSimpleRules();
        }

        /// <summary>
        /// The creator is filled only once, while still -1, so a fetched batch keeps its stored
        /// creator. If the current principal's identity is not a BacchusIdentity, the value stays
        /// -1.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            //Retrieve current user and assign IDs accordingly
            if (mCreatedByPersonID == -1)
            {
                BacchusIdentity identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
                if (identity != null)
                {
                    mCreatedByPersonID = identity.UserID;
                }
            }

            base.AssignServerDefaults();
        }
        /// <summary>
        /// Returns the data as an array of datafactory parameters
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(Common.BusinessBaseUpdateType updateType)
        {
            // Delete uses only the base parameter set. The other branch builds the full list.
            if (updateType == Common.BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                System.Collections.ArrayList p = new System.Collections.ArrayList();
                // A new record has no stored ID yet, so only Modify sends @ID.
                if (updateType == Common.BusinessBaseUpdateType.Modify)
                {
                    p.Add(DataAccess.ConnectionFactory.GetParameter("@ID", ID));
                }

                p.Add(DataAccess.ConnectionFactory.GetParameter("@IncidentID", IncidentID));
                // Text is trimmed before saving, which matches the trimmed length the rules check.
                // The third argument is passed along with the value to GetParameter.
                p.Add(DataAccess.ConnectionFactory.GetParameter("@Number", mNumber.Trim(), string.Empty));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@ItemCount", mItemCount));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@RejectCount", mRejectCount));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@StockLocation", mStockLocation.Trim(), string.Empty));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@WorkOrderNumberID", mWorkOrderNumberID));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@CustomerReferenceID", mCustomerReferenceID));
                // The creator is written only when the row is created, so it is never changed on
                // modify.
                if (updateType == Common.BusinessBaseUpdateType.Insert)
                {
                    p.Add(DataAccess.ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID));
                }
                return (IDataParameter[])p.ToArray(typeof(IDataParameter));
            }
        }

        /// <summary>
        /// Builds a criteria object around the current ID for the base class's use.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        /// <summary>
        /// Deliberately empty, so a refetch request leaves the object unchanged.
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Returns the batch number as the display name, which is empty for a new batch.
        /// </summary>
        public override string FriendlyName
        {
            get { return Number.ToString(); }
        }

        #region Criteria

        /// <summary>
        /// Serializable criteria that carries the batch ID.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria(int id) :
                base(typeof(Batch))
            {
                mID = id;
            }

            public int mID = -1;
        }

        #endregion

        #endregion

    }
}
