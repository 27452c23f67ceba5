/*
 * Child list of the persons and groups an incident folder is published to. It is created empty for
 * a new folder or loaded by the base Fetch with the owning folder. Each row becomes an
 * IncidentFolderPublishedToItem, and new entries are built by CreateNewPublishedToItem.
 */
using System;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
    {
        #region Base Members

        #region Constructors

        private IncidentFolderPublishedToItemsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
            // Sorting and find are enabled before the list is marked as a child and registered.
            RegisterToObjects();
        }

        #region Internal

        internal static IncidentFolderPublishedToItemsCollection NewIncidentFolderPublishedToItemsCollection()
        {
            return new IncidentFolderPublishedToItemsCollection();
        }

        internal static IncidentFolderPublishedToItemsCollection GetIncidentFolderPublishedToItemsCollection(IncidentFolder parent)
        {
            IncidentFolderPublishedToItemsCollection localObj = new IncidentFolderPublishedToItemsCollection();
            localObj.Fetch(parent);
            // The folder is passed so the base fetch can select its published-to rows.
            return localObj;
        }

        #endregion

        #endregion

        #endregion // Base Members

        #region DataPortal Methods

        #region Protected

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return IncidentFolderPublishedToItem.GetIncidentFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectIncidentFolderPublishedToItemsByIncidentFolderIDOnIncidentFolderID";
            }
        }

        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            IncidentFolderPublishedToItem newItem = IncidentFolderPublishedToItem.NewIncidentFolderPublishedToItem();
            // isGroup chooses which pair receives id and name, and the other pair is left unset.
            // For example, id 42, name Ops and isGroup true give GroupID 42 and GroupName Ops.
            if (!isGroup)
            {
                newItem.PersonID = id;
                newItem.PersonName = name;
            }
            else
            {
                newItem.GroupID = id;
                newItem.GroupName = name;
            }
            return newItem;
        }
        #endregion

        #endregion // DataPortal Methods
    }
}
