/*
 * Holds the child collection of published-to items for a people folder. It is either created empty
 * or fetched for a given PeopleFolder with its stored procedure, and each row becomes a
 * PeopleFolderPublishedToItem. CreateNewPublishedToItem builds one new item for either a person or
 * a group.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class PeopleFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
    {
        #region Constructors

        private PeopleFolderPublishedToItemsCollection()
        {
            // Marked as a child because it lives inside a folder.
            MarkAsChild();
        }

        #endregion

        #region Creators

        internal static PeopleFolderPublishedToItemsCollection NewPeopleFolderPublishedToItemsCollection()
        {
            return new PeopleFolderPublishedToItemsCollection();
        }

        internal static PeopleFolderPublishedToItemsCollection GetPeopleFolderPublishedToItemsCollection(PeopleFolder parent)
        {
            PeopleFolderPublishedToItemsCollection lPeopleFolderPublishedToItemsCollection =
                new PeopleFolderPublishedToItemsCollection();

            // The parent folder is handed to Fetch, which determines the rows loaded by the stored
            // procedure.
            lPeopleFolderPublishedToItemsCollection.Fetch(parent);

            return lPeopleFolderPublishedToItemsCollection;
        }

        #endregion

        #region Validation

        #endregion

        #region DB

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            // Each reader row becomes one item through the item's reader factory.
            return PeopleFolderPublishedToItem.GetPeopleFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectPeopleFolderPublishedToItemsByPeopleFolderIDOnPeopleFolderID";
            }
        }

        #endregion

        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            PeopleFolderPublishedToItem child = PeopleFolderPublishedToItem.NewPeopleFolderPublishedToItem();

            // isGroup decides which pair of properties receives the ID and name, and the other
            // pair is left unset. Example: (12, name, false) sets PersonID to 12 and PersonName to
            // name.
            if (!isGroup)
            {
                child.PersonID = id;
                child.PersonName = name;
            }
            else
            {
                child.GroupID = id;
                child.GroupName = name;
            }

            return child;
        }
    }
}
