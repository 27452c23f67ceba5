/*
 * Holds a read-only incident summary, built from a reader row by GetROIncident. Fetch reads the
 * row either by column name or by position, and the positions follow GetSelectProperties. After
 * either path, Fetch computes CanClose through GetCanClose, which counts open stages on a fresh
 * connection, so every fetched incident costs one extra database call. As an IReferenceItem, Name
 * returns the incident number, while FullName and FriendlyName return the details text.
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
    public class ROIncident : BacchusReadOnlyBase, IReferenceItem
    {
        #region ROIncident Members

        private string mNumber = string.Empty;
        private string mDetails = string.Empty;
        /// <summary>
        /// The value -1, also used for the owner and audit IDs, marks a value that has not been
        /// fetched.
        /// </summary>
        private int mSourceTypeID = -1;
        private string mSource = string.Empty;
        private string mStatus = string.Empty;
        private int mOwnerPersonID = -1;
        /// <summary>
        /// True only when the open-stage count for this incident is zero.
        /// </summary>
        private bool mCanClose;
        private int mAuditID = -1;

        #endregion

        #region Constructor

        private ROIncident() { }

        #endregion

        #region Properties

        public int AuditID
        {
            get { return mAuditID; }
        }

        public string Number
        {
            get { return mNumber; }
        }

        public string Details
        {
            get { return mDetails; }
        }

        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
        }

        public int SourceTypeID
        {
            get { return mSourceTypeID; }
        }

        public string Source
        {
            get { return mSource; }
        }

        public string Status
        {
            get { return mStatus; }
        }
        
        public bool CanClose
        {
            get { return mCanClose; }
        }
        #endregion
 
        #region IReferenceItem Members

        public string Name
        {
            get
            {
                return this.mNumber;
            }
        }

        public string FullName
        {
            get
            {
                return this.mDetails;
            }
        }

        public bool IsHierarchical
        {
            get
            {
                return false;
            }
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

        #region Methods

        /// <summary>
        /// The order fixes positional indexes 0 to 7; the source type appears twice, once as its ID
        /// and once as its name.
        /// </summary>
        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            QueryBuilder.FieldCollection fields = new QueryBuilder.FieldCollection();
            fields.Add(new QueryBuilder.Field("Incident.ID"));
            fields.Add(new QueryBuilder.Field("Incident.Number"));
            fields.Add(new QueryBuilder.Field("Incident.Details"));
            fields.Add(new QueryBuilder.Field("Incident.IncidentSourceTypeID"));
            fields.Add(new QueryBuilder.Field("Incident.IncidentSourceTypeID.Name"));
            fields.Add(new QueryBuilder.Field("Incident.StatusID.Name"));
            fields.Add(new QueryBuilder.Field("Incident.OwnerPersonID"));
            fields.Add(new QueryBuilder.Field("Incident.AuditID"));

            return fields;
        }

        /// <summary>
        /// Copies number, details, source type, source name, owner and audit ID from another
        /// ROIncident; a null argument or a different type is ignored.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            ROIncident roIncident = (roObject as ROIncident);
            if (roIncident != null)
            {
                this.mNumber = roIncident.Number;
                this.mDetails = roIncident.Details;
                this.mSourceTypeID = roIncident.SourceTypeID;
                this.mSource = roIncident.Source;
                this.mOwnerPersonID = roIncident.OwnerPersonID;
                this.mAuditID = roIncident.AuditID;
            }
        }

        internal static ROIncident GetROIncident(SafeDataReader reader, bool textBased)
		{
			ROIncident incident = new ROIncident();
			incident.Fetch(reader, textBased);

			return incident;
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                this.mNumber = reader.GetString("Number");
                this.mSourceTypeID = reader.GetInt32("IncidentSourceTypeID");
                // Name-based reading expects the source name under the alias
                // IncidentSourceTypeName.
                this.mSource = reader.GetString("IncidentSourceTypeName");
                this.mStatus = reader.GetString("Status");
                this.mOwnerPersonID = reader.GetInt32("OwnerPersonID");
                this.mAuditID = reader.GetInt32("AuditID");
            }
            else
            {
                SetID(reader.GetInt32(0));
                this.mNumber = reader.GetString(1);
                this.mDetails = reader.GetString(2);
                this.mSourceTypeID = reader.GetInt32(3);
                this.mSource = reader.GetString(4);
                this.mStatus = reader.GetString(5);
                this.mOwnerPersonID = reader.GetInt32(6);
                this.mAuditID = reader.GetInt32(7);
            }
            // This sits after both branches so that ID is already set when GetCanClose runs its
            // count query keyed on it.
            mCanClose = GetCanClose();

        }

        /// <summary>
        /// For example, a count of 0 gives true and 2 gives false; the scalar is unboxed straight
        /// to int, so a null result throws.
        /// </summary>
        private bool GetCanClose()
        {
            using (IDbConnection connInner = CreateConnection())
            {
                connInner.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // The stored procedure receives this incident's ID as its only parameter.
                    int incidentCount = (int)helper.ExecuteScalar(connInner, "CountOpenIncidentStages", ID);
                    return (incidentCount == 0);
                }
                finally
                {
                    connInner.Close();
                }

            }
        }
        #endregion


        #region IReferenceItem Members


        public string FriendlyName
        {
            get { return this.FullName; }
        }

        #endregion
    }
}
