/*
 * Defines a document type as a managed list item. It holds default storage paths and unique-folder
 * flags for active, draft, inactive and obsolete documents, plus review period, attachment storage
 * mode, approval template and number sequence links, export password and Office plugin tag
 * switches. Static factories create new instances or load one by ID, either through the session or
 * through the CSLA DataPortal. The column order from GetSelectProperties and the ordinal reads in
 * Fetch must stay in step, and saving builds its parameters in GetParametersCollection. After an
 * update the XPO security cache is cleared, and CheckSimpleRules caps the length of the four
 * default paths.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using CSLA;
using CSLA.Core;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Serializable so an instance and its field values can be carried across the session or
    /// DataPortal boundary.
    /// </summary>
    [Serializable]
    public class DocumentType : ManagedListItemBase
    {
        /// <summary>
        /// Used by the reader-based factory. Field initializers have already run, so
        /// AssignClientDefaults sees ReviewPeriodDuration at -1 and sets 12 before Fetch overwrites
        /// it with the stored value.
        /// </summary>
        private DocumentType() : base(true) { AssignClientDefaults(); }

        /// <summary>
        /// Used by NewDocumentType with an ID from Session2.NewID; defaults are applied the same
        /// way as in the parameterless constructor.
        /// </summary>
        private DocumentType(int ID) : base(ID, true) { AssignClientDefaults(); }

        /// <summary>
        /// -1 is the unset value: AssignClientDefaults replaces it with 12, so a new object reports
        /// 12 while a loaded one reports what was read.
        /// </summary>
        private int mReviewPeriodDuration = -1;
        [VisibilityAttribute(VisibilityTargets.All)]
        public int ReviewPeriodDuration
        {
          get
          {
            return mReviewPeriodDuration;
          }
          set
          {
            // Comparing first means assigning an unchanged value does not call MarkDirtyNotify;
            // every setter in this class follows the same pattern.
            if (value != mReviewPeriodDuration)
            {
              mReviewPeriodDuration = value;
              MarkDirtyNotify("ReviewPeriodDuration", mReviewPeriodDuration);
            }
          }
        }

        /// <summary>
        /// New document types start with linked attachments; the enum travels as its int value in
        /// both Fetch and GetParametersCollection.
        /// </summary>
        private FileStorageType mAttachmentStorageType = FileStorageType.Linked;
        [VisibilityAttribute(VisibilityTargets.All)]
        public FileStorageType AttachmentStorageType
        {
          get
          {
            return mAttachmentStorageType;
          }
          set
          {
            if (value != mAttachmentStorageType)
            {
              mAttachmentStorageType = value;
              MarkDirtyNotify("AttachmentStorageType", mAttachmentStorageType);
            }
          }
        }

        private string mActiveDefaultPath = string.Empty;
        [VisibilityAttribute( VisibilityTargets.All)]
        public string ActiveDefaultPath
        {
          get
          {
            return mActiveDefaultPath;
          }
          set
          {
            if (value != mActiveDefaultPath)
            {
              mActiveDefaultPath = value;
              MarkDirtyNotify("ActiveDefaultPath", mActiveDefaultPath);
            }
          }
        }

        private bool mActiveUseUniqueFolder = false;
        [VisibilityAttribute(VisibilityTargets.All)]
        public bool ActiveUseUniqueFolder
        {
          get
          {
            return mActiveUseUniqueFolder;
          }
          set
          {
            if (value != mActiveUseUniqueFolder)
            {
              mActiveUseUniqueFolder = value;
              MarkDirtyNotify("ActiveUseUniqueFolder", mActiveUseUniqueFolder);
            }
          }
        }

        private string mDraftDefaultPath = string.Empty;
        [VisibilityAttribute(VisibilityTargets.All)]
        public string DraftDefaultPath
        {
          get
          {
            return mDraftDefaultPath;
          }
          set
          {
            if (value != mDraftDefaultPath)
            {
              mDraftDefaultPath = value;
              MarkDirtyNotify("DraftDefaultPath", mDraftDefaultPath);
            }
          }
        }

        private bool mDraftUseUniqueFolder = false;
        [VisibilityAttribute(VisibilityTargets.All)]
        public bool DraftUseUniqueFolder
        {
          get
          {
            return mDraftUseUniqueFolder;
          }
          set
          {
            if (value != mDraftUseUniqueFolder)
            {
              mDraftUseUniqueFolder = value;
              MarkDirtyNotify("DraftUseUniqueFolder", mDraftUseUniqueFolder);
            }
          }
        }

        private string mInactiveDefaultPath = string.Empty;
        [VisibilityAttribute(VisibilityTargets.All)]
        public string InactiveDefaultPath
        {
          get
          {
            return mInactiveDefaultPath;
          }
          set
          {
            if (value != mInactiveDefaultPath)
            {
              mInactiveDefaultPath = value;
              MarkDirtyNotify("InactiveDefaultPath", mInactiveDefaultPath);
            }
          }
        }

        /// <summary>
        /// Inactive and obsolete documents default to a unique folder, while the active and draft
        /// flags default to false.
        /// </summary>
        private bool mInactiveUseUniqueFolder = true;
        [VisibilityAttribute(VisibilityTargets.All)]
        public bool InactiveUseUniqueFolder
        {
          get
          {
            return mInactiveUseUniqueFolder;
          }
          set
          {
            if (value != mInactiveUseUniqueFolder)
            {
              mInactiveUseUniqueFolder = value;
              MarkDirtyNotify("InactiveUseUniqueFolder", mInactiveUseUniqueFolder);
            }
          }
        }

        private string mObsoleteDefaultPath = string.Empty;
        [VisibilityAttribute(VisibilityTargets.All)]
        public string ObsoleteDefaultPath
        {
          get
          {
            return mObsoleteDefaultPath;
          }
          set
          {
            if (value != mObsoleteDefaultPath)
            {
              mObsoleteDefaultPath = value;
              MarkDirtyNotify("ObsoleteDefaultPath", mObsoleteDefaultPath);
            }
          }
        }

        private bool mObsoleteUseUniqueFolder = true;
        [VisibilityAttribute(VisibilityTargets.All)]
        public bool ObsoleteUseUniqueFolder
        {
          get
          {
            return mObsoleteUseUniqueFolder;
          }
          set
          {
            if (value != mObsoleteUseUniqueFolder)
            {
              mObsoleteUseUniqueFolder = value;
              MarkDirtyNotify("ObsoleteUseUniqueFolder", mObsoleteUseUniqueFolder);
            }
          }
        }

        /// <summary>
        /// -1 is the unset value; the same -1 is passed as the third argument when its parameter is
        /// built.
        /// </summary>
        private int mApprovalTemplateID = -1;
        public int ApprovalTemplateID
        {
          get
          {
            return mApprovalTemplateID;
          }
          set
          {
            if (value != mApprovalTemplateID)
            {
              mApprovalTemplateID = value;
              MarkDirtyNotify("ApprovalTemplateID", mApprovalTemplateID);
            }
          }
        }

        /// <summary>
        /// There is no setter and the field is not copied or saved, so it only changes when the
        /// name-based branch of Fetch reads it.
        /// </summary>
        private string mApprovalTemplateName = string.Empty;
        [VisibilityAttribute(VisibilityTargets.All)]
        [SystemKeyField("ApprovalTemplateID")]
        public string ApprovalTemplateName
        {
          get
          {
            return mApprovalTemplateName;
          }
        }

        /// <summary>
        /// -1 is the unset value, as for ApprovalTemplateID.
        /// </summary>
        private int mDocumentNumberSequenceID = -1;
        public int DocumentNumberSequenceID
        {
          get
          {
            return mDocumentNumberSequenceID;
          }
          set
          {
            if (value != mDocumentNumberSequenceID)
            {
              mDocumentNumberSequenceID = value;
              MarkDirtyNotify("DocumentNumberSequenceID", mDocumentNumberSequenceID);
            }
          }
        }

        private bool mPasswordOnExport = false;
        [VisibilityAttribute(VisibilityTargets.All)]
        public bool PasswordOnExport
        {
          get
          {
            return mPasswordOnExport;
          }
          set
          {
            if (value != mPasswordOnExport)
            {
              mPasswordOnExport = value;
              MarkDirtyNotify("PasswordOnExport", mPasswordOnExport);
            }
          }
        }
        
        private bool mOfficePluginTagsEnabled = false;
        [VisibilityAttribute(VisibilityTargets.All)]
        public bool OfficePluginTagsEnabled
        {
          get
          {
            return mOfficePluginTagsEnabled;
          }
          set
          {
            if (value != mOfficePluginTagsEnabled)
            {
              mOfficePluginTagsEnabled = value;
              MarkDirtyNotify("OfficePluginTagsEnabled", mOfficePluginTagsEnabled);
            }
          }
        }


        #region Factory
        /// <summary>
        /// Builds an unsaved instance with a fresh ID from Session2.NewID; nothing is loaded from
        /// storage.
        /// </summary>
        public static DocumentType NewDocumentType()
        {
          return new DocumentType(Session2.NewID);
        }

        /// <summary>
        /// Loads one document type by ID. When SessionCallRequired is true the request goes through
        /// the session, otherwise straight to DataPortal.Fetch; both use a DefaultCriteria for this
        /// type, and the 'as' cast yields null if the result is some other type.
        /// </summary>
        public static DocumentType GetDocumentType(int ID)
        {
          if (SessionCallRequired)
          {
            return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(DocumentType))) as DocumentType;
          }
          else
          {
            return DataPortal.Fetch(new DefaultCriteria(ID, typeof(DocumentType))) as DocumentType;
          }
        }

        /// <summary>
        /// Used by DocumentTypeList.PopulateObject to turn one row of a list query into an item;
        /// passing false selects the ordinal reads in Fetch.
        /// </summary>
        internal static DocumentType GetDocumentType(SafeDataReader reader)
        {
            DocumentType item = new DocumentType();
            item.Fetch(reader, false);
            return item;
        }

        /// <summary>
        /// Starts from the base item's columns for the DocumentType table and appends this type's
        /// columns.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            // The order of the additions below is the order Fetch relies on: ReviewPeriodDuration
            // is read at ordinal 8 and OfficePluginTagsEnabled at 21, so inserting or moving a
            // field shifts every later ordinal.
            FieldCollection fields = ManagedListItemBase.GetSelectProperties(typeof(DocumentType).Name, true);
            fields.Add("DocumentType.ReviewPeriodDuration");
            fields.Add("DocumentType.ActiveDefaultPath");
            fields.Add("DocumentType.DraftDefaultPath");
            fields.Add("DocumentType.InactiveDefaultPath");
            fields.Add("DocumentType.ObsoleteDefaultPath");
            fields.Add("DocumentType.ApprovalTemplateID");
            fields.Add("DocumentType.DocumentNumberSequenceID");
            fields.Add("DocumentType.ActiveUseUniqueFolder");
            fields.Add("DocumentType.ObsoleteUseUniqueFolder");
            fields.Add("DocumentType.DraftUseUniqueFolder");
            fields.Add("DocumentType.InactiveUseUniqueFolder");
            fields.Add("DocumentType.AttachmentStorageType");
            fields.Add("DocumentType.PasswordOnExport");
            fields.Add("DocumentType.OfficePluginTagsEnabled");
            return fields;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Each Assert marks its rule broken for the named property when the last argument is true
        /// and clears it otherwise. Lengths are measured after Trim, so 2000 characters plus
        /// trailing spaces pass, while 2001 non-space characters break the rule.
        /// </summary>
        protected override void CheckSimpleRules()
        {
          BrokenRules.Assert(
            "ActivePathLengthExceeded", 
            string.Format("The active default path has exceeded the maximum length of {0}", ActiveDefaultPathLength.ToString()),
            "ActiveDefaultPath", 
            mActiveDefaultPath.Trim().Length > ActiveDefaultPathLength);

          BrokenRules.Assert(
            "DraftPathLengthExceeded",
            string.Format("The draft default path has exceeded the maximum length of {0}", DraftDefaultPathLength.ToString()),
            "DraftDefaultPath",
            mDraftDefaultPath.Trim().Length > DraftDefaultPathLength);

          BrokenRules.Assert(
            "InactivePathLengthExceeded",
            string.Format("The inactive default path has exceeded the maximum length of {0}", InactiveDefaultPathLength.ToString()),
            "InactiveDefaultPath",
            mInactiveDefaultPath.Trim().Length > InactiveDefaultPathLength);

          BrokenRules.Assert(
            "ObsoletePathLengthExceeded",
            string.Format("The obsolete default path has exceeded the maximum length of {0}", ObsoleteDefaultPathLength.ToString()),
            "ObsoleteDefaultPath",
            mObsoleteDefaultPath.Trim().Length > ObsoleteDefaultPathLength);

            // Base rules are checked after this type's path rules.
            base.CheckSimpleRules();
        }

        /// <summary>
        /// All four limits are 2000; each feeds both the comparison and the message text in
        /// CheckSimpleRules.
        /// </summary>
        private const int ActiveDefaultPathLength = 2000;
        private const int DraftDefaultPathLength = 2000;
        private const int InactiveDefaultPathLength = 2000;
        private const int ObsoleteDefaultPathLength = 2000;

        /// <summary>
        /// Base fields are read first, then this type's own. textBased true reads columns by name;
        /// false reads them by position.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);

            if (textBased)
            {
              mReviewPeriodDuration = reader.GetInt32("ReviewPeriodDuration");
              mActiveDefaultPath = reader.GetString("ActiveDefaultPath");
              mDraftDefaultPath = reader.GetString("DraftDefaultPath");
              mInactiveDefaultPath = reader.GetString("InactiveDefaultPath");
              mObsoleteDefaultPath = reader.GetString("ObsoleteDefaultPath");
              mApprovalTemplateID = reader.GetInt32("ApprovalTemplateID");
              mApprovalTemplateName = reader.GetString("ApprovalTemplateName");
              mDocumentNumberSequenceID = reader.GetInt32("DocumentNumberSequenceID");
              mActiveUseUniqueFolder = reader.GetBoolean("ActiveUseUniqueFolder");
              mObsoleteUseUniqueFolder = reader.GetBoolean("ObsoleteUseUniqueFolder");
              mDraftUseUniqueFolder = reader.GetBoolean("DraftUseUniqueFolder");
              mInactiveUseUniqueFolder = reader.GetBoolean("InactiveUseUniqueFolder");
              // The stored int is cast straight to FileStorageType without a range check, so an
              // unknown number becomes an undefined enum value rather than an error.
              mAttachmentStorageType = (FileStorageType)reader.GetInt32("AttachmentStorageType");
              mPasswordOnExport = reader.GetBoolean("PasswordOnExport");
              mOfficePluginTagsEnabled = reader.GetBoolean("OfficePluginTagsEnabled");
            }
            else
            {
              // Positional reads start at ordinal 8, after the base item's columns, and must
              // follow the order of GetSelectProperties.
              mReviewPeriodDuration = reader.GetInt32(8);
              mActiveDefaultPath = reader.GetString(9);
              mDraftDefaultPath = reader.GetString(10);
              mInactiveDefaultPath = reader.GetString(11);
              mObsoleteDefaultPath = reader.GetString(12);
              mApprovalTemplateID = reader.GetInt32(13);
              mDocumentNumberSequenceID = reader.GetInt32(14);
              mActiveUseUniqueFolder = reader.GetBoolean(15);
              mObsoleteUseUniqueFolder = reader.GetBoolean(16);
              mDraftUseUniqueFolder = reader.GetBoolean(17);
              mInactiveUseUniqueFolder = reader.GetBoolean(18);
              mAttachmentStorageType = (FileStorageType)reader.GetInt32(19);
              mPasswordOnExport = reader.GetBoolean(20);
              mOfficePluginTagsEnabled = reader.GetBoolean(21);
            }


            // Runs only after every field is set, so AfterFetch sees the loaded values.
            AfterFetch();
        }

        /// <summary>
        /// Values flow from the argument into this instance. The base copies its part first; then,
        /// if the argument is a DocumentType, each field is assigned directly, bypassing the
        /// setters, so no MarkDirtyNotify is raised. For any other type these fields stay
        /// unchanged.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);
            DocumentType newItem = dbObj as DocumentType;
            if (newItem != null)
            {
              mReviewPeriodDuration = newItem.ReviewPeriodDuration;
              mAttachmentStorageType = newItem.AttachmentStorageType;
              mActiveDefaultPath = newItem.ActiveDefaultPath;
              mActiveUseUniqueFolder = newItem.ActiveUseUniqueFolder;
              mDraftDefaultPath = newItem.DraftDefaultPath;
              mDraftUseUniqueFolder = newItem.DraftUseUniqueFolder;
              mInactiveDefaultPath = newItem.InactiveDefaultPath;
              mInactiveUseUniqueFolder = newItem.InactiveUseUniqueFolder;
              mObsoleteDefaultPath = newItem.ObsoleteDefaultPath;
              mObsoleteUseUniqueFolder = newItem.ObsoleteUseUniqueFolder;
              mApprovalTemplateID = newItem.ApprovalTemplateID;
              mDocumentNumberSequenceID = newItem.DocumentNumberSequenceID;
              mPasswordOnExport = newItem.PasswordOnExport;
              mOfficePluginTagsEnabled = newItem.OfficePluginTagsEnabled;
            }
        }

        /// <summary>
        /// ReviewPeriodDuration becomes 12 only while it still holds -1, so a value already set,
        /// such as 6, is kept; base defaults are applied afterwards.
        /// </summary>
        protected override void AssignClientDefaults()
        {
            if (mReviewPeriodDuration == -1)
            {
                mReviewPeriodDuration = 12;
            }

            base.AssignClientDefaults();
        }

        /// <summary>
        /// Builds the stored-procedure parameters for a save.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
          // A delete needs only the parameters the base supplies, so it returns early without this
          // type's fields.
          if (updateType == BusinessBaseUpdateType.Delete)
          {
            return base.GetParametersCollection(updateType);
          }

          // Insert and update start from the base parameters and append one per editable field.
          // Int and string fields also pass the same -1 or empty string they start with; the flags
          // pass no extra value.
          ArrayList parameterList = new ArrayList(base.GetParametersCollection(updateType));
          parameterList.Add(ConnectionFactory.GetParameter("@ReviewPeriodDuration", mReviewPeriodDuration, -1));
          parameterList.Add(ConnectionFactory.GetParameter("@AttachmentStorageType", (int)mAttachmentStorageType, -1));
          parameterList.Add(ConnectionFactory.GetParameter("@DraftDefaultPath", mDraftDefaultPath, string.Empty));
          parameterList.Add(ConnectionFactory.GetParameter("@DraftUseUniqueFolder", mDraftUseUniqueFolder));
          parameterList.Add(ConnectionFactory.GetParameter("@ActiveDefaultPath", mActiveDefaultPath, string.Empty));
          parameterList.Add(ConnectionFactory.GetParameter("@ActiveUseUniqueFolder", mActiveUseUniqueFolder));
          parameterList.Add(ConnectionFactory.GetParameter("@InactiveDefaultPath", mInactiveDefaultPath, string.Empty));
          parameterList.Add(ConnectionFactory.GetParameter("@InactiveUseUniqueFolder", mInactiveUseUniqueFolder));
          parameterList.Add(ConnectionFactory.GetParameter("@ObsoleteDefaultPath", mObsoleteDefaultPath, string.Empty));
          parameterList.Add(ConnectionFactory.GetParameter("@ObsoleteUseUniqueFolder", mObsoleteUseUniqueFolder));
          parameterList.Add(ConnectionFactory.GetParameter("@ApprovalTemplateID", mApprovalTemplateID, -1));
          parameterList.Add(ConnectionFactory.GetParameter("@DocumentNumberSequenceID", mDocumentNumberSequenceID, -1));
          parameterList.Add(ConnectionFactory.GetParameter("@PasswordOnExport", mPasswordOnExport));
          parameterList.Add(ConnectionFactory.GetParameter("@OfficePluginTagsEnabled", mOfficePluginTagsEnabled));

          // ToArray with the element type returns a real IDataParameter[]; a plain ToArray returns
          // object[], and this cast would then fail.
          return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Base update handling runs first, then cached XPO security data is cleared so it reflects
        /// the changed type.
        /// </summary>
        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);

            ResetXpoSecurityCache();
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.DocumentType; }
        }

        protected override ModuleKey Module
        {
          get { return ModuleKey.Documents; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Does nothing when no XPO cache service is registered or the object is invalid. Otherwise
        /// it asks the service to clear security for the connection resolved from this object's
        /// ConnectionID.
        /// </summary>
        private void ResetXpoSecurityCache()
        {
            if (XpoDataPortalCacheLocator.Service == null || !base.IsValid)
            {
                return;
            }

            // Notify XPO Cache to clean security
            XpoDataPortalCacheLocator.Service.ClearSecurity(ServerConnectionRetriever.GetConnection(base.ConnectionID));
        }

        #endregion

    }
}
