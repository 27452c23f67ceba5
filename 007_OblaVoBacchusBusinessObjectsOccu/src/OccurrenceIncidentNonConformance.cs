/*
 * Holds an occurrence stage's link to a non-conformance incident, together with a copy of the
 * incident's number, details, status, raising party, raised date and version. Instances are built
 * in one of three ways. From an ROIncident they get a fresh local ID. From any business object,
 * CopyValues reads the values by reflection and the object is then marked old. From a data reader,
 * Fetch loads them and marks the object old. Saving an insert writes only the stage/incident link
 * row and takes back its identity. A delete removes either that link row or, after
 * DeleteFinding(true) on an incident with no audit, the incident itself. An insert, and a delete
 * that leaves the object valid, both report the incident key to the parent collection as updated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessObjectAuditLogger = OblaVo.Bacchus.BusinessObjects.Core.BusinessObjectAuditLogger;
using ReferenceChecker = OblaVo.Bacchus.BusinessObjects.Core.ReferenceChecker;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using System.Collections.ObjectModel;
using System.Data;
using Csla.Data;
using Velnozo.SQL.Bacchus;
using Csla;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using System.Reflection;
using Velnozo.SQL;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// NonConformance class
    /// </summary>
    [Serializable]
    [ChildOf("OccurrenceIncidentStage")]

    public class OccurrenceIncidentNonConformance : OccurrenceIncidentFinding
    {
        /// <summary>
        /// Set by DeleteFinding and read by DoDeleteUpdate to choose between deleting the incident
        /// itself and deleting only the stage link row.
        /// </summary>
        private bool mDeleteNonConformance;
        /// <summary>
        /// CopyValues looks up these property names on the related object by reflection. Fetch also
        /// reads the Number, Details, StatusID, RaisingPersonName, RaisedDate and OwnerPersonID
        /// names as reader columns; its other columns are named inline.
        /// </summary>
        private const string NumberFieldName = "Number";
        private const string DetailsFieldName = "Details";
        private const string StatusFieldName = "StatusName";
        private const string StatusIDFieldName = "StatusID";
        private const string RaisedDateFieldName = "RaisedDate";
        private const string RaisingCustomerPathFieldName = "RaisingCustomerPath";
        private const string RaisingContactFieldName = "RaisingContactName";
        private const string RaisingPersonFieldName = "RaisingPersonName";
        private const string VersionFieldName = "VersionString";
        /// <summary>
        /// This holds a property name, not an ID. When the related object exposes a property with
        /// this name, CopyValues uses its value as this finding's ID.
        /// </summary>
        private const string NonConformanceIncidentStageID = "NonConformanceIncidentStageID";
        private const string NonConformanceIncidentOwnerPersonIDFieldName = "OwnerPersonID";

        /// <summary>
        /// Number
        /// </summary>
        private string mNumber = string.Empty;

        /// <summary>
        /// Status
        /// </summary>
        private string mStatus = string.Empty;

        /// <summary>
        /// StatusID
        /// </summary>
        private int mStatusID = -1;

        /// <summary>
        /// Details
        /// </summary>
        private string mDescription = string.Empty;

        /// <summary>
        /// RaisedDate
        /// </summary>
        private SmartDate mRaisedDate = new SmartDate(true);

        /// <summary>
        /// RaisingPersonName
        /// </summary>
        private string mRaisingPersonName = string.Empty;

        /// <summary>
        /// CustomerDescription
        /// </summary>
        private string mRaisingCustomerDescription = string.Empty;

        /// <summary>
        /// ID of the incident this finding points to; it stays -1 until the ROIncident constructor,
        /// CopyValues or Fetch sets it. It is the key for the insert, the incident delete, the
        /// reference check and the updated-object notices.
        /// </summary>
        private int mNonConformanceID = -1;
        /// <summary>
        /// Stays -1 unless the ROIncident constructor or Fetch supplies a value; a requested
        /// incident delete runs only while it is -1.
        /// </summary>
        private int mAuditID = -1;

        #region Properties

        /// <summary>
        /// Get a value indicating the type name of the Finding
        /// </summary>
        public override string Type
        {
            get { return Strings.SNonConformanceFindingType; }
        }

        /// <summary>
        /// Get the non conformance number
        /// </summary>
        public override string FindingNumber
        {
            get { return mNumber; }
        }

        /// <summary>
        /// Status
        /// </summary>
        public override string Status
        {
            get { return mStatus; }
        }

        /// <summary>
        /// Status ID
        /// </summary>
        [ReferenceTypeName("IncidentStatus")]
        public int StatusID
        {
            get { return mStatusID; }
        }

        /// <summary>
        /// Get the Audit ID.
        /// </summary>
        public int AuditID
        {
            get { return mAuditID; }
        }

        /// <summary>
        /// Get the non conformance description
        /// </summary>
        public override string Description
        {
            get { return mDescription; }
            // The setter discards the value, so the description changes only through the
            // constructor, CopyValues, CopyValuesFrom or Fetch.
            set { }
        }

        /// <summary>
        /// Gets the type of Finding
        /// </summary>
        public override FindingType FindingType
        {
            get
            {
                return FindingType.NonConformance;
            }
        }

        /// <summary>
        /// Gets a value indicating the friendly name to use in data listing.
        /// </summary>
        public override string FriendlyName
        {
            get { return mNumber; }
        }

        public override string DisplayValue
        {
            get { return FriendlyName; }
        }

        /// <summary>
        /// Get a value indicating should delete the non conformance record
        /// </summary>
        public bool DeleteNonConformanceRecord
        {
            get { return mDeleteNonConformance; }
        }

        /// <summary>
        /// Gets the entity that raised the non-conformance
        /// </summary>
        public override string RaisedBy
        {
            get
            {
                // A non-empty customer description means the party was external, so the result
                // combines it with the name and a semicolon.
                if (!string.IsNullOrEmpty(mRaisingCustomerDescription))
                {
                    // Example: customer description "North depot" and name "Site lead" give "North
                    // depot;Site lead".
                    return string.Format("{0};{1}", mRaisingCustomerDescription, mRaisingPersonName);
                }
                return mRaisingPersonName;
            }
        }

        /// <summary>
        /// Get the raised date of the non conformance
        /// </summary>
        public override DateTime RaisedDateTime
        {
            // The SmartDate was created with emptyIsMin true, so an unset raised date returns
            // DateTime.MinValue.
            get { return mRaisedDate.Date; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removing the finding from its parent collection only schedules the delete. When the
        /// removal is saved, DoDeleteUpdate reads the flag stored here to decide whether to remove
        /// the incident record as well as the link.
        /// </summary>
        public void DeleteFinding(bool deleteNC)
        {
            mDeleteNonConformance = deleteNC;
            ParentCollection.Remove(this);
        }

        #endregion

        #region Factory Methods and Constructors

        /// <summary>
        /// Every factory and constructor path runs this, so each instance is marked as a child
        /// object.
        /// </summary>
        private OccurrenceIncidentNonConformance()
        {
            MarkAsChild();
        }

        private OccurrenceIncidentNonConformance(ROIncident incident)
            : this()
        {
            // This path takes a new local ID and copies only owner, number, status, details and
            // audit from the incident. StatusID, the raised date and the raising names keep their
            // defaults (-1 and empty).
            SetID(NewID);
            mNonConformanceID = incident.ID;

            NonConformanceOwnerPersonID = incident.OwnerPersonID;
            mNumber = incident.Number;
            mStatus = incident.Status;
            mDescription = incident.Details;
            mAuditID = incident.AuditID;
        }

        [ReferenceTypeName("Incident")]
        public int NonConformanceID
        {
            get { return mNonConformanceID; }
        }

        public int NonConformanceOwnerPersonID
        {
            get;
            private set;
        }

        /// <summary>
        /// Values from a finding of any other type are ignored; a non-conformance source is passed
        /// to the typed overload.
        /// </summary>
        protected override void CopyValuesFrom(OccurrenceIncidentFinding dbObj)
        {
            if (!(dbObj is OccurrenceIncidentNonConformance))
            {
                return;
            }

            CopyValuesFrom((OccurrenceIncidentNonConformance)dbObj);
        }
        /// <summary>
        /// Get the values from the specified non conformance to populate the members of this instance.
        /// </summary>
        /// <param name="nonConformance"></param>
        internal void CopyValuesFrom(OccurrenceIncidentNonConformance nonConformance)
        {
            // Copies the display values and the version, reading private fields of the other
            // instance. NonConformanceID, AuditID, the owner and the ID are not copied.
            mNumber = nonConformance.FindingNumber;
            mDescription = nonConformance.Description;
            mStatus = nonConformance.Status;
            mStatusID = nonConformance.StatusID;
            mRaisedDate.Text = nonConformance.mRaisedDate.Text;
            mRaisingCustomerDescription = nonConformance.mRaisingCustomerDescription;
            mRaisingPersonName = nonConformance.mRaisingPersonName;
            VersionString = nonConformance.VersionString;
        }

        /// <summary>
        /// Each value is optional: if the related type has no property with the expected name, the
        /// field keeps its current value. Int-typed values are unboxed directly and the date and
        /// names are cast directly, so those properties must have exactly those types.
        /// </summary>
        internal void CopyValues(BacchusBusinessBase relatedNonConformance)
        {
            mNonConformanceID = relatedNonConformance.ID;

            Type relatedNonConformanceType = relatedNonConformance.GetType();

            PropertyInfo relatedProperty = relatedNonConformanceType.GetProperty(OccurrenceIncidentNonConformance.NonConformanceIncidentStageID);
            if (relatedProperty != null)
            {
                // Without this property the private constructor leaves the ID unset.
                SetID((int)relatedProperty.GetValue(relatedNonConformance, null));
            }

            // Values that are duplicated on the incident - number etc

            relatedProperty = relatedNonConformanceType.GetProperty(NumberFieldName);
            if (relatedProperty != null)
            {
                mNumber = relatedProperty.GetValue(relatedNonConformance, null) as string;
            }

            relatedProperty = relatedNonConformanceType.GetProperty(DetailsFieldName);
            if (relatedProperty != null)
            {
                mDescription = relatedProperty.GetValue(relatedNonConformance, null) as string;
            }

            relatedProperty = relatedNonConformanceType.GetProperty(StatusFieldName);
            if (relatedProperty != null)
            {
                mStatus = relatedProperty.GetValue(relatedNonConformance, null) as string;
            }

            relatedProperty = relatedNonConformanceType.GetProperty(StatusIDFieldName);
            if (relatedProperty != null)
            {
                mStatusID = (int) relatedProperty.GetValue(relatedNonConformance, null);
            }

            relatedProperty = relatedNonConformanceType.GetProperty(RaisedDateFieldName);
            if (relatedProperty != null)
            {
                mRaisedDate.Text = (string)relatedProperty.GetValue(relatedNonConformance, null);
            }

            relatedProperty = relatedNonConformanceType.GetProperty(OccurrenceIncidentNonConformance.NonConformanceIncidentOwnerPersonIDFieldName);
            if (relatedProperty != null)
            {
                NonConformanceOwnerPersonID = (int)relatedProperty.GetValue(relatedNonConformance, null);
            }

            relatedProperty = relatedNonConformanceType.GetProperty(RaisingCustomerPathFieldName);
            if (relatedProperty != null)
            {
                mRaisingCustomerDescription = (string)relatedProperty.GetValue(relatedNonConformance, null);
            }

            // The customer path read above decides which name to take. A non-empty path takes the
            // contact name; an empty one takes the raising person's name.
            if (!string.IsNullOrEmpty(mRaisingCustomerDescription))
            {
                // External
                relatedProperty = relatedNonConformanceType.GetProperty(RaisingContactFieldName);
            }
            else
            {
                // Internal
                relatedProperty = relatedNonConformanceType.GetProperty(RaisingPersonFieldName);
            }

            if (relatedProperty != null)
            {
                mRaisingPersonName = (string)relatedProperty.GetValue(relatedNonConformance, null);
            }

            // Incident version...
            relatedProperty = relatedNonConformanceType.GetProperty(VersionFieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            if (relatedProperty != null)
            {
                VersionString = (byte[])relatedProperty.GetValue(relatedNonConformance, null);
            }
        }

        /// <summary>
        /// MarkOld flags the copy as an already stored record rather than a new one to insert.
        /// </summary>
        internal static OccurrenceIncidentNonConformance NewOccurrenceIncidentNonConformance(BacchusBusinessBase incident)
        {
            OccurrenceIncidentNonConformance occurrenceIncidentNonConformance = new OccurrenceIncidentNonConformance();
            occurrenceIncidentNonConformance.CopyValues(incident);
            occurrenceIncidentNonConformance.MarkOld();
            return occurrenceIncidentNonConformance;
        }

        /// <summary>
        /// Unlike the overload above, this object is left new.
        /// </summary>
        internal static OccurrenceIncidentNonConformance NewOccurrenceIncidentNonConformance(ROIncident incident)
        {
            return new OccurrenceIncidentNonConformance(incident);
        }

        internal static OccurrenceIncidentNonConformance GetOccurrenceIncidentNonConformance(SafeDataReader reader)
        {
            OccurrenceIncidentNonConformance occurrenceIncidentNonConformance = new OccurrenceIncidentNonConformance();
            occurrenceIncidentNonConformance.Fetch(reader);

            return occurrenceIncidentNonConformance;
        }
        /// <summary>
        /// Loads a OccurrenceIncidentStageNonConformance object from the database.
        /// </summary>
        /// <param name="reader">Safe reader from which object members are to be loaded</param>
        private void Fetch(SafeDataReader reader)
        {
            // ID is the link row's key, and StageID becomes the parent ID that GetServerObject
            // uses to find the stage.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("StageID"));
            mNonConformanceID = reader.GetInt32("NonConformanceID");
            NonConformanceOwnerPersonID = (reader.GetInt32(NonConformanceIncidentOwnerPersonIDFieldName));
            mDescription = reader.GetString(DetailsFieldName);
            mNumber = reader.GetString(NumberFieldName);
            mStatus = reader.GetString("Status");
            mStatusID = reader.GetInt32(StatusIDFieldName);
            mRaisingCustomerDescription = reader.GetString("CustomerDescription");
            mRaisingPersonName = reader.GetString(RaisingPersonFieldName);
            mRaisedDate = reader.GetSmartDate(RaisedDateFieldName, true);
            mAuditID = reader.GetInt32("AuditID");

            // Copies up to 8 version bytes into the existing VersionString array, so that array
            // must already have room for 8.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            MarkOld();
        }

        #endregion

        #region Update

        /// <summary>
        /// Insert ReferenceObject object
        /// </summary>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            // the data access doesn't matter here - we're just inserting an identity into the database...
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            // ParentID is the stage and NonConformanceID the incident; together they form the link
            // row the procedure inserts.
            parameters.Add(ConnectionFactory.GetParameter("StageID", ParentID, -1));
            parameters.Add(ConnectionFactory.GetParameter("NonConformanceID", NonConformanceID, -1));

            // The scalar result is taken as the new link identity. When it is null the ID keeps
            // its earlier value, and a non-int result would fail the cast.
            object res = DatabaseHelper.ExecuteScalar("InsertNewNonConformanceOccurrenceIncidentStage", parameters, ConnectionID);
            if (res != null)
            {
                SetID((int)res);
            }

            // The incident is reported as updated so that the parent collection knows the
            // incident's occurrence links changed.
            ParentCollection.AddUpdatedObject(new UpdatedObject { TypeName = "Incident", Key = NonConformanceID });
        }

        #endregion

        #region Delete

        /// <summary>
        /// Delete the current OccurrenceIncidentNonConformance record from the database.
        /// </summary>
        protected override void DoDeleteUpdate(UpdateEventArgs args)
        {
            // The incident itself is deleted only when DeleteFinding(true) was called and the
            // finding has no audit (AuditID -1). Otherwise only the link row is removed by its ID.
            if (DeleteNonConformanceRecord && mAuditID == -1)
            {
                DeleteNonConformance();
            }
            else
            {
                DatabaseHelper.ExecuteNonQuery("DeleteOccurrenceIncidentStageNonConformanceByPK", ConnectionFactory.GetParameter("ID", ID, -1), ConnectionID);
            }

            // DeleteNonConformance adds a broken rule when the incident is still referenced,
            // making the object invalid. In that case the incident is not reported as updated.
            if (IsValid)
            {
                ParentCollection.AddUpdatedObject(new UpdatedObject { TypeName = "Incident", Key = NonConformanceID });
            }
        }

        internal void DeleteNonConformance()
        {
            ReferenceChecker referenceChecker = new ReferenceChecker();
            // References held by the excluded tables are ignored. Any other reference to the
            // incident blocks the delete and records an error rule carrying the finding number.
            if (referenceChecker.FlatItemHasReferences("Incident", GetExcludedReferences(), NonConformanceID))
            {
                ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("NonConformance", String.Format(Strings.SNonConformanceReferenced, FindingNumber)));
            }
            else
            {
                // The logger uses the current user's connection. A transaction is opened and
                // committed only when auditing is installed, but any exception triggers a rollback
                // call and is then rethrown.
                BusinessObjectAuditLogger auditLog = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());

                try
                {
                    if (auditLog.Installed)
                    {
                        auditLog.BeginTransaction();
                    }

                    // FlatItem has no references other than occurrence so just delete the nonconformance...
                    DatabaseHelper.ExecuteNonQuery("DeleteIncidentWithOccurrenceByPK", ConnectionFactory.GetParameter("ID", NonConformanceID, -1), ConnectionID);

                    if (auditLog.Installed)
                    {
                        // This finding is passed twice to the log entry, with the friendly name
                        // (the number) as its label.
                        auditLog.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(), -1, ModuleKey.NonConformance, FriendlyName, SecurableObjectType.NonConformance, this, this, null);
                        auditLog.CommitTransaction();
                    }
                }
                catch (Exception ex)
                {
                    auditLog.RollbackTransaction();

                    throw;
                }
            }
        }

        /// <summary>
        /// Reference names that DeleteNonConformance does not count when checking whether the
        /// incident can be deleted.
        /// </summary>
        private string[] GetExcludedReferences()
        {
            return new string[]
                {
                    "Batch",
                    "IncidentAttachment",
                    "IncidentEquipmentItem",
                    "IncidentNote",
                    "IncidentStage",
                    "IncidentFolderIncident",
                    "OccurrenceIncidentNonConformance",
                    "OccurrenceIncidentStageNonConformance"
                };
        }

        /// <summary>
        /// Dont Refetch - its just too much data and time for nothing
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Get the child object in the server object heirarchy
        /// </summary>
        /// <param name="parentServerObject"></param>
        /// <returns></returns>
        protected override OccurrenceIncidentFinding GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // When given the whole incident, the code first descends to the stage whose ID matches
            // ParentID, so both incident and stage parents are accepted.
            if (parentServerObject is OccurrenceIncident)
            {
                parentServerObject = ((OccurrenceIncident)parentServerObject).Stages.ItemByID(ParentID);
            }

            if (parentServerObject != null)
            {
                // Searches the stage's findings by this ID, restricted to non-conformances. When
                // no matching stage exists, the method returns null.
                return (parentServerObject as OccurrenceIncidentStage).Findings.FindingByID(ID, FindingType.NonConformance);
            }

            return null;
        }

        /// <summary>
        /// Always -1; the setter discards the value, and RaisedBy exposes names instead.
        /// </summary>
        public override int RaisedByPersonID { get { return -1; } set { } }
        #endregion

    }
}
