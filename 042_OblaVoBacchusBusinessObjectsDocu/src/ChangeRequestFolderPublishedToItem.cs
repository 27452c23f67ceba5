/*
 * Represents a folder published-to entry for change request folders, as a child object. New
 * entries get an ID from Session2.NewID, and loaded entries are filled from a reader by the base
 * Fetch.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.TypeFactory;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestFolderPublishedToItem : FolderPublishedToItem
    {
        #region Constructors

        private ChangeRequestFolderPublishedToItem()
        {
            // Every entry is marked as a child, whichever factory method creates it.
            MarkAsChild();
        }

        private ChangeRequestFolderPublishedToItem(int ID)
            : this()
        {
            SetID(ID);
        }

        #endregion

        #region Factory Methods

        internal static ChangeRequestFolderPublishedToItem NewChangeRequestFolderPublishedToItem()
        {
            // A fresh session ID is assigned here, unlike the reader path, which takes its ID from
            // the row.
            return new ChangeRequestFolderPublishedToItem(Session2.NewID);
        }

        internal static ChangeRequestFolderPublishedToItem GetChangeRequestFolderPublishedToItem(SafeDataReader reader)
        {
            ChangeRequestFolderPublishedToItem changeRequestFolderPublishedToItem = new ChangeRequestFolderPublishedToItem();
            changeRequestFolderPublishedToItem.Fetch(reader);

            return changeRequestFolderPublishedToItem;
        }

        #endregion
    }
}
