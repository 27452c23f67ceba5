using System;
using System.Collections;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
#pragma warning disable 612, 618
    /// <summary>
    /// Defines the audit incident finding entity
    /// </summary>
    [Serializable()]
    public class AuditIncidentFinding : BacchusBusinessBase, IFinding
    {
        #region Private variables

        // Standard fields
        private string mNumber = string.Empty;
        private string mDetails = string.Empty;
        private string mStatus = string.Empty;
        private int mStatusID = -1;
        private bool mCanClose = false;
        private int mOwnerPersonID = -1;
        private int mOccurrenceIncidentID = -1;
        private string mRaisedFromQuestion = string.Empty;
        private int mRaisedFromQuestionID = -1;
        private SmartDate mTargetDate = new SmartDate(true);
        private int mAuditID = -1;
        private bool mDeleteIncident = false;

        // Extended fields
        private string mIncidentSourceTypePath
            , mAuditTitle
            , mOwnerPersonName
            , mRecordedByPersonName
            , mRaisingName
            , mRaisingPersonName
            , mRaisingCustomerPath
            , mRaisingContactName
            , mRaisedAgainstName
            , mRaisedAgainstDepartmentPath
            , mRaisedAgainstSupplierPath
            , mRaisedAgainstPersonName
            , mRaisedAgainstAreaOfStandardPath
            , mRaisedAgainstProcessDescription
            , mRaisedAgainstRevisionTitle
            , mClosedByPersonName
            , mRootCausePath
            , mResolutionPath
            , mStatusName
            , mSeverityName
            , mFaultCategoryPath
            , mRaisedAgainstProductServiceDescription
            , mCurrencyName
            , mCurrencySymbol
            , mDurationUnitName
            , mKeywords
            , mUserDefinedField1Path
            , mUserDefinedField2Path
            , mUserDefinedField5PersonName
            , mUserDefinedField6PersonName
            , mUserDefinedField7
            , mUserDefinedField8
            ;
        private decimal mCost1
            , mCost2
            , mCost3
            , mCost4
            , mCost5
            , mTotalCost
            ;
        private int mTime1
            , mTime2
            , mTime3
            , mTime4
            , mTime5
            , mTotalTime
            ;
        private SmartDate mUserDefinedField4;
        private SmartDate mUserDefinedField3;
        private SmartDate mRaisedDate;
        private SmartDate mClosedDate;

        // Constants
        private const string NumberFieldName = "Number";
        private const string DetailsFieldName = "Details";
        private const string StatusFieldName = "StatusName";
        private const string StatusIDFieldName = "StatusID";
        private const string CanCloseFieldName = "CanClose";
        private const string OwnerPersonIDFieldName = "OwnerPersonID";
        private const string TargetDateFieldName = "TargetDate";
        private const string fnIncidentSourceTypePath = "IncidentSourceTypePath";
        private const string fnAuditTitle = "AuditTitle";
        private const string fnOwnerPersonName = "OwnerPersonName";
        private const string fnRecordedByPersonName = "RecordedByPersonName";
        private const string fnRaisingName = "RaisingName";
        private const string fnRaisingPersonName = "RaisingPersonName";
        private const string fnRaisingCustomerPath = "RaisingCustomerPath";
        private const string fnRaisingContactName = "RaisingContactName";
        private const string fnRaisedAgainstName = "RaisedAgainstName";
        private const string fnRaisedAgainstDepartmentPath = "RaisedAgainstDepartmentPath";
        private const string fnRaisedAgainstSupplierPath = "RaisedAgainstSupplierPath";
        private const string fnRaisedAgainstPersonName = "RaisedAgainstPersonName";
        private const string fnRaisedAgainstAreaOfStandardPath = "RaisedAgainstAreaOfStandardPath";
        private const string fnRaisedAgainstProcessDescription = "RaisedAgainstProcessDescription";
        private const string fnRaisedAgainstRevisionTitle = "RaisedAgainstRevisionTitle";
        private const string fnNumber = "Number";
        private const string fnRaisedDate = "RaisedDate";
        private const string fnClosedDate = "ClosedDate";
        private const string fnClosedByPersonName = "ClosedByPersonName";
        private const string fnDetails = "Details";
        private const string fnRootCausePath = "RootCausePath";
        private const string fnResolutionPath = "ResolutionPath";
        private const string fnStatusName = "StatusName";
        private const string fnSeverityName = "SeverityName";
        private const string fnFaultCategoryPath = "FaultCategoryPath";
        private const string fnRaisedAgainstProductServiceDescription = "RaisedAgainstProductServiceDescription";
        private const string fnCurrencyName = "CurrencyName";
        private const string fnCurrencySymbol = "CurrencySymbol";
        private const string fnCost1 = "Cost1";
        private const string fnCost2 = "Cost2";
        private const string fnCost3 = "Cost3";
        private const string fnCost4 = "Cost4";
        private const string fnCost5 = "Cost5";
        private const string fnTotalCost = "TotalCost";
        private const string fnDurationUnitName = "DurationUnitName";
        private const string fnTime1 = "Time1";
        private const string fnTime2 = "Time2";
        private const string fnTime3 = "Time3";
        private const string fnTime4 = "Time4";
        private const string fnTime5 = "Time5";
        private const string fnTotalTime = "TotalTime";
        private const string fnKeywords = "Keywords";
        private const string fnUserDefinedField1Path = "UserDefinedField1Path";
        private const string fnUserDefinedField2Path = "UserDefinedField2Path";
        private const string fnUserDefinedField3 = "UserDefinedField3";
        private const string fnUserDefinedField4 = "UserDefinedField4";
        private const string fnUserDefinedField5PersonName = "UserDefinedField5PersonName";
        private const string fnUserDefinedField6PersonName = "UserDefinedField6PersonName";
        private const string fnUserDefinedField7 = "UserDefinedField7";
        private const string fnUserDefinedField8 = "UserDefinedField8";
        private const string fnRaisedFromQuestionID = "RaisedFromQuestionID";
        private const string fnRaisedFromQuestion = "RaisedFromQuestionText";

        #endregion

        #region Construction

        // hidden in order to force use of factory methods.
        private AuditIncidentFinding()
        {
            // Every finding is a child object saved through its parent audit's findings
            // collection, never on its own.
            MarkAsChild();
        }

        // hidden in order to force use of factory methods.
        private AuditIncidentFinding(ROIncident incident) : this()
        {
            SetID(incident.ID);
            mNumber = incident.Number;
            mDetails = incident.Details;
            mStatus = incident.Status;
            mCanClose = incident.CanClose;
            mOwnerPersonID = incident.OwnerPersonID;
        }

        /// <summary>
        /// Gets an IFinding typed value that identifies the type of the audit finding that this object represents
        /// (always AuditFindingType.Incident)
        /// </summary>
        public AuditFindingType AuditFindingType
        {
            get { return AuditFindingType.Incident; }
        }

        /// <summary>
        /// Gets a string that indicates the type of finding this object represents (in this case, Incident)
        /// </summary>
        public string Type
        {
            get { return Strings.GetResourceString("IncidentTypeLabel"); }
        }

        /// <summary>
        /// Gets the ID of the incident associated with the non conformance identified by the ID property
        /// </summary>
        public int OccurrenceIncidentID
        {
            get { return mOccurrenceIncidentID; }
        }

        /// <summary>
        /// Gets the number of the incident that this object references
        /// </summary>
        public string Number
        {
            get { return mNumber; }
        }

        /// <summary>
        /// Gets the details of the incident that this object references
        /// </summary>
        public string Details
        {
            get { return mDetails; }
        }

        /// <summary>
        /// Gets the text of the incident status that this object references
        /// </summary>
        public string Status
        {
            get { return mStatus; }
        }

        /// <summary>
        /// Gets a boolean indicating whether the incident that this object references is ready to be closed
        /// (that is, no Incident Stages are currently open)
        /// </summary>
        public bool CanClose
        {
            get { return mCanClose; }
        }

        /// <summary>
        /// Gets the text of the question that is answered by the audit that the incident that this object references
        /// was raised from (if the incident was raised from an audit, and if the audit was associated with either 
        /// a generic checklist or an Auditor's Checklist based on a generic checklist)
        /// </summary>
        public string RaisedFromQuestion
        {
            get { return mRaisedFromQuestion; }
        }

        /// <summary>
        /// Gets the ID of the question that is answered by the audit that the incident that this object references
        /// was raised from (if the incident was raised from an audit, and if the audit was associated with either 
        /// a generic checklist or an Auditor's Checklist based on a generic checklist)
        /// </summary>
        public int RaisedFromQuestionID
        {
            get { return mRaisedFromQuestionID; }
        }

        /// <summary>
        /// <see cref="M:OblaVo.Bacchus.BusinessObjects.Audits.IFinding"/>
        /// </summary>
        public void Detach()
        {
            // Clearing the question link before removal means a detached finding no longer points
            // to the checklist question it was raised from.
            mRaisedFromQuestionID = -1;
            mRaisedFromQuestion = string.Empty;
            RemoveFromCollection();
        }

        /// <summary>
        /// Marks this finding object for deletion
        /// </summary>
        public void DeleteFinding()
        {
            DeleteFinding(true);
        }

        /// <summary>
        /// Deleting the incident itself is the default; pass false to remove only the link, and
        /// DoDeleteUpdate then detaches the incident from the audit instead.
        /// </summary>
        public void DeleteFinding(bool deleteIncident)
        {
            RemoveFromCollection();
            mDeleteIncident = deleteIncident;
        }

        /// <summary>
        /// Gets the ID of the status of the incident that this object references
        /// </summary>
        public int StatusID
        {
            get { return mStatusID; }
        }

        public bool DeleteIncident
        {
            get { return mDeleteIncident; }
            set { mDeleteIncident = value; }
        }

        /// <summary>
        /// Gets the ID of the owner of the incident that this object references
        /// </summary>
        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
        }

        /// <summary>
        /// Gets the date by which the incident that this object references should be investigated
        /// </summary>
        public string TargetDate
        {
            get { DateFormat.ApplyFormat(mTargetDate); return mTargetDate.Text; }
        }

        /// <summary>
        /// Gets the path of the Incident Source associated with the incident that this object references, 
        /// if any (also contains the Customer Defined Field 1 value for some user-defined categories)
        /// </summary>
        public string IncidentSourceTypePath
        {
            get { return mIncidentSourceTypePath; }
        }

        /// <summary>
        /// Gets the title of the audit that relates to the incident that this object references,
        /// if the incident was raised from an audit
        /// </summary>
        public string AuditTitle
        {
            get { return mAuditTitle; }
        }

        /// <summary>
        /// Gets the name of the person that owns the incident that this object references
        /// </summary>
        public string OwnerPersonName
        {
            get { return mOwnerPersonName; }
        }

        /// <summary>
        /// Gets the name of the person that recorded the incident that this object references
        /// </summary>
        public string RecordedByPersonName
        {
            get { return mRecordedByPersonName; }
        }

        /// <summary>
        /// Gets the name of the incident raising organisation for the incident that this object references
        /// </summary>
        public string RaisingName
        {
            get { return mRaisingName; }
        }

        /// <summary>
        /// Gets the name of the person that raised the incident that this object references, or an empty
        /// string if no person is associated with the incident
        /// </summary>
        public string RaisingPersonName
        {
            get { return mRaisingPersonName; }
        }

        /// <summary>
        /// Gets the path of the customer that raised the incident that this object references, or an empty
        /// string if no customer is associated with the incident
        /// </summary>
        public string RaisingCustomerPath
        {
            get { return mRaisingCustomerPath; }
        }

        /// <summary>
        /// Gets the contact name for the raising source of the incident that this object references, or an empty
        /// string if the incident was raised internally.
        /// </summary>
        public string RaisingContactName
        {
            get { return mRaisingContactName; }
        }

        /// <summary>
        /// Gets the name of the raised against organisational unit (department or supplier) or an empty
        /// string if the incident was raised internally.
        /// </summary>
        public string RaisedAgainst
        {
            // When a supplier is set, the result is the supplier path and person name joined by a
            // semicolon, e.g. "Acme;Jo Smith"; otherwise it is the department path, which may be
            // empty.
            get { if (!string.IsNullOrWhiteSpace(RaisedAgainstSupplierPath)) { return string.Format("{0};{1}", RaisedAgainstSupplierPath, RaisedAgainstPersonName); } 
                return RaisedAgainstDepartmentPath; }
        }

        /// <summary>
        /// Gets the name of the raised against organisational unit (department or supplier) or an empty
        /// string if the incident was raised internally.
        /// </summary>
        public string RaisedAgainstName
        {
            get { return mRaisedAgainstName; }
        }

        /// <summary>
        /// Gets the path of the raised against department for the incident that this object references, 
        /// or an empty string if no department is associated with the incident
        /// </summary>
        public string RaisedAgainstDepartmentPath
        {
            get { return mRaisedAgainstDepartmentPath; }
        }

        /// <summary>
        /// Gets the supplier path of the raised against supplier for the incident that this object references, 
        /// or an empty string if no supplier is associated with the incident.
        /// </summary>
        public string RaisedAgainstSupplierPath
        {
            get { return mRaisedAgainstSupplierPath; }
        }

        /// <summary>
        /// Gets the name of the raised against person for the incident that this object references, 
        /// or an empty string if no person is associated with the incident
        /// </summary>
        public string RaisedAgainstPersonName
        {
            get { return mRaisedAgainstPersonName; }
        }

        /// <summary>
        /// Gets the area of the standard that linked to the process 
        /// raised against for the incident that this object references, 
        /// or an empty string if no process is associated with the incident
        /// </summary>
        public string RaisedAgainstAreaOfStandardPath
        {
            get { return mRaisedAgainstAreaOfStandardPath; }
        }

        /// <summary>
        /// Gets the description of the process raised against for 
        /// the incident that this object references, or an empty string if 
        /// no process is associated with the incident
        /// </summary>
        public string RaisedAgainstProcessDescription
        {
            get { return mRaisedAgainstProcessDescription; }
        }

        /// <summary>
        /// Gets the title of the revision of the process raised against for 
        /// the incident that this object references, or an empty string if 
        /// no process or revision is associated with the incident
        /// </summary>
        public string RaisedAgainstRevisionTitle
        {
            get { return mRaisedAgainstRevisionTitle; }
        }

        /// <summary>
        /// Gets the incident date of the incident that this object references
        /// </summary>
        public string RaisedDate
        {
            get { DateFormat.ApplyFormat(mRaisedDate); return mRaisedDate.Text; }
        }

        /// <summary>
        /// Gets the closed date for the incident that this object references
        /// </summary>
        public string ClosedDate
        {
            get { DateFormat.ApplyFormat(mClosedDate); return mClosedDate.Text; }
        }

        /// <summary>
        /// Gets the name of the person that closed the incident that this object references
        /// </summary>
        public string ClosedByPersonName
        {
            get { return mClosedByPersonName; }
        }

        /// <summary>
        /// Gets the path of the root cause for the incident that this object references
        /// </summary>
        public string RootCausePath
        {
            get { return mRootCausePath; }
        }

        /// <summary>
        /// Gets the path of the resolution for the incident that this object references
        /// </summary>
        public string ResolutionPath
        {
            get { return mResolutionPath; }
        }

        /// <summary>
        /// Gets the status name for the incident that this object references
        /// </summary>
        public string StatusName
        {
            get { return mStatusName; }
        }

        /// <summary>
        /// Gets the severity name for the incident that this object references
        /// </summary>
        public string SeverityName
        {
            get { return mSeverityName; }
        }

        /// <summary>
        /// Gets the fault category path for the incident that this object references
        /// </summary>
        public string FaultCategoryPath
        {
            get { return mFaultCategoryPath; }
        }

        /// <summary>
        /// Gets the description of the product or service that the incident that this object references was
        /// raised against, if the incident was raised against a product or service.
        /// </summary>
        public string RaisedAgainstProductServiceDescription
        {
            get { return mRaisedAgainstProductServiceDescription; }
        }

        /// <summary>
        /// Gets the currency name for the incident that this object references
        /// </summary>
        public string CurrencyName
        {
            get { return mCurrencyName; }
        }

        /// <summary>
        /// Gets the currency symbol for the incident that this object references
        /// </summary>
        public string CurrencySymbol
        {
            get { return mCurrencySymbol; }
        }

        /// <summary>
        /// Gets the value of the optional Cost 1 field of the incident that this object references
        /// </summary>
        public decimal Cost1
        {
            get { return mCost1; }
        }

        /// <summary>
        /// Gets the value of the optional Cost 2 field of the incident that this object references
        /// </summary>
        public decimal Cost2
        {
            get { return mCost2; }
        }

        /// <summary>
        /// Gets the value of the optional Cost 3 field of the incident that this object references
        /// </summary>
        public decimal Cost3
        {
            get { return mCost3; }
        }

        /// <summary>
        /// Gets the value of the optional Cost 4 field of the incident that this object references
        /// </summary>
        public decimal Cost4
        {
            get { return mCost4; }
        }

        /// <summary>
        /// Gets the value of the optional Cost 5 field of the incident that this object references
        /// </summary>
        public decimal Cost5
        {
            get { return mCost5; }
        }

        /// <summary>
        /// Gets the total of the optional cost fields of the incident that this object references
        /// </summary>
        public decimal TotalCost
        {
            get { return mTotalCost; }
        }

        /// <summary>
        /// Gets the unit representing the time fields of the incident that this object references
        /// (hrs, days, percent, doc, etc.)
        /// </summary>
        public string DurationUnitName
        {
            get { return mDurationUnitName; }
        }

        /// <summary>
        /// Gets the value of the optional Time 1 field of the incident that this object references
        /// </summary>
        public int Time1
        {
            get { return mTime1; }
        }

        /// <summary>
        /// Gets the value of the optional Time 2 field of the incident that this object references
        /// </summary>
        public int Time2
        {
            get { return mTime2; }
        }

        /// <summary>
        /// Gets the value of the optional Time 3 field of the incident that this object references
        /// </summary>
        public int Time3
        {
            get { return mTime3; }
        }

        /// <summary>
        /// Gets the value of the optional Time 4 field of the incident that this object references
        /// </summary>
        public int Time4
        {
            get { return mTime4; }
        }

        /// <summary>
        /// Gets the value of the optional Time 5 field of the incident that this object references
        /// </summary>
        public int Time5
        {
            get { return mTime5; }
        }

        /// <summary>
        /// Gets the total of the optional Time fields of the incident that this object references
        /// </summary>
        public int TotalTime
        {
            get { return mTotalTime; }
        }

        /// <summary>
        /// Gets the keywords associated with the incident that this object references
        /// </summary>
        public string Keywords
        {
            get { return mKeywords; }
        }

        /// <summary>
        /// Gets the path of the User Defined 1 field value for the incident that this object references
        /// </summary>
        public string UserDefinedField1Path
        {
            get { return mUserDefinedField1Path; }
        }

        /// <summary>
        /// Gets the path of the User Defined 2 field value for the incident that this object references
        /// </summary>
        public string UserDefinedField2Path
        {
            get { return mUserDefinedField2Path; }
        }

        /// <summary>
        /// Gets the date of the User Defined 3 field value for the incident that this object references
        /// </summary>
        public string UserDefinedField3
        {
            get { DateFormat.ApplyFormat(mUserDefinedField3); return mUserDefinedField3.Text; }
        }

        /// <summary>
        /// Gets the date of the User Defined 4 field value for the incident that this object references
        /// </summary>
        public string UserDefinedField4
        {
            get { DateFormat.ApplyFormat(mUserDefinedField4); return mUserDefinedField4.Text; }
        }

        /// <summary>
        /// Gets the name of the person in the text field User Defined 5 for the incident that this object references
        /// </summary>
        public string UserDefinedField5PersonName
        {
            get { return mUserDefinedField5PersonName; }
        }

        /// <summary>
        /// Gets the name of the person in the text field User Defined 6 for the incident that this object references
        /// </summary>
        public string UserDefinedField6PersonName
        {
            get { return mUserDefinedField6PersonName; }
        }

        /// <summary>
        /// Gets the content of the text field User Defined 7 for the incident that this object references
        /// </summary>
        public string UserDefinedField7
        {
            get { return mUserDefinedField7; }
        }

        /// <summary>
        /// Gets the content of the text field User Defined 8 for the incident that this object references
        /// </summary>
        public string UserDefinedField8
        {
            get { return mUserDefinedField8; }
        }
        #endregion

        #region Private/Internal Methods

        /// <summary>
        /// Instructs the audit finding collection that contains this object to remove the finding.
        /// </summary>
        private void RemoveFromCollection()
        {
            // Without an AuditFindingsCollection parent, nothing is removed.
            AuditFindingsCollection auditFindingCollection = Parent as AuditFindingsCollection;
            if (auditFindingCollection != null)
                auditFindingCollection.Remove(this);
        }

        /// <summary>
        /// Copies values from a BacchusBusinessBase object that represents the incident that this object references.
        /// </summary>
        /// <param name="relatedIncident">The incident that this object references.</param>
        internal void CopyValues(BacchusBusinessBase relatedIncident)
        {
            // Each value is looked up by property name through reflection, so this works with any
            // incident type that exposes matching properties; any property that is absent is
            // skipped and keeps its default.
            SetID(relatedIncident.ID);
            Type objType = relatedIncident.GetType();
            System.Reflection.PropertyInfo pi;

            pi = objType.GetProperty("Number");
            if (pi != null)
                mNumber = pi.GetValue(relatedIncident, null) as string;
            pi = objType.GetProperty("Details");
            if (pi != null)
                mDetails = pi.GetValue(relatedIncident, null) as string;
            pi = objType.GetProperty("StatusName");
            if (pi != null)
                mStatus = pi.GetValue(relatedIncident, null) as string;
            pi = objType.GetProperty("StatusID");
            if (pi != null)
                mStatusID = (int)pi.GetValue(relatedIncident, null);
            pi = objType.GetProperty("CanClose");
            if (pi != null)
                mCanClose = (bool)pi.GetValue(relatedIncident, null);
            pi = objType.GetProperty(OwnerPersonIDFieldName);
            if (pi != null)
                mOwnerPersonID = (int)pi.GetValue(relatedIncident, null);
            pi = objType.GetProperty(TargetDateFieldName);
            if (pi != null)
                mTargetDate.Text = (string)pi.GetValue(relatedIncident, null);

            mIncidentSourceTypePath = GetString(objType, relatedIncident, fnIncidentSourceTypePath);
            mAuditTitle = GetString(objType, relatedIncident, fnAuditTitle);
            mOwnerPersonName = GetString(objType, relatedIncident, fnOwnerPersonName);
            mRecordedByPersonName = GetString(objType, relatedIncident, fnRecordedByPersonName);
            mRaisingName = GetString(objType, relatedIncident, fnRaisingName);
            mRaisingPersonName = GetString(objType, relatedIncident, fnRaisingPersonName);
            mRaisingCustomerPath = GetString(objType, relatedIncident, fnRaisingCustomerPath);
            mRaisingContactName = GetString(objType, relatedIncident, fnRaisingContactName);
            mRaisedAgainstName = GetString(objType, relatedIncident, fnRaisedAgainstName);
            mRaisedAgainstDepartmentPath = GetString(objType, relatedIncident, fnRaisedAgainstDepartmentPath);
            mRaisedAgainstSupplierPath = GetString(objType, relatedIncident, fnRaisedAgainstSupplierPath);
            mRaisedAgainstPersonName = GetString(objType, relatedIncident, fnRaisedAgainstPersonName);
            mRaisedAgainstAreaOfStandardPath = GetString(objType, relatedIncident, fnRaisedAgainstAreaOfStandardPath);
            mRaisedAgainstProcessDescription = GetString(objType, relatedIncident, fnRaisedAgainstProcessDescription);
            mRaisedAgainstRevisionTitle = GetString(objType, relatedIncident, fnRaisedAgainstRevisionTitle);
            // Number and Details are read a second time here through GetString, which overwrites
            // the values set above with the ToString form, or with an empty string when the
            // property is absent.
            mNumber = GetString(objType, relatedIncident, fnNumber);
            mRaisedDate = GetSmartDate(objType, relatedIncident, fnRaisedDate);
            mClosedDate = GetSmartDate(objType, relatedIncident, fnClosedDate);
            mClosedByPersonName = GetString(objType, relatedIncident, fnClosedByPersonName);
            mDetails = GetString(objType, relatedIncident, fnDetails);
            mRootCausePath = GetString(objType, relatedIncident, fnRootCausePath);
            mResolutionPath = GetString(objType, relatedIncident, fnResolutionPath);
            mStatusName = GetString(objType, relatedIncident, fnStatusName);
            mSeverityName = GetString(objType, relatedIncident, fnSeverityName);
            mFaultCategoryPath = GetString(objType, relatedIncident, fnFaultCategoryPath);
            mRaisedAgainstProductServiceDescription = GetString(objType, relatedIncident, fnRaisedAgainstProductServiceDescription); 
            mCurrencyName = GetString(objType, relatedIncident, fnCurrencyName);
            mCurrencySymbol = GetString(objType, relatedIncident, fnCurrencySymbol);
            mCost1 = GetDecimal(objType, relatedIncident, fnCost1);
            mCost2 = GetDecimal(objType, relatedIncident, fnCost2);
            mCost3 = GetDecimal(objType, relatedIncident, fnCost3);
            mCost4 = GetDecimal(objType, relatedIncident, fnCost4);
            mCost5 = GetDecimal(objType, relatedIncident, fnCost5);
            mTotalCost = GetDecimal(objType, relatedIncident, fnTotalCost);
            mDurationUnitName = GetString(objType, relatedIncident, fnDurationUnitName);
            mTime1 = GetInt32(objType, relatedIncident, fnTime1);
            mTime2 = GetInt32(objType, relatedIncident, fnTime2);
            mTime3 = GetInt32(objType, relatedIncident, fnTime3);
            mTime4 = GetInt32(objType, relatedIncident, fnTime4);
            mTime5 = GetInt32(objType, relatedIncident, fnTime5);
            mTotalTime = GetInt32(objType, relatedIncident, fnTotalTime);
            mKeywords = GetString(objType, relatedIncident, fnKeywords);
            mUserDefinedField1Path = GetString(objType, relatedIncident, fnUserDefinedField1Path);
            mUserDefinedField2Path = GetString(objType, relatedIncident, fnUserDefinedField2Path);
            mUserDefinedField3 = GetSmartDate(objType, relatedIncident, fnUserDefinedField3);
            mUserDefinedField4 = GetSmartDate(objType, relatedIncident, fnUserDefinedField4);
            mUserDefinedField5PersonName = GetString(objType, relatedIncident, fnUserDefinedField5PersonName);
            mUserDefinedField6PersonName = GetString(objType, relatedIncident, fnUserDefinedField6PersonName);
            mUserDefinedField7 = GetString(objType, relatedIncident, fnUserDefinedField7);
            mUserDefinedField8 = GetString(objType, relatedIncident, fnUserDefinedField8);
            mRaisedFromQuestionID = GetInt32(objType, relatedIncident, fnRaisedFromQuestionID);
            mRaisedFromQuestion = GetString(objType, relatedIncident, fnRaisedFromQuestion);

            // The incident's version is kept as bytes so concurrency checks on save compare
            // against the incident row this finding was built from.
            VersionString = BitConverter.GetBytes(relatedIncident.Version);
        }

        /// <summary>
        /// Gets the named property value of the given BacchusBusinessBase object as an int. Returns 0 if the property
        /// cannot be found or the value is not an int.
        /// </summary>
        /// <param name="type">The Type info of the given BacchusBusinessBase object.</param>
        /// <param name="relatedIncident">A BacchusBusinessBase object that describes an incident.</param>
        /// <param name="propertyName">The name of the property to be extracted from the object.</param>
        /// <returns>The int value of the named property.</returns>
        private int GetInt32(Type type, BacchusBusinessBase relatedIncident, string propertyName)
        {
            // An absent property yields an empty string and therefore 0; any other text must parse
            // as an int, or Convert.ToInt32 throws.
            string valStr = GetString(type, relatedIncident, propertyName);
            if (valStr != string.Empty)
                return Convert.ToInt32(valStr);
            return 0;
        }

        /// <summary>
        /// Gets the named property value of the given BacchusBusinessBase object as a decimal. Returns 0 if the property
        /// cannot be found or the value is not an decimal.
        /// </summary>
        /// <param name="type">The Type info of the given BacchusBusinessBase object.</param>
        /// <param name="relatedIncident">A BacchusBusinessBase object that describes an incident.</param>
        /// <param name="propertyName">The name of the property to be extracted from the object.</param>
        /// <returns>The decimal value of the named property.</returns>
        private decimal GetDecimal(Type type, BacchusBusinessBase relatedIncident, string propertyName)
        {
            // The value round-trips through ToString, so a non-empty string must parse as a
            // decimal in the current culture, or Convert.ToDecimal throws.
            string valStr = GetString(type, relatedIncident, propertyName);
            if (valStr != string.Empty)
                return Convert.ToDecimal(valStr);
            return 0;
        }

        /// <summary>
        /// Gets the named property value of the given BacchusBusinessBase object as a string. Returns an empty string
        /// if the property cannot be found or the value is not a string.
        /// </summary>
        /// <param name="type">The Type info of the given BacchusBusinessBase object.</param>
        /// <param name="relatedIncident">A BacchusBusinessBase object that describes an incident.</param>
        /// <param name="propertyName">The name of the property to be extracted from the object.</param>
        /// <returns>The string value of the named property.</returns>
        private string GetString(Type type, BacchusBusinessBase relatedIncident, string propertyName)
        {
            string result = string.Empty;
            System.Reflection.PropertyInfo pi;
            pi = type.GetProperty(propertyName);
            if (pi != null)
                result = pi.GetValue(relatedIncident, null).ToString();
            return result;
        }

        /// <summary>
        /// Gets the named property value of the given BacchusBusinessBase object as a string. Returns an empty string
        /// if the property cannot be found or the value is not a SmartDate.
        /// </summary>
        /// <param name="type">The Type info of the given BacchusBusinessBase object.</param>
        /// <param name="relatedIncident">A BacchusBusinessBase object that describes an incident.</param>
        /// <param name="propertyName">The name of the property to be extracted from the object.</param>
        /// <returns>The SmartDate value of the named property.</returns>
        private SmartDate GetSmartDate(Type type, BacchusBusinessBase relatedIncident, string propertyName)
        {
            // An absent property gives a null SmartDate, and the date getters that call
            // ApplyFormat and Text on that field would then fail.
            SmartDate result = null;
            System.Reflection.PropertyInfo pi;
            pi = type.GetProperty(propertyName);
            if (pi != null)
                result = new SmartDate(((string)pi.GetValue(relatedIncident, null)));
            return result;
        }

        /// <summary>
        /// Copies values from another AuditIncidentFinding object.
        /// </summary>
        /// <param name="incidentFinding">The AuditIncidentFinding objectFrom which to copy 
        /// the property values.</param>
        internal void CopyValues(AuditIncidentFinding incidentFinding)
        {
            mNumber = incidentFinding.Number;
            mDetails = incidentFinding.Details;
            mStatus = incidentFinding.Status;
            mStatusID = incidentFinding.StatusID;
            mCanClose = incidentFinding.CanClose;
            mOwnerPersonID = incidentFinding.OwnerPersonID;
            // TargetDate is copied as the formatted text returned by the getter, then parsed back
            // into the existing SmartDate.
            mTargetDate.Text = incidentFinding.TargetDate;
            mRaisedFromQuestionID = incidentFinding.RaisedFromQuestionID;
            mRaisedFromQuestion = incidentFinding.RaisedFromQuestion;

            DoCopyValues(incidentFinding);
        }

        private void DoCopyValues(AuditIncidentFinding finding)
        {
            mIncidentSourceTypePath = finding.IncidentSourceTypePath;
            mAuditTitle = finding.AuditTitle;
            mOwnerPersonName = finding.OwnerPersonName;
            mRecordedByPersonName = finding.RecordedByPersonName;
            mRaisingName = finding.RaisingName;
            mRaisingPersonName = finding.RaisingPersonName;
            mRaisingCustomerPath = finding.RaisingCustomerPath;
            mRaisingContactName = finding.RaisingContactName;
            mRaisedAgainstName = finding.RaisedAgainstName;
            mRaisedAgainstDepartmentPath = finding.RaisedAgainstDepartmentPath;
            mRaisedAgainstSupplierPath = finding.RaisedAgainstSupplierPath;
            mRaisedAgainstPersonName = finding.RaisedAgainstPersonName;
            mRaisedAgainstAreaOfStandardPath = finding.RaisedAgainstAreaOfStandardPath;
            mRaisedAgainstProcessDescription = finding.RaisedAgainstProcessDescription;
            mRaisedAgainstRevisionTitle = finding.RaisedAgainstRevisionTitle;
            mNumber = finding.Number;
            // Dates are rebuilt from the source's formatted text, so the copy holds what the
            // source displays, parsed again.
            mRaisedDate = new SmartDate(finding.RaisedDate);
            mClosedDate = new SmartDate(finding.ClosedDate);
            mClosedByPersonName = finding.ClosedByPersonName;
            mDetails = finding.Details;
            mRootCausePath = finding.RootCausePath;
            mResolutionPath = finding.ResolutionPath;
            mStatusName = finding.StatusName;
            mSeverityName = finding.SeverityName;
            mFaultCategoryPath = finding.FaultCategoryPath;
            mRaisedAgainstProductServiceDescription = finding.RaisedAgainstProductServiceDescription; 
            mCurrencyName = finding.CurrencyName;
            mCurrencySymbol = finding.CurrencySymbol;
            mCost1 = finding.Cost1;
            mCost2 = finding.Cost2;
            mCost3 = finding.Cost3;
            mCost4 = finding.Cost4;
            mCost5 = finding.Cost5;
            mTotalCost = finding.TotalCost;
            mDurationUnitName = finding.DurationUnitName;
            mTime1 = finding.Time1;
            mTime2 = finding.Time2;
            mTime3 = finding.Time3;
            mTime4 = finding.Time4;
            mTime5 = finding.Time5;
            mTotalTime = finding.TotalTime;
            mKeywords = finding.Keywords;
            mUserDefinedField1Path = finding.UserDefinedField1Path;
            mUserDefinedField2Path = finding.UserDefinedField2Path;
            mUserDefinedField3 = new SmartDate(finding.UserDefinedField3);
            mUserDefinedField4 = new SmartDate(finding.UserDefinedField4);
            mUserDefinedField5PersonName = finding.UserDefinedField5PersonName;
            mUserDefinedField6PersonName = finding.UserDefinedField6PersonName;
            mUserDefinedField7 = finding.UserDefinedField7;
            mUserDefinedField8 = finding.UserDefinedField8;
        }

        /// <summary>
        /// Gets a string that represents the AuditIncidentFinding using ID.
        /// </summary>
        /// <returns>A string that describes the AuditIncidentFinding referenced by ID.</returns>
        public override string  ToString()
        {
            return "AuditIncidentFinding/" + this.ID.ToString();
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current object.
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>True if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Two findings are equal when their IDs match, whatever their other values;
            // GetHashCode uses the same ID-based string so that hashing agrees with Equals.
            if (obj == null || (obj as AuditIncidentFinding) == null)
                return false;
            AuditIncidentFinding that = obj as AuditIncidentFinding;
            return ID.Equals(that.ID);
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="itemA">Tne first object to compare.</param>
        /// <param name="itemB">The second object to compare</param>
        /// <returns>True if the objects are equal; false otherwise.</returns>
        public static bool operator ==(AuditIncidentFinding itemA, AuditIncidentFinding itemB)
        {
            // object.Equals handles null on either side before it calls the overridden Equals.
            return object.Equals(itemA, itemB);
        }

        /// <summary>
        /// Determines whether the specified objects are not equal.
        /// </summary>
        /// <param name="itemA">Tne first object to compare.</param>
        /// <param name="itemB">The second object to compare</param>
        /// <returns>True if the objects are not equal; false otherwise.</returns>
        public static bool operator !=(AuditIncidentFinding itemA, AuditIncidentFinding itemB)
        {
            return !(itemA == itemB);
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return ("AuditIncidentFinding/" + ID.ToString()).GetHashCode();
        }

        #endregion

        #region Factory methods

        /// <summary>
        /// Gets an AuditIncidentFinding referenced by incident value. Copies values from the incident
        /// value.
        /// </summary>
        /// <value>The reference to a Incident.</value>
        ///<returns>A AuditIncidentFinding object.</returns>
        internal static AuditIncidentFinding NewAuditIncidentFinding(BacchusBusinessBase incident)
        {
            // The finding is marked old straight after copying, so saving it goes through the
            // insert path that attaches the incident rather than creating a new incident.
            AuditIncidentFinding result = new AuditIncidentFinding();
            result.CopyValues(incident);
            result.MarkOld();
            return result;
        }

        /// <summary>
        /// Gets an AuditIncidentFinding referenced by incident value. Copies values from the incident
        /// value.
        /// </summary>
        ///<param name="incident">The incident that is to be contained in the return audit incident finding</param>
        /// <returns>An audit incident finding associated with the given incident.</returns>
        internal static AuditIncidentFinding NewAuditIncidentFinding(ROIncident incident)
        {
            // This overload does not call MarkOld, and it copies only number, details, status,
            // close flag and owner; all other fields keep their defaults.
            return new AuditIncidentFinding(incident);
        }

        /// <summary>
        /// Gets an AuditIncidentFinding referenced by incident value. Copies values from the incident
        /// value.
        /// </summary>
        ///<param name="reader">The datareader used to populate the new non-conformance.</param>
        /// <returns>An audit incident finding populated from the given data reader.</returns>
        internal static AuditIncidentFinding GetAuditIncidentFinding(SafeDataReader reader)
        {
            AuditIncidentFinding result = new AuditIncidentFinding();
            result.Fetch(reader);
            return result;
		}

        #endregion

        #region Data access

        #region Criteria

        // used to hide criteria instantiation
        // to prevent misuse.
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mIncidentID = -1;

            public Criteria(int incidentID)
                : base(typeof(AuditIncidentFinding))
            {
                mIncidentID = incidentID;
            }
        }

        #endregion

        #region Server-side DB access

        private void Fetch(SafeDataReader reader)
		{
			// ID
			SetID(reader.GetInt32("ID"));
			
			// Standard fields
			mDetails = reader.GetString(DetailsFieldName);
            mNumber = reader.GetString(NumberFieldName);
            mStatus = reader.GetString("Status");
            mStatusID = reader.GetInt32(StatusIDFieldName);
            // Version is read as 8 bytes into the existing VersionString buffer, matching the 8
            // bytes that BitConverter.GetBytes produces for the version in CopyValues.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            mOwnerPersonID = reader.GetInt32(OwnerPersonIDFieldName);
			// EmptyIsMin from the initial target date decides how an empty database value is
			// represented in the loaded SmartDate.
			mTargetDate = reader.GetSmartDate(TargetDateFieldName, mTargetDate.EmptyIsMin);
            mRaisedFromQuestionID = reader.GetInt32(fnRaisedFromQuestionID);
            mRaisedFromQuestion = reader.GetString("RaisedFromQuestion");
            // GetCanClose and FetchOccIncNC open their own connections and query by this.ID, so
            // SetID must run before them.
            mCanClose = this.GetCanClose();
            if (ServiceClient.ApplicationServerClientProxy.DefaultInstance().IsFeatureEnabled(BusinessObjects.Security.BooleanKeyType.OCCINC_DUALUSE))
                FetchOccIncNC();
            // MarkOld follows the extra queries so the object ends up clean even though those
            // helpers run during the fetch.
            MarkOld();

            mIncidentSourceTypePath = reader.GetString(fnIncidentSourceTypePath);
            mAuditTitle = reader.GetString(fnAuditTitle);
            mOwnerPersonName = reader.GetString(fnOwnerPersonName);
            mRecordedByPersonName = reader.GetString(fnRecordedByPersonName);
            mRaisingPersonName = reader.GetString(fnRaisingPersonName);
            mRaisingCustomerPath = reader.GetString(fnRaisingCustomerPath);
            // RaisingName is only assigned when a person or customer is present; the person name
            // takes precedence over the customer path, and otherwise the field stays null rather
            // than empty.
            if (!string.IsNullOrEmpty(mRaisingPersonName))
                mRaisingName = mRaisingPersonName;
            else if (!string.IsNullOrEmpty(mRaisingCustomerPath))
                mRaisingName = mRaisingCustomerPath;
            mRaisedAgainstDepartmentPath = reader.GetString(fnRaisedAgainstDepartmentPath);
            mRaisedAgainstSupplierPath = reader.GetString(fnRaisedAgainstSupplierPath);
            // The department path takes precedence over the supplier path; with neither present,
            // RaisedAgainstName stays null.
            if (!string.IsNullOrEmpty(mRaisedAgainstDepartmentPath))
                mRaisedAgainstName = mRaisedAgainstDepartmentPath;
            else if (!string.IsNullOrEmpty(mRaisedAgainstSupplierPath))
                mRaisedAgainstName = mRaisedAgainstSupplierPath;
            mRaisedAgainstPersonName = reader.GetString(fnRaisedAgainstPersonName);
            mRaisedAgainstAreaOfStandardPath = reader.GetString(fnRaisedAgainstAreaOfStandardPath);
            mRaisedAgainstProcessDescription = reader.GetString(fnRaisedAgainstProcessDescription);
            mRaisedAgainstRevisionTitle = reader.GetString(fnRaisedAgainstRevisionTitle);
            mRaisedDate = reader.GetSmartDate(fnRaisedDate);
            mClosedDate = reader.GetSmartDate(fnClosedDate);
            mClosedByPersonName = reader.GetString(fnClosedByPersonName);
            mRootCausePath = reader.GetString(fnRootCausePath);
            mResolutionPath = reader.GetString(fnResolutionPath);
            mStatusName = reader.GetString(fnStatusName);
            mSeverityName = reader.GetString(fnSeverityName);
            mFaultCategoryPath = reader.GetString(fnFaultCategoryPath);
            mRaisedAgainstProductServiceDescription = reader.GetString(fnRaisedAgainstProductServiceDescription); 
            mCurrencyName = reader.GetString(fnCurrencyName);
            mCurrencySymbol = reader.GetString(fnCurrencySymbol);
            mCost1 = reader.GetDecimal(fnCost1);
            mCost2 = reader.GetDecimal(fnCost2);
            mCost3 = reader.GetDecimal(fnCost3);
            mCost4 = reader.GetDecimal(fnCost4);
            mCost5 = reader.GetDecimal(fnCost5);
            mTotalCost = reader.GetDecimal(fnTotalCost);
            mDurationUnitName = reader.GetString(fnDurationUnitName);
            mTime1 = reader.GetInt32(fnTime1);
            mTime2 = reader.GetInt32(fnTime2);
            mTime3 = reader.GetInt32(fnTime3);
            mTime4 = reader.GetInt32(fnTime4);
            mTime5 = reader.GetInt32(fnTime5);
            mTotalTime = reader.GetInt32(fnTotalTime);
            mKeywords = reader.GetString(fnKeywords);
            mUserDefinedField1Path = reader.GetString(fnUserDefinedField1Path);
            mUserDefinedField2Path = reader.GetString(fnUserDefinedField2Path);
            mUserDefinedField3 = reader.GetSmartDate(fnUserDefinedField3);
            mUserDefinedField4 = reader.GetSmartDate(fnUserDefinedField4);
            mUserDefinedField5PersonName = reader.GetString(fnUserDefinedField5PersonName);
            mUserDefinedField6PersonName = reader.GetString(fnUserDefinedField6PersonName);
            mUserDefinedField7 = reader.GetString(fnUserDefinedField7);
            mUserDefinedField8 = reader.GetString(fnUserDefinedField8);
        }

        private void FetchOccIncNC()
        {
            using (IDbConnection cn = this.CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper adoHlp = AdoHelper.CreateHelper(this.Provider);

                    // Only the first row is used; with no row, mOccurrenceIncidentID keeps its -1
                    // default.
                    IDataReader dr = adoHlp.ExecuteReader(cn, "SelectOccurrenceIncidentStageNonConformanceByNonConformanceID", this.ID);
                    using (SafeDataReader sdr = new SafeDataReader(dr))
                    {
                        try
                        {
                            if (sdr.Read())
                            {
                                mOccurrenceIncidentID = sdr.GetInt32("IncidentID");
                            }

                        }
                        finally
                        {
                            sdr.Close();
                        }
                    }

                }
                finally
                {
                    cn.Close();
                }
            }
            MarkOld();
        }



        private bool GetCanClose()
        {
            using (IDbConnection cn = this.CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper adoHlp = AdoHelper.CreateHelper(this.Provider);

                    // The scalar is cast straight to int, so the stored procedure must return an
                    // integer count; zero open stages means the incident can be closed.
                    int stageCount = (int)adoHlp.ExecuteScalar(cn, "CountOpenIncidentStages", this.ID);
                    
                    return (stageCount == 0);

                }
                finally
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Called from DataPortal_Update to perform pre-update processing.
        /// Determine if the incident was linked to an audit at the time that we loaded it from the database.
        /// If so, save a reference so it can be used for insert/update later.
        /// Otherwise, this is a new link that we are establishing right now.
        /// </summary>
        /// <param name="args">Arguments that describe the update to the business object.</param>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(args.Transaction, "SelectIncidentAuditIDByPK", ID)))
            {
                try
                {
                    // An empty result means the incident row no longer exists, so int.MinValue is
                    // stored as a sentinel distinct from -1; DoInsertUpdate reads int.MinValue as
                    // "deleted by another session" and any value other than -1 as "already
                    // attached elsewhere".
                    mAuditID = reader.Read() ? reader.GetInt32("AuditID") : int.MinValue;
                }
                finally
                {
                    reader.Close();
                }
            }
            
            base.DoBeforeUpdate(args);
        }

        /// <summary>
        /// Called from DataPortal_Update to perform the "Delete" aspect
        /// of an object's Update.
        /// </summary>
        /// <param name="helper">The helper/wrapper object used to access ADO.NET.</param>
        /// <param name="args">Arguments that describe the update to the business object.</param>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // When the incident itself is deleted, each affected item reported by the deleter
            // becomes a broken rule with a sequential key, e.g. three items give IncidentRule0,
            // IncidentRule1 and IncidentRule2; any of these leave the object invalid.
            if (mDeleteIncident)
            {
                ArrayList whatsAffected = IncidentDeleter.DeleteIncident(ID, Number, args.Transaction);
                int ruleNo = 0;
                foreach (string aspectedRule in whatsAffected)
                {
                    BrokenRules.Assert(string.Format("IncidentRule{0}",ruleNo++), aspectedRule, "Incident", true);
                }
            }
            else
            {
                // Both -1 (never linked) and int.MinValue (row gone) are skipped, so the detach
                // procedure only runs for an incident that still has an audit link in the
                // database.
                if (mAuditID != -1 && mAuditID != int.MinValue) //if this incident was already linked to an audit -
                    helper.ExecuteNonQuery(args.Transaction, "DetachIncidentFromAuditByPK", ID); //we detach it on update
            }

            // AddUpdatedObject is reached only when no broken rule was asserted above, so a delete
            // that reported affected items is not recorded as updated.
            if (IsValid)
            {
                AddUpdatedObject();
            }
        }

        /// <summary>
        /// Called from DataPortal_Update to perform the "Insert" aspect
        /// of an object's Update.
        /// </summary>
        /// <param name="helper">The helper/wrapper object used to access ADO.NET.</param>
        /// <param name="args">Arguments that describe the update to the business object.</param>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // -1 here is the value read back from the database by DoBeforeUpdate, not the field's
            // initial value, because DoBeforeUpdate always overwrites mAuditID before an insert or
            // delete runs; only an incident with no audit link is attached.
            if (mAuditID == -1) //if this isn't already linked to an audit, do it now
            { 
                helper.ExecuteNonQuery(args.Transaction, "AttachIncidentToAuditByPK", ID, args.Parent.ID); 
                AddUpdatedObject();
            }
            else
            {
                // No attach is performed on either failure path, and AddUpdatedObject is not
                // called, so the parent collection does not record this incident as updated.
                if (mAuditID == int.MinValue) // it has been deleted, through a separate login session, since we fetched the object
                {
                    BrokenRules.Assert(string.Format("{0}IncidentDeleted", ID),
                        string.Format(Strings.GetResourceString("SIncidentDeletedMessage"), mNumber), "AuditFinding", true);
                }
                else // it is now attached to an audit, through a separate login session, since we fetched the object
                {
                    BrokenRules.Assert(string.Format("{0}IncidentAlreadyAttached", ID),
                        string.Format(Strings.GetResourceString("SIncidentAttached"), mNumber), "AuditFinding", true);
                }
            }
        }

        /// <summary>
        /// Passes the value of the ID property of this audit incident finding to the audit finding collection
        /// that is the Parent object, so that the collection can retain record of updated objects
        /// </summary>
        private void AddUpdatedObject()
        {
            AuditFindingsCollection auditFindingCollection = Parent as AuditFindingsCollection;
            if (auditFindingCollection != null)
                auditFindingCollection.AddIncidentUpdatedObject(ID);
        }

        /// <summary>
        /// <see cref="M:OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase.GetServerObject"/>
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // The matching server-side finding is found by ID and Incident type within the parent
            // audit's findings; with no parent, null is returned.
            return parentServerObject != null
                ? (parentServerObject as Audit).AuditFindingsCollection.IFindingByID(ID, AuditFindingType.Incident) as AuditIncidentFinding
                : null;
        }

        /// <summary>
        /// <see cref="M:OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase.CopyValuesTo"/>
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Despite its name, this copies from dbObj into this object, and it does nothing when
            // dbObj is not an AuditIncidentFinding.
            AuditIncidentFinding finding = dbObj as AuditIncidentFinding;
            if (finding != null)
            {
                mNumber = finding.Number;
                mDetails = finding.Details;
                mStatus = finding.Status;
                mStatusID = finding.StatusID;
                mCanClose = finding.CanClose;
                mOwnerPersonID = finding.OwnerPersonID;
                mTargetDate.Text = finding.TargetDate;
                mRaisedFromQuestionID = finding.RaisedFromQuestionID;
                mRaisedFromQuestion = finding.RaisedFromQuestion;

                DoCopyValues(finding);
            }
        }

        /// <summary>
        /// <see cref="M:OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase.ReFetch"/>
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// <see cref="M:OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase.NewCriteria"/>
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        /// <summary>
        /// <see cref="OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase.FriendlyName"/>
        /// </summary>
        public override string FriendlyName
        {
            get { return Number; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Clears only the question link; the finding stays in its collection.
        /// </summary>
        public void ClearQuestionLink()
        {
            mRaisedFromQuestionID = -1;
            mRaisedFromQuestion = string.Empty;
        }
    }
#pragma warning restore 612, 618
}
