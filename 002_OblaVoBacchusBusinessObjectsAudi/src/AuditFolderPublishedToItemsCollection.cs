/*
 * Lists the people and groups an audit folder is published to, as a child collection registered to
 * objects. The base Fetch loads it for a parent folder using the procedure name and row factory
 * given here. New entries are built for either a person or a group.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Description of AuditFolderPublishedToItemsCollection.
	/// </summary>
    [Serializable()]
	public class AuditFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
	{
        #region Constructor

        /// <summary>
        /// Registers to objects when constructed, which the folder-audits collection does not do.
        /// </summary>
        private AuditFolderPublishedToItemsCollection()
		{
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
            RegisterToObjects();
		}
        #endregion
        #region Factory Methods

        internal static AuditFolderPublishedToItemsCollection NewAuditFolderPublishedToItemsCollection()
        {
            return new AuditFolderPublishedToItemsCollection();
        }

        /// <summary>
        /// Always makes a fresh collection and fills it for the given folder, without going through
        /// Session2.
        /// </summary>
        internal static AuditFolderPublishedToItemsCollection GetAuditFolderPublishedToItemsCollection(AuditFolder parent)
        {
            AuditFolderPublishedToItemsCollection coll = new AuditFolderPublishedToItemsCollection();
            coll.Fetch(parent);
            return coll;
        }
        #endregion

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return AuditFolderPublishedToItem.GetAuditFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectAuditFolderPublishedToItemsByAuditFolderIDOnAuditFolderID";
            }
        }

        /// <summary>
        /// isGroup decides which pair is set: group ID and name, or person ID and name. The other
        /// pair is left as the new item has it.
        /// </summary>
        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            AuditFolderPublishedToItem item = AuditFolderPublishedToItem.NewAuditFolderPublishedToItem();
            if (!isGroup)
            {
                item.PersonID = id;
                item.PersonName = name;
            }
            else
            {
                item.GroupID = id;
                item.GroupName = name;
            }
            return item;
        }
    }
}
