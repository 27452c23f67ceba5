/*
 * Represents a person or group that an audit folder is published to, as a child object. New items
 * take a fresh ID from Session2, and stored items are read from a reader row.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Description of AuditFolderPublishedToItem.
	/// </summary>
	[Serializable()]
	public class AuditFolderPublishedToItem : FolderPublishedToItem
	{
        #region Constructor

        private AuditFolderPublishedToItem()
		{
            MarkAsChild();
        }

        private AuditFolderPublishedToItem(int ID)
            : this()
        {
            this.SetID(ID);
        }
        #endregion
        #region Factory Methods

        internal static AuditFolderPublishedToItem NewAuditFolderPublishedToItem()
        {
            // Uses Session2.NewID, unlike AuditFolderAudit, whose ID is the audit ID.
            return new AuditFolderPublishedToItem(Session2.NewID);
        }

        internal static AuditFolderPublishedToItem GetAuditFolderPublishedToItem(SafeDataReader reader)
        {
            AuditFolderPublishedToItem folderPub = new AuditFolderPublishedToItem();
            folderPub.Fetch(reader);
            return folderPub;
        }

        #endregion

        /// <summary>
        /// Gives the base class the field name "AuditFolderID".
        /// </summary>
        protected override string FolderIDString
        {
            get
            {
                return "AuditFolderID";
            }
        }
    }
}
