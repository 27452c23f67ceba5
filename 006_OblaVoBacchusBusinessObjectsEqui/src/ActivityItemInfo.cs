/*
 * Holds a flat, read-only snapshot of an activity item joined with its definition, equipment item
 * and related names, for folder-style listings. GetSelectProperties lists 21 query fields in
 * exactly the order Fetch reads columns 0 to 20, so the two must change together. A loaded
 * snapshot can also be refreshed in place from an EquipmentItem object tree instead of
 * re-querying. Security is checked per instance, and viewing depends on the ActivityItemFolderView
 * command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// Summary description for ActivityItemInfo.
    /// </summary>
    [Serializable]
    public class ActivityItemInfo : BacchusReadOnlyBase
    {
        #region Attributes

        /// <summary>
        /// Both IDs stay at -1 until a fetch fills them.
        /// </summary>
        private int mAssetID = -1;
        private int mActivityDefinitionID = -1;

        private string mAssetNumber = string.Empty;
        private string mAssetTypeName = string.Empty;
        private string mAssetSerialNumber = string.Empty;
        private string mAssetLocationDescription = string.Empty;

        private string mActivityTypeName = string.Empty;
        private string mActivityTypeOwnerPersonName = string.Empty;
        /// <summary>
        /// Stored as an int and cast to ActivityPeriodType only on read, so it is -1 until fetched.
        /// </summary>
        private int mActivityTypeActivityPeriod = -1;
        private string mActivityTypeAssociatedProcedure = string.Empty;
        /// <summary>
        /// Constructed with true, so an empty date is treated as the minimum date; Fetch passes
        /// this same EmptyIsMin setting back to the reader.
        /// </summary>
        private SmartDate mActivityDueDate = new SmartDate(true);
        private SmartDate mActivityPerformedDate = new SmartDate(true);
        private string mActivityOwner = string.Empty;
        private string mActivityPerformedByPerson = string.Empty;
        private string mActivityFileAttachmentDescription = string.Empty;
        private string mActivityOutcomeDescription = string.Empty;
        private string mActivityComment = string.Empty;
        private string mActivityCertificateNumber = string.Empty;
        private string mActivityStandardItem = string.Empty;
        private string mActivityStandardCertificateNumber = string.Empty;

        #endregion

        #region Public properties

        public int AssetID
        {
            get{ return mAssetID; }
        }
        public int ActivityDefinitionID
        {
            get { return mActivityDefinitionID; }
        }
        public string AssetLocationDescription
        {
            get { return mAssetLocationDescription; }
        }
        public string AssetTypeName
        {
            get { return mAssetTypeName; }
        }
        public string AssetNumber
        {
            get { return mAssetNumber; }
        }
        public string AssetSerialNumber
        {
            get { return mAssetSerialNumber; }
        }
        public string ActivityTypeName
        {
            get { return mActivityTypeName; }
        }
        public string ActivityTypeOwnerPersonName
        {
            get { return mActivityTypeOwnerPersonName; }
        }
        public ActivityPeriodType ActivityTypePeriod
        {
            get { return (ActivityPeriodType)mActivityTypeActivityPeriod; }
        }
        public string ActivityTypeAssociatedProcedure
        {
            get { return mActivityTypeAssociatedProcedure; }
        }
        /// <summary>
        /// Applies the display format to the stored SmartDate on every read before returning its
        /// Text.
        /// </summary>
        public string ActivityDueDate
        {
            get
            {
                DateFormat.ApplyFormat(mActivityDueDate);
                return mActivityDueDate.Text;
            }
        }
        /// <summary>
        /// With empty-is-min dates, an unset due date comes back as DateTime.MinValue.
        /// </summary>
        public DateTime ActivityDueDateTime
        {
            get { return mActivityDueDate.Date; }
        }
        public string ActivityPerformedDate
        {
            get
            {
                DateFormat.ApplyFormat(mActivityPerformedDate);
                return mActivityPerformedDate.Text;
            }
        }
        public DateTime ActivityPerformedDateTime
        {
            get { return mActivityPerformedDate.Date; }
        }
        public string ActivityOwnerName
        {
            get { return mActivityOwner; }
        }
        public string ActivityPerformedByPersonName
        {
            get { return mActivityPerformedByPerson; }
        }
        public string ActivityFileAttachmentDescription
        {
            get { return mActivityFileAttachmentDescription; }
        }
        public string ActivityOutcomeDescription
        {
            get { return mActivityOutcomeDescription; }
        }
        public string ActivityComment
        {
            get { return mActivityComment; }
        }
        public string ActivityCertificateNumber
        {
            get { return mActivityCertificateNumber; }
        }
        public string ActivityStandardItemDescription
        {
            get { return mActivityStandardItem; }
        }
        public string ActivityStandardCertificateNumber
        {
            get { return mActivityStandardCertificateNumber; }
        }
        #endregion

        /// <summary>
        /// The textBased flag is passed through to Fetch and from there to the base fetch.
        /// </summary>
        public static ActivityItemInfo GetActivityItemInfo(SafeDataReader reader, bool textBased)
        {
            ActivityItemInfo info = new ActivityItemInfo();
            info.Fetch(reader, textBased);
            return info;
        }

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            ActivityItemInfo rObj = roObject as ActivityItemInfo;
            return;
        }

        /// <summary>
        /// Each dotted path follows foreign keys from ActivityItem; for example, the fifth field
        /// reaches the equipment item's type and reads its CalculatedPath. The order must match
        /// Fetch's column indexes.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection collection;
            collection = new FieldCollection();
			collection.Add(new Field("ActivityItem.ID"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.EquipmentItemID"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.EquipmentItemID.Number"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.EquipmentItemID.EquipmentItemTypeID.CalculatedPath"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.EquipmentItemID.SerialNumber"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.EquipmentItemID.EquipmentItemLocationID.CalculatedPath"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.ActivityTypeID.Name"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.OwnerPersonID.FullName"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.ActivityPeriodType"));
			collection.Add(new Field("ActivityItem.ActivityDefinitionID.AssociatedDocumentID.Title"));
			collection.Add(new Field("ActivityItem.DueDate"));
			collection.Add(new Field("ActivityItem.PerformedDate"));
			collection.Add(new Field("ActivityItem.OwnerPersonID.FullName"));
			collection.Add(new Field("ActivityItem.PerformedByPersonID.FullName"));
			collection.Add(new Field("ActivityItem.AttachmentName"));
			collection.Add(new Field("ActivityItem.OutcomeID.Name"));
			collection.Add(new Field("ActivityItem.Comment"));
			collection.Add(new Field("ActivityItem.CertificateNumber"));
			collection.Add(new Field("ActivityItem.StandardItemID.CalculatedPath"));
			collection.Add(new Field("ActivityItem.StandardCertificateNumber"));

            return collection;
        }
        /// <summary>
        /// Reads columns by position from the GetSelectProperties order. For example, index 4 is
        /// the type path, 9 is the period as an int, and 11 and 12 are the dates. The base fetch
        /// runs last, after this object's own columns.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32(0));
            mActivityDefinitionID = reader.GetInt32(1);
            mAssetID = reader.GetInt32(2);
            mAssetNumber = reader.GetString(3);
            mAssetTypeName = reader.GetString(4);
            mAssetSerialNumber = reader.GetString(5);
            mAssetLocationDescription = reader.GetString(6);
            mActivityTypeName = reader.GetString(7);
            mActivityTypeOwnerPersonName = reader.GetString(8);
            mActivityTypeActivityPeriod = reader.GetInt32(9);
            mActivityTypeAssociatedProcedure = reader.GetString(10);
			mActivityDueDate = reader.GetSmartDate(11, mActivityDueDate.EmptyIsMin);
            mActivityPerformedDate = reader.GetSmartDate(12, mActivityPerformedDate.EmptyIsMin);
            mActivityOwner = reader.GetString(13);
            mActivityPerformedByPerson = reader.GetString(14);
            mActivityFileAttachmentDescription = reader.GetString(15);
            mActivityOutcomeDescription = reader.GetString(16);
            mActivityComment = reader.GetString(17);
            mActivityCertificateNumber = reader.GetString(18);
            mActivityStandardItem = reader.GetString(19);
            mActivityStandardCertificateNumber = reader.GetString(20);
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Permissions are requested using the current user's session, user and connection IDs.
        /// Unlike ActivityItem, viewing here is decided by CanView for the ActivityItemFolderView
        /// command.
        /// </summary>
        protected override void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();

            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID()
                , SecurableObjectType.ActivityItem, IdentityUtils.GetCurrentUserID(), ID, IdentityUtils.GetCurrentUserConnectionID());
            mCanView = securityClient.CanView(IdentityUtils.GetCurrentUserSessionID(), this, SecurableCommandID.ActivityItemFolderView);
        }
        #region To update from EquipmentItem
        /// <summary>
        /// Cannot be executed on a client copy.
        /// </summary>
        /// <param name="item"></param>
        public void CopyValuesFromEquipmentItem(EquipmentItem item)
        {
            // Requires that the equipment item's loaded definitions contain mActivityDefinitionID
            // and that the definition's items contain this ID. The as-casts would otherwise yield
            // null before the fields are read.
            mAssetNumber = item.Number;
            mAssetLocationDescription = item.EquipmentItemLocationDescription;            
            mAssetSerialNumber = item.SerialNumber;
            mAssetTypeName = item.EquipmentItemTypeDescription;

            ActivityDefinition aDef = item.ActivityDefinitions.ItemByID(mActivityDefinitionID) as ActivityDefinition;
            mActivityTypeActivityPeriod = (int)aDef.PeriodType;
            mActivityTypeAssociatedProcedure = aDef.AssociatedDocumentDescription;
            mActivityTypeName = aDef.ActivityTypeDescription;
            mActivityTypeOwnerPersonName = aDef.OwnerPersonName;

            ActivityItem aItem = aDef.ActivityItems.ItemByID(this.ID) as ActivityItem;
            // The due date is set through the existing SmartDate's Date property, while the
            // performed date is replaced with a new SmartDate built from PerformedDateTime.
            mActivityDueDate.Date = aItem.DueDateTime;
            mActivityPerformedDate = new SmartDate(aItem.PerformedDateTime);
            mActivityOwner = aItem.OwnerPersonName;
            mActivityPerformedByPerson = aItem.PerformedByPersonName;
            mActivityFileAttachmentDescription = aItem.AttachmentName;
            mActivityOutcomeDescription = aItem.OutcomeDescription;
            mActivityComment = aItem.Comment;
            mActivityCertificateNumber = aItem.CertificateNumber;
            mActivityStandardItem = aItem.StandardItemDescription;
            mActivityStandardCertificateNumber = aItem.StandardCertificateNumber;
        }

        #endregion
    }
}
