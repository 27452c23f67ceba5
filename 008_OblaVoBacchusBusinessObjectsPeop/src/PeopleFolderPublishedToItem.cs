/*
 * Represents one child record of a people folder, naming a single person or group the folder is
 * published to. New items get a temporary session ID, fetched items are filled from a reader, and
 * FolderIDString supplies the column name "PeopleFolderID".
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class PeopleFolderPublishedToItem : FolderPublishedToItem
    {
        #region Constructors

        private PeopleFolderPublishedToItem()
        {
            // Both constructors reach this one, so every item is marked as a child.
            MarkAsChild();
        }

        private PeopleFolderPublishedToItem(int ID):this()
        {
            SetID(ID);
        }

        #endregion

        #region Creators

        internal static PeopleFolderPublishedToItem NewPeopleFolderPublishedToItem()
        {
            // Session2.NewID gives the new item a temporary ID.
            return new PeopleFolderPublishedToItem(Session2.NewID);
        }

        internal static PeopleFolderPublishedToItem GetPeopleFolderPublishedToItem(SafeDataReader reader)
        {
            PeopleFolderPublishedToItem child = new PeopleFolderPublishedToItem();
            child.Fetch(reader);
            return child;
        }

        #endregion

        #region Validation

        #endregion

        #region DB Functions

        #endregion

        #region Overrides

        protected override string FolderIDString
        {
            get { return "PeopleFolderID"; }
        }

        #endregion
    }
}
