/*
 * Provides the audit variant of Folder. New folders get an ID from Session2 and their child
 * collections immediately. Stored folders are read through the session or from a data reader, and
 * the overrides supply the audit-specific published-to and related-audit collections.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Description of AuditFolder.
	/// </summary>
    [Serializable()]
	public class AuditFolder : Folder
	{
        #region Business Methods

        #endregion
        #region Constructor

        /// <summary>
        /// Every constructor path chains here, so each folder is registered to objects.
        /// </summary>
        private AuditFolder():base()
		{
            this.RegisterToObjects();
        }

        /// <summary>
        /// A new folder always gets an empty published-to collection; only User-type folders also
        /// get an empty related-audits collection.
        /// </summary>
        private AuditFolder(int ID, FolderType type)
            : this()
        {
            SetID(ID);
            InitialisePublishedToItems();
            mFolderType = type;
            if (mFolderType == FolderType.User)
                InitialiseRelatedObjects();
        }

        private void InitialiseRelatedObjects()
        {
            mRelatedObjectsCollection = AuditFolderAuditsCollection.NewAuditFolderAuditsCollection();
        }

        private void InitialisePublishedToItems()
        {
            mPublishedToItemsCollection = AuditFolderPublishedToItemsCollection.NewAuditFolderPublishedToItemsCollection();
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// Select fields are looked up by the type name "AuditFolder".
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return Folder.GetSelectProperties(typeof(AuditFolder).Name);
        }

        public static AuditFolder NewAuditFolder(FolderType type)
        {
            return new AuditFolder(Session2.NewID, type);
        }

        public static AuditFolder GetAuditFolder(int ID)
        {
            return Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(ID, typeof(AuditFolder))) as AuditFolder;
        }

        /// <summary>
        /// Builds a folder from the current reader row.
        /// </summary>
        internal static AuditFolder GetAuditFolder(SafeDataReader reader)
        {
            AuditFolder folder = new AuditFolder();
            folder.Fetch(reader,false);
            return folder;
        }
		#endregion

        #region Data Access/Update

        protected override FolderPublishedToItemsCollection FetchPublishedToItems()
        {
            return AuditFolderPublishedToItemsCollection.GetAuditFolderPublishedToItemsCollection(this);
        }

        /// <summary>
        /// Supplies the related-audits collection, fetched for this folder.
        /// </summary>
        protected override FolderRelatedObjectsCollection FetchRelatedObjects()
        {
            return AuditFolderAuditsCollection.GetAuditFolderAuditsCollection(this);
        }

        #endregion

        /// <summary>
        /// Sets only the view flag, to true for every audit folder.
        /// </summary>
        protected override void  ApplySecurity()
        {
            mCanView = true;
        }
	}
}
