/*
 * Read-only summary of one change request together with the document and revision it was raised
 * against. It is loaded from a single row whose column order GetSelectProperties fixes and Fetch
 * reads by position. While a row is fetched, a non-empty attachment name triggers one extra stored
 * procedure count to set the attachment flag. Each instance listens on the "Document" channel:
 * when an updated document has its change requests loaded, it recopies its fields from the
 * in-memory change request and raises "EndUpdate". ApplyValues copies from another instance, and
 * ApplySecurity asks the security service for the current user's permissions on this change
 * request.
 */
using System;
using System.Data;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Every id starts at -1 and every text at an empty string until Fetch, ApplyValues or a
    /// document update fills them.
    /// </summary>
    [Serializable()]
    public class ChangeRequestInfo : BacchusReadOnlyBase
    {
        #region Attributes & Properties
        /// <summary>
        /// Gets document type id
        /// </summary>
        public int DocumentTypeID
        {
            get { return mDocumentTypeID; }
        }

        /// <summary>
        /// Gets document type description
        /// </summary>
        public string DocumentTypeDescription
        {
            get { return mDocumentTypeDescription; }
        }

        /// <summary>
        /// Gets document number
        /// </summary>
        public string DocumentNumber
        {
            get { return mDocumentNumber; }
        }

        /// <summary>
        /// Gets change request number
        /// </summary>
        public string ChangeRequestNumber
        {
            get { return mChangeRequestNumber; }
        }

        /// <summary>
        /// Gets change request raised by person id
        /// </summary>
        public int ChangeRequestRaisedByPersonID
        {
            get { return mChangeRequestRaisedByPersonID; }
        }

        /// <summary>
        /// Gets change request raised by person name
        /// </summary>
        public string ChangeRequestRaisedByPersonName
        {
            get { return mChangeRequestRaisedByPersonName; }
        }

        /// <summary>
        /// Gets change request details
        /// </summary>
        public string ChangeRequestDetails
        {
            get { return mChangeRequestDetails; }
        }

        /// <summary>
        /// Gets change request status description
        /// </summary>
        public string ChangeRequestStatusDescription
        {
            get { return mChangeRequestStatusDescription; }
        }

        /// <summary>
        /// Gets change request status id
        /// </summary>
        public int ChangeRequestStatusID
        {
            get { return mChangeRequestStatusID; }
        }

         /// <summary>
        /// Gets change request raised date
        /// </summary>
        public string ChangeRequestRaisedDate
        {
            get
            {
                // ApplyFormat is given the stored SmartDate itself on every read, before its Text
                // is returned.
                DateFormat.ApplyFormat(mChangeRequestRaisedDate);
                return mChangeRequestRaisedDate.Text;
            }
        }

        /// <summary>
        /// Get change request raised date as DateTime object
        /// </summary>
        public DateTime ChangeRequestRaisedDateTime
        {
            // With the empty-is-min setting from the field initializer, an empty raised date comes
            // back as DateTime.MinValue.
            get { return mChangeRequestRaisedDate.Date; }
        }

        /// <summary>
        /// Gets raised against revision reference
        /// </summary>
        public string RaisedAgainstRevisionReference
        {
            get { return mRaisedAgainstRevisionReference; }
        }

        /// <summary>
        /// Returns the document that the change request is raised against
        /// </summary>
        public string RaisedAgainstDocument
        {
            get
            {
                // Joins number, revision reference and title with " - "; for example number D-12,
                // reference v2 and title Spec give "D-12 - v2 - Spec", and empty parts still leave
                // their separators.
                return string.Format("{0} - {1} - {2}", this.mDocumentNumber, this.mRaisedAgainstRevisionReference, this.mRaisedAgainstRevisionTitle);
            }
        }

        /// <summary>
        /// Gets raised against title
        /// </summary>
        public string RaisedAgainstRevisionTitle
        {
            get { return mRaisedAgainstRevisionTitle; }
        }

        /// <summary>
        /// Gets raised against author id
        /// </summary>
        public int RaisedAgainstAuthorPersonID
        {
            get { return mRaisedAgainstAuthorPersonID; }
        }

        /// <summary>
        /// Gets raised against author name
        /// </summary>
        public string RaisedAgainstAuthorPersonName
        {
            get { return mRaisedAgainstAuthorPersonName; }
        }

        /// <summary>
        /// Gets raised against owner id
        /// </summary>
        public int RaisedAgainstOwnerPersonID
        {
            get { return mRaisedAgainstOwnerPersonID; }
        }

        /// <summary>
        /// Gets raised against owner name
        /// </summary>
        public string RaisedAgainstOwnerPersonName
        {
            get { return mRaisedAgainstOwnerPersonName; }
        }

        /// <summary>
        /// Gets raised against keywords
        /// </summary>
        public string RaisedAgainstKeywords
        {
            get { return mRaisedAgainstKeywords; }
        }

        /// <summary>
        /// Gets change request owner id
        /// </summary>
        public int ChangeRequestOwnerPersonID
        {
            get { return mChangeRequestOwnerPersonID; }
        }

        /// <summary>
        /// Gets change request owner name
        /// </summary>
        public string ChangeRequestOwnerPersonName
        {
            get { return mChangeRequestOwnerPersonName; }
        }

        /// <summary>
        /// Gets change request severity id
        /// </summary>
        public int ChangeRequestSeverityID
        {
            get { return mChangeRequestSeverityID; }
        }

        /// <summary>
        /// Gets change request severity description
        /// </summary>
        public string ChangeRequestSeverityDescription
        {
            get { return mChangeRequestSeverityDescription; }
        }

        /// <summary>
        /// Gets change request target date
        /// </summary>
        public DateTime ChangeRequestTargetDateTime
        {
            get { return mChangeRequestTargetDate.Date; }
        }

        /// <summary>
        /// Text form of the target date, built the same way as ChangeRequestRaisedDate.
        /// </summary>
        public string ChangeRequestTargetDate
        {
            get
            {
                DateFormat.ApplyFormat(mChangeRequestTargetDate);
                return mChangeRequestTargetDate.Text;
            }
        }

        /// <summary>
        /// Gets change request attachment description
        /// </summary>
        public string ChangeRequestAttachmentDescription
        {
            get { return mChangeRequestAttachmentDescription; }
        }

        /// <summary>
        /// Gets change request response comment
        /// </summary>
        public string ChangeRequestResponseComment
        {
            get { return mChangeRequestResponseComment; }
        }

        /// <summary>
        /// Gets a string with the revision reference and status the change request has been implemented in e.g. v1.0 (Active)
        /// </summary>
        public string ImplementedInRevision
        {
            get
            {
                // Both parts are formatted without checks, so an empty reference and status give "
                // ()".
                return string.Format("{0} ({1})", this.mImplementedInRevisionReference, this.mImplementedInRevisionStatus);
            }
        }

        /// <summary>
        /// Gets implemented in revision reference
        /// </summary>
        public string ImplementedInRevisionReference
        {
            get { return mImplementedInRevisionReference; }
        }

        /// <summary>
        /// False unless Fetch found at least one attachment row or a document update found an
        /// attachment object on the change request.
        /// </summary>
        public bool ChangeRequestHasAttachedFiles
        {
            get { return mChangeRequestHasAttachedFiles; }
        }

        /// <summary>
        /// Gets raised against revision ID
        /// </summary>
        public int RaisedAgainstRevisionID
        {
            get { return mRaisedAgainstRevisionID; }
        }

        /// <summary>
        /// Gets document ID
        /// </summary>
        public int DocumentID
        {
            get { return mDocumentID; }
        }

        /// <summary>
        /// Gets the ChangeRequest status name of the document the change request has been Implemented in
        /// </summary>
        public string ImplementedInRevisionStatus
        {
            get { return mImplementedInRevisionStatus; }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Protected, so instances come from GetChangeRequestInfo; each instance subscribes to the
        /// "Document" channel at construction, which is what lets OnChannelNotification receive
        /// document events.
        /// </summary>
        protected ChangeRequestInfo() 
        {
            RegisterToChannel("Document");
        }

        #endregion

        #region Factory methods

        /// <summary>
        /// Builds an instance from the reader's current row; ChangeRequestInfoList calls it once
        /// per row through PopulateROObject.
        /// </summary>
        internal static ChangeRequestInfo GetChangeRequestInfo(SafeDataReader reader)
        {
            ChangeRequestInfo child = new ChangeRequestInfo();
            // false is passed as textBased, and Fetch forwards it to the base fetch.
            child.Fetch(reader,false);
            return child;
        }

        #endregion

        /// <summary>
        /// Copies all values from the readOnlyObject to this object
        /// </summary>
        /// <param name="roObject">readonly object to copy values from</param>        
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            // Any other read-only type falls back to the base copy and returns at once; only a
            // ChangeRequestInfo has its fields copied one by one here.
            if (!(roObject is ChangeRequestInfo))
            {
                base.ApplyValues(roObject);
                return;
            }
            ChangeRequestInfo actualObject = (ChangeRequestInfo)roObject;
            this.mChangeRequestNumber = actualObject.mChangeRequestNumber;
            this.mChangeRequestRaisedByPersonID = actualObject.mChangeRequestRaisedByPersonID;
            this.mChangeRequestRaisedByPersonName = actualObject.mChangeRequestRaisedByPersonName;
            this.mChangeRequestOwnerPersonID = actualObject.mChangeRequestOwnerPersonID;
            this.mChangeRequestOwnerPersonName = actualObject.mChangeRequestOwnerPersonName;
            this.mChangeRequestDetails = actualObject.mChangeRequestDetails;
            this.mChangeRequestStatusID = actualObject.mChangeRequestStatusID;
            this.mChangeRequestStatusDescription = actualObject.mChangeRequestStatusDescription;
            // Dates are copied through Text, so this object keeps its own SmartDate instance and
            // takes over the other's date in text form.
            this.mChangeRequestRaisedDate.Text = actualObject.mChangeRequestRaisedDate.Text;
            this.mChangeRequestSeverityID = actualObject.mChangeRequestSeverityID;
            this.mChangeRequestSeverityDescription = actualObject.mChangeRequestSeverityDescription;
            this.mChangeRequestTargetDate.Text = actualObject.mChangeRequestTargetDate.Text;
            this.mChangeRequestResponseComment = actualObject.mChangeRequestResponseComment;
            this.mChangeRequestAttachmentDescription = actualObject.mChangeRequestAttachmentDescription;
            this.mDocumentTypeID = actualObject.mDocumentTypeID;
            this.mDocumentTypeDescription = actualObject.mDocumentTypeDescription;
            this.mDocumentNumber = actualObject.mDocumentNumber;
            this.mRaisedAgainstRevisionID = actualObject.mRaisedAgainstRevisionID;
            this.mRaisedAgainstRevisionReference = actualObject.mRaisedAgainstRevisionReference;
            this.mRaisedAgainstRevisionTitle = actualObject.mRaisedAgainstRevisionTitle;
            this.mRaisedAgainstAuthorPersonID = actualObject.mRaisedAgainstAuthorPersonID;
            this.mRaisedAgainstAuthorPersonName = actualObject.mRaisedAgainstAuthorPersonName;
            this.mRaisedAgainstOwnerPersonID = actualObject.mRaisedAgainstOwnerPersonID;
            this.mRaisedAgainstOwnerPersonName = actualObject.mRaisedAgainstOwnerPersonName;
            this.mRaisedAgainstKeywords = actualObject.mRaisedAgainstKeywords;
            this.mImplementedInRevisionReference = actualObject.mImplementedInRevisionReference;
            this.mImplementedInRevisionStatus = actualObject.ImplementedInRevisionStatus;
            this.mDocumentID = actualObject.mDocumentID;
        }

        #region Private fields

        bool mChangeRequestHasAttachedFiles;
        string mChangeRequestNumber = string.Empty;
        int mChangeRequestRaisedByPersonID = -1;
        string mChangeRequestRaisedByPersonName = string.Empty;        
        int mChangeRequestOwnerPersonID = -1;        
        string mChangeRequestOwnerPersonName = string.Empty;
        string mChangeRequestDetails = string.Empty;
        int mChangeRequestStatusID = -1;
        string mChangeRequestStatusDescription = string.Empty;
        /// <summary>
        /// true makes an empty date count as the minimum date; Fetch passes this same flag back to
        /// the reader so a reload keeps the setting.
        /// </summary>
        SmartDate mChangeRequestRaisedDate = new SmartDate(true);
        int mChangeRequestSeverityID = -1;
        string mChangeRequestSeverityDescription = string.Empty;
        SmartDate mChangeRequestTargetDate = new SmartDate(true);
        string mChangeRequestResponseComment = string.Empty;
        string mChangeRequestAttachmentDescription = string.Empty;
        int mDocumentTypeID = -1;
        string mDocumentTypeDescription = string.Empty;
        string mDocumentNumber = string.Empty;
        int mRaisedAgainstRevisionID = -1;
        string mRaisedAgainstRevisionReference = string.Empty;
        string mRaisedAgainstRevisionTitle = string.Empty;
        int mRaisedAgainstAuthorPersonID = -1;
        string mRaisedAgainstAuthorPersonName = string.Empty;
        int mRaisedAgainstOwnerPersonID = -1;
        string mRaisedAgainstOwnerPersonName = string.Empty;
        string mRaisedAgainstKeywords = string.Empty;
        string mImplementedInRevisionReference = string.Empty;
        string mImplementedInRevisionStatus = string.Empty;
        int mDocumentID = -1;

        #endregion

        #region Select data Columns

        /// <summary>
        /// Returns a QueryBuilder.FieldCollection object with all required fields to load this object
        /// </summary>
        /// <returns>QueryBuilder.FieldCollection</returns>
        public static FieldCollection GetSelectProperties()
        {
            // The order of these fields is the column order Fetch reads by index, so adding or
            // moving a field must be matched by the ordinals there. For example, DocumentID comes
            // after the implemented revision reference because Fetch reads it as column 27 and the
            // implemented status as 28.
            FieldCollection fields = new FieldCollection();
            fields.Add(new Field("ChangeRequest.ID"));
            fields.Add(new Field("ChangeRequest.Number"));
            fields.Add(new Field("ChangeRequest.RaisedByPersonID"));
            fields.Add(new Field("ChangeRequest.RaisedByPersonID.FullName"));
            fields.Add(new Field("ChangeRequest.OwnerPersonID"));
            fields.Add(new Field("ChangeRequest.OwnerPersonID.FullName"));
            fields.Add(new Field("ChangeRequest.Details"));
            fields.Add(new Field("ChangeRequest.StatusID"));
            fields.Add(new Field("ChangeRequest.StatusID.Name"));
            fields.Add(new Field("ChangeRequest.RaisedDate"));
            fields.Add(new Field("ChangeRequest.SeverityID"));
            fields.Add(new Field("ChangeRequest.SeverityID.Name"));
            fields.Add(new Field("ChangeRequest.TargetDate"));
            fields.Add(new Field("ChangeRequest.ResponseComment"));
            // The attachment name ends up in mChangeRequestAttachmentDescription (column 14), and
            // a non-empty value there is what makes Fetch count attachments.
            fields.Add(new Field("ChangeRequest.AttachmentName"));
            fields.Add(new Field("ChangeRequest.DocumentID.DocumentTypeID"));
            // The document type's calculated path is read as the document type description (column
            // 16).
            fields.Add(new Field("ChangeRequest.DocumentID.DocumentTypeID.CalculatedPath"));
            fields.Add(new Field("ChangeRequest.DocumentID.Number"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID.RevisionReference"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID.Title"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID.AuthorPersonID"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID.AuthorPersonID.FullName"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID.OwnerPersonID"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID.OwnerPersonID.FullName"));
            fields.Add(new Field("ChangeRequest.RaisedAgainstRevisionID.Keywords"));
            fields.Add(new Field("ChangeRequest.ImplementedInRevisionID.RevisionReference"));
            fields.Add(new Field("ChangeRequest.DocumentID"));
            fields.Add(new Field("ChangeRequest.ImplementedInRevisionID.StatusID.Name"));
            
            return fields;
        }

        #endregion

        /// <summary>
        /// Reads columns 0 to 28 by position in the order GetSelectProperties defines; SetID takes
        /// column 0 first, so the attachment count further down can use this.ID.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            this.SetID(reader.GetInt32(0));
            this.mChangeRequestNumber = reader.GetString(1);
            this.mChangeRequestRaisedByPersonID = reader.GetInt32(2);
            this.mChangeRequestRaisedByPersonName = reader.GetString(3);
            this.mChangeRequestOwnerPersonID = reader.GetInt32(4);
            this.mChangeRequestOwnerPersonName = reader.GetString(5);
            this.mChangeRequestDetails = reader.GetString(6);
            this.mChangeRequestStatusID = reader.GetInt32(7);
            this.mChangeRequestStatusDescription = reader.GetString(8);
            // Each date field passes its current EmptyIsMin flag, so the reloaded SmartDate treats
            // empty values the same way the initializer set up.
            mChangeRequestRaisedDate = reader.GetSmartDate(9,mChangeRequestRaisedDate.EmptyIsMin);
            this.mChangeRequestSeverityID = reader.GetInt32(10);
            this.mChangeRequestSeverityDescription = reader.GetString(11);
            this.mChangeRequestTargetDate = reader.GetSmartDate(12, mChangeRequestTargetDate.EmptyIsMin);
            this.mChangeRequestResponseComment = reader.GetString(13);
            this.mChangeRequestAttachmentDescription = reader.GetString(14);
            this.mDocumentTypeID = reader.GetInt32(15);
            this.mDocumentTypeDescription = reader.GetString(16);
            this.mDocumentNumber = reader.GetString(17);
            this.mRaisedAgainstRevisionID = reader.GetInt32(18);
            this.mRaisedAgainstRevisionReference = reader.GetString(19);
            this.mRaisedAgainstRevisionTitle = reader.GetString(20);
            this.mRaisedAgainstAuthorPersonID = reader.GetInt32(21);
            this.mRaisedAgainstAuthorPersonName = reader.GetString(22);
            this.mRaisedAgainstOwnerPersonID = reader.GetInt32(23);
            this.mRaisedAgainstOwnerPersonName = reader.GetString(24);
            this.mRaisedAgainstKeywords = reader.GetString(25);
            this.mImplementedInRevisionReference = reader.GetString(26);
            this.mDocumentID = reader.GetInt32(27);
            this.mImplementedInRevisionStatus = reader.GetString(28);
            // Only rows with a non-empty attachment name cost a database round trip; for the rest
            // the flag keeps its current value.
            if (!string.IsNullOrEmpty(this.mChangeRequestAttachmentDescription))
            {
                this.CheckHasAttachedFiles();
            }
            // The base fetch runs last, after every field, the attachment flag included, has been
            // set.
            base.Fetch(reader, textBased);
        }

        #region CheckHasAttachedFiles

        /// <summary>
        /// Opens its own connection, runs CountChangeRequestAttachmentItemsByPK with this change
        /// request's ID and sets the flag when the count is above zero; a count of 2 gives true and
        /// 0 gives false.
        /// </summary>
        private void CheckHasAttachedFiles()
        {
             using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    // Get the Provider object to use ADO helper
                    string provider = Provider;
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(provider);
                    // The scalar is cast straight to int, so the procedure has to return an
                    // integer count; a null or other type throws here.
                    int count = (int)helper.ExecuteScalar(cn, "CountChangeRequestAttachmentItemsByPK", this.ID);
                    mChangeRequestHasAttachedFiles = count > 0;
                }
                finally
                {
                    // Close runs even when the query throws, and the using block then disposes the
                    // connection.
                    cn.Close();
                }
            }
        }

        #endregion

        #region ApplySecurity

        protected override void ApplySecurity()
        {
            // Instance-specific permissions for this change request are fetched first and kept in
            // ExtendedSecurityInfo, and then mCanView is set from the view command check, which
            // receives this object. Both calls use the current user's session ID; the first also
            // passes the user and connection IDs.
            SecurityClient permissionCheck = SecurityClient.GetInstance();
            ExtendedSecurityInfo = permissionCheck.GetInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID(),
                                                                                  OblaVo.Bacchus.Security.Common.SecurableObjectType.ChangeRequest,
                                                                                  IdentityUtils.GetCurrentUserID(),
                                                                                  this.ID,IdentityUtils.GetCurrentUserConnectionID() );
            mCanView = permissionCheck.CanView(IdentityUtils.GetCurrentUserSessionID(),this, OblaVo.Bacchus.Security.Common.SecurableCommandID.ChangeRequest_View);
        }

        #endregion
        /// <summary>
        /// Acts only on "Updated" events whose source is a Document with this object's DocumentID
        /// and a loaded change request collection. In that case, the matching change request, if
        /// present, refreshes this object. Every event, acted on or not, is passed on to the base
        /// handler.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent ce = evt as ChannelEvent;
            if (ce.Name.Equals("Updated"))
            {
                Document doc = evt.Source as Document;
                if (doc != null && doc.ID == this.DocumentID && doc.ChangeRequestsCollectionLoaded)
                {
                    ChangeRequest changeRequest = doc.ChangeRequestsCollection.ItemByID(this.ID) as ChangeRequest;
                    if (changeRequest != null)
                    {
                        // The flag comes from whether the in-memory change request has an
                        // attachment object, without a database query.
                        this.mChangeRequestHasAttachedFiles = (changeRequest.ChangeRequestAttachment != null);
                        this.CopyValuesFromDocument(doc);
                    }
                }
            }
            base.OnChannelNotification(evt);
        }
        /// <summary>
        /// Looks the change request up again by this ID and overwrites the fields from it or from
        /// the document. The raised-against title, author, owner and keywords come from the
        /// document itself. The caller has to have checked that the collection is loaded and holds
        /// this ID, because the lookup result is used without a null check.
        /// </summary>
        private void CopyValuesFromDocument(Document doc)
        {
            ChangeRequest changeRequest = doc.ChangeRequestsCollection.ItemByID(this.ID) as ChangeRequest;
            this.mChangeRequestNumber = changeRequest.Number;
            this.mChangeRequestRaisedByPersonID = changeRequest.RaisedByPersonID;
            this.mChangeRequestRaisedByPersonName = changeRequest.RaisedByPersonName;
            this.mChangeRequestOwnerPersonID = changeRequest.OwnerPersonID;
            this.mChangeRequestOwnerPersonName = changeRequest.OwnerPersonName;
            this.mChangeRequestDetails = changeRequest.Details;
            this.mChangeRequestStatusID = changeRequest.StatusID;
            this.mChangeRequestStatusDescription = changeRequest.StatusName;
            // Dates are set through the Date property here, whereas ApplyValues copies them as
            // text.
            this.mChangeRequestRaisedDate.Date = changeRequest.RaisedDateTime;
            this.mChangeRequestSeverityID = changeRequest.SeverityID;
            this.mChangeRequestSeverityDescription = changeRequest.SeverityName;
            this.mChangeRequestTargetDate.Date = changeRequest.TargetDateTime;
            this.mChangeRequestResponseComment = changeRequest.ResponseComment;
            this.mChangeRequestAttachmentDescription = changeRequest.AttachmentName;
            this.mDocumentTypeID = doc.DocumentTypeID;
            this.mDocumentTypeDescription = doc.DocumentTypeDescription;
            this.mDocumentNumber = doc.Number;
            this.mDocumentID = doc.ID;
            this.mImplementedInRevisionReference = changeRequest.ImplementedInRevisionReference;
            this.mImplementedInRevisionStatus = changeRequest.ImplementedInStatusName;
            this.mRaisedAgainstRevisionID = changeRequest.RaisedAgainstRevisionID;
            this.mRaisedAgainstRevisionReference = changeRequest.RaisedAgainstRevisionReference;
            this.mRaisedAgainstRevisionTitle = doc.Title;
            this.mRaisedAgainstAuthorPersonID = doc.AuthorPersonID;
            this.mRaisedAgainstAuthorPersonName = doc.AuthorPersonName;
            this.mRaisedAgainstOwnerPersonID = doc.OwnerPersonID;
            this.mRaisedAgainstOwnerPersonName = doc.OwnerPersonName;
            this.mRaisedAgainstKeywords = doc.Keywords;
            // EndUpdate is raised only after all fields are copied, so listeners see the whole
            // refreshed object.
            NotifyEvent("EndUpdate", this);
        }

    }
}
