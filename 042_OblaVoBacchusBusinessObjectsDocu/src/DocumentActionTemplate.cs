/*
 * Holds default values for new document actions as a child of an approval template, whose ID is
 * the parent ID. ApplyValuesTo copies owner, details and target-date duration into a
 * DocumentAction through its public setters. The copy factory clones every field except ID and
 * parent under a new ID. Fetch loads a row, and GetParametersCollection supplies insert and modify
 * parameters like those of DocumentAction, without the date, response and number fields.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Collections;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// A business object defining a document action template, whose values are applied
    /// to new document actions
    /// </summary>
    [Serializable()]
    public class DocumentActionTemplate : BacchusBusinessBase
    {
        #region Constants

        /// <summary>
        /// Limits the trimmed details length checked in CheckSimpleRules.
        /// </summary>
        private const Int32 DetailsLength = 2000;

        #endregion Constants

        #region Private declarations

        /// <summary>
        /// -1 means no creator yet; AssignServerDefaults fills it with the current user.
        /// </summary>
        private Int32 mCreatedByPersonID = -1;
        private String mCreatedByPersonName = String.Empty;
        private SmartDate mDateCreated = new SmartDate(true);
        /// <summary>
        /// -1 means no owner. No client default is assigned here, so a new template fails the owner
        /// rule until one is set.
        /// </summary>
        private Int32 mOwnerPersonID = -1;
        private String mOwnerPersonName = String.Empty;
        private String mDetails = String.Empty;
        /// <summary>
        /// Days later copied into actions. Null means none, and negative values are rejected by
        /// CheckSimpleRules.
        /// </summary>
        private int? mTargetDateDuration;

        #endregion Private declarations

        #region Constructor

        /// <summary>
        /// Unlike DocumentAction, no client defaults are assigned, so owner and details start
        /// empty.
        /// </summary>
        private DocumentActionTemplate()
        {
            // this is a child object
            MarkAsChild();
        }

        private DocumentActionTemplate(Int32 id)
            : this()
        {
            // Set data...
            SetID(id);
        }

        /// <summary>
        /// Copies every field except ID and parent. The copy gets a new ID and is still a
        /// child.
        /// </summary>
        private DocumentActionTemplate(DocumentActionTemplate existing)
            : this(Session2.NewID)
        {
            // The copy keeps the source's creator and creation date, so AssignServerDefaults
            // leaves them unchanged when it is saved.
            CopyFromExistingTemplate(existing);
        }

        #endregion Constructor

        /// <summary>
        /// Gets the id of the related approval template
        /// </summary>
        public Int32 ApprovalTemplateID
        {
            get
            {
                // Comes from the ApprovalTemplateID column in Fetch.
                return ParentID;
            }
        }

        /// <summary>
        /// Gets the id of the person who created the action template
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public Int32 CreatedByPersonID
        {
            get
            {
                return mCreatedByPersonID;
            }
        }

        /// <summary>
        /// Gets the name of the person who created the action template
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        [SystemKeyField("CreatedByPersonID")]
        public String CreatedByPersonName
        {
            get
            {
                return mCreatedByPersonName;
            }
        }

        /// <summary>
        /// Gets the date the action was created
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public DateTime DateCreatedTime
        {
            get
            {
                return mDateCreated.Date;
            }
        }

        /// <summary>
        /// Gets or sets the id of the person the action is assigned to
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public Int32 OwnerPersonID
        {
            get
            {
                return mOwnerPersonID;
            }
            set
            {
                // Only an actual change marks the template dirty and raises the notification.
                if (value != mOwnerPersonID)
                {
                    mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
                }
            }
        }

        /// <summary>
        /// Gets the name of the person the action is assigned to
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        [SystemKeyField("OwnerPersonID")]
        public String OwnerPersonName
        {
            get
            {
                return mOwnerPersonName;
            }
            set
            {
                // Does not mark the template dirty, and the name is not saved as a parameter.
                mOwnerPersonName = value;
            }
        }

        /// <summary>
        /// Gets or sets the details of the action
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public String Details
        {
            get
            {
                return mDetails;
            }
            set
            {
                if (value != mDetails)
                {
                    mDetails = value;
                    MarkDirtyNotify("Details", mDetails);
                }
            }
        }

        /// <summary>
        /// The date which should be applied to documents of this template that are uploaded
        /// or revised as the targetdate for that document
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public int? TargetDateDuration
        {
            get
            {
                return mTargetDateDuration;
            }
            set
            {
                // Lifted comparison: null against null counts as equal, so no notification is
                // raised.
                if (value != mTargetDateDuration)
                {
                    mTargetDateDuration = value;
                    MarkDirtyNotify("TargetDateDuration", mTargetDateDuration);
                }
            }
        }

        /// <summary>
        /// Copies every data field but leaves ID, parent and version as set by the constructor.
        /// </summary>
        private void CopyFromExistingTemplate(DocumentActionTemplate existing)
        {
            mCreatedByPersonID = existing.mCreatedByPersonID;
            mCreatedByPersonName = existing.mCreatedByPersonName;
            mDateCreated = existing.mDateCreated;
            mOwnerPersonID = existing.mOwnerPersonID;
            mOwnerPersonName = existing.mOwnerPersonName;
            mDetails = existing.Details;
            mTargetDateDuration = existing.mTargetDateDuration;
        }

        /// <summary>
        /// Factory method - creates a new <see cref="DocumentActionTemplate"/> object
        /// </summary>
        /// <returns></returns>
        public static DocumentActionTemplate NewDocumentActionTemplate()
        {
            // The new template gets an ID from Session2 and is still unsaved.
            return new DocumentActionTemplate(Session2.NewID);
        }

        /// <summary>
        /// Factory method - creates a new <see cref="DocumentActionTemplate"/> object with the given information
        /// </summary>
        /// <param name="existing">An existing <see cref="DocumentActionTemplate"/> object</param>
        /// <returns></returns>
        public static DocumentActionTemplate NewDocumentActionTemplate(DocumentActionTemplate existing)
        {
            return new DocumentActionTemplate(existing);
        }

        /// <summary>
        /// Builds a template from the reader's current row; the reader must be positioned on it.
        /// </summary>
        internal static DocumentActionTemplate GetDocumentActionTemplate(SafeDataReader reader)
        {
            DocumentActionTemplate obj = new DocumentActionTemplate();
            obj.Fetch(reader);
            return obj;
        }

        /// <summary>
        /// Goes through the action's setters, so owner, details and duration mark the action dirty
        /// while the name does not. The target date itself is not set here;
        /// DocumentAction.ApplyTargetDate turns the duration into a date.
        /// </summary>
        public void ApplyValuesTo(DocumentAction newAction)
        {
            newAction.OwnerPersonID = OwnerPersonID;
            newAction.OwnerPersonName = OwnerPersonName;
            newAction.Details = Details;
            newAction.TargetDateDuration = TargetDateDuration;
        }

        protected void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32
                ("ID"));
            SetParentID(reader.GetInt32
                ("ApprovalTemplateID"));
            mCreatedByPersonID = reader.GetInt32
                ("CreatedByPersonID");
            mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            mDateCreated = reader.GetSmartDate
                ("DateCreated", mDateCreated.EmptyIsMin);
            mOwnerPersonID = reader.GetInt32
                ("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            mDetails = reader.GetString
                ("Details");
            mTargetDateDuration = (int?)reader.GetValue
                ("TargetDateDuration");
            // Copies 8 bytes of the Version column into the inherited VersionString buffer.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            // Marks the loaded template as existing and clean, so a later save modifies the row.
            MarkOld();
        }

        protected override BacchusBusinessBase GetServerObject
                                (BacchusBusinessBase parentServerObject)
        {
            // Finds the matching template by ID in the server-side parent ApprovalTemplate's
            // collection; without a parent it returns null.
            return parentServerObject == null ? null : (parentServerObject as ApprovalTemplate).DocumentActionTemplatesCollection.ItemByID(ID);
        }

        /// <summary>
        /// Copies the fields of dbObj into this instance; a dbObj of another type changes nothing.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            DocumentActionTemplate obj = dbObj as DocumentActionTemplate;
            if (obj != null)
            {
                mCreatedByPersonID = obj.mCreatedByPersonID;
                mCreatedByPersonName = obj.mCreatedByPersonName;
                mDateCreated = obj.mDateCreated;
                mOwnerPersonID = obj.mOwnerPersonID;
                mOwnerPersonName = obj.mOwnerPersonName;
                mDetails = obj.mDetails;
                mTargetDateDuration = obj.mTargetDateDuration;
            }
        }

        protected override void CheckSimpleRules()
        {
            BrokenRules.Assert(
                "NoOwnerSpecified",
                "You must specify an owner for the document action",
                "OwnerPersonID",
                mOwnerPersonID == -1);
            BrokenRules.Assert(
                "NoDetailsSpecified",
                "You must specify details for the document action",
                "Details",
                mDetails.Trim().Length == 0);
            BrokenRules.Assert(
                "DetailsLengthExceeded",
                string.Format("The length of the details field has exceeded the maximum length of {0}", DetailsLength),
                "Details",
                mDetails.Trim().Length > DetailsLength);
            // A null duration compares false here and passes; only negative values such as -1
            // fail.
            BrokenRules.Assert(
               "InvalidTargetDateDuration",
               "You must specify a non negative target date duration",
               "TargetDateDuration",
               mTargetDateDuration < 0);

            base.CheckSimpleRules();
        }
        /// <summary>
        /// Fills the creator and local creation time only when unset, so copied or loaded values
        /// are kept.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mDateCreated.IsEmpty)
            {
                mDateCreated.Date = DateTime.Now;
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            var parameters = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }

            parameters.Add(ConnectionFactory.GetParameter
                ("@ApprovalTemplateID", ApprovalTemplateID, -1));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter
                    ("@CreatedByPersonID", mCreatedByPersonID, -1));
                parameters.Add(ConnectionFactory.GetParameter
                    ("@DateCreated", mDateCreated.DBValue));
            }

            parameters.Add(ConnectionFactory.GetParameter
                ("@OwnerPersonID", mOwnerPersonID, -1));
            parameters.Add(ConnectionFactory.GetParameter
                ("@Details", mDetails));
            parameters.Add(ConnectionFactory.GetParameter
                ("@TargetDateDuration", mTargetDateDuration));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        public override string FriendlyName
        {
            get
            {
                // The text is the same for every template.
                return "Document Action Template";
            }
        }

        #region Factory Methods

        /// <summary>
        /// Nothing is reloaded after a save.
        /// </summary>
        protected override void ReFetch()
        {
        }
        protected override CriteriaBase NewCriteria()
        {
            return null;
        }

        #endregion Factory Methods
    }
}
