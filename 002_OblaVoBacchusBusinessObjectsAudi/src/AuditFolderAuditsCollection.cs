/*
 * Lists the audits linked to an audit folder, as a child collection. Loading is done by the base
 * Fetch for a parent folder. The overrides supply the stored procedure name, the per-row factory
 * and the factory for new links. Items are AuditFolderAudit objects.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Definition of AuditFolderAuditsCollection (Collection).
	/// </summary>
    [Serializable()]
	public class AuditFolderAuditsCollection : FolderRelatedObjectsCollection
	{

        #region Business Methods

        /// <summary>
        /// Hides the base indexer to return AuditFolderAudit, or null when the element is of
        /// another type.
        /// </summary>
        public new AuditFolderAudit this[int index]
        {
            get { return List[index] as AuditFolderAudit; }
        }

        /// <summary>
        /// Delegates to the base AddItem.
        /// </summary>
        public void Add(AuditFolderAudit item)
        {
            AddItem(item);
        }

        #endregion

        #region Constructor

        private AuditFolderAuditsCollection()
		{
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
		}
        #endregion
        #region Factory Methods

        internal static AuditFolderAuditsCollection NewAuditFolderAuditsCollection()
        {
            return new AuditFolderAuditsCollection();
        }

        /// <summary>
        /// Always makes a fresh collection and fills it for the given folder; it does not go
        /// through Session2.
        /// </summary>
        internal static AuditFolderAuditsCollection GetAuditFolderAuditsCollection(AuditFolder parent)
        {
            AuditFolderAuditsCollection coll = new AuditFolderAuditsCollection();
            coll.Fetch(parent);
            return coll;
        }
        #endregion

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return AuditFolderAudit.GetAuditFolderAudit(reader);
        }

        /// <summary>
        /// The ID passed in becomes the new link's ID (see AuditFolderAudit.NewAuditFolderAudit).
        /// </summary>
        protected override FolderRelatedObject CreateNewRelatedObject(int ID)
        {
            return AuditFolderAudit.NewAuditFolderAudit(ID);
        }
        protected override string FetchSprocName
        {
            get 
            {
                return "SelectAuditFolderAuditsByAuditFolderIDOnAuditFolderID";
            }            
        }
    }
}
