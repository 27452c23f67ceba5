/*
 * Holds the change requests linked to one change request folder. It supplies the hooks that the
 * base related-objects collection calls: the stored procedure name, how to build an entry from a
 * reader row, and how to create an entry for a given ID. The base Fetch runs the query and calls
 * PopulateChildObject for each row.
 */
using System;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestFolderChangeRequestCollection : FolderRelatedObjectsCollection
    {
        #region Constructors

        private ChangeRequestFolderChangeRequestCollection()
        {
            AllowSort = true;
            AllowFind = true;

            MarkAsChild();
            RegisterToObjects();
        }

        #endregion

        /// <summary>
        /// Hides the base indexer to return the typed entry. The `as` cast gives null for an
        /// element of another type.
        /// </summary>
        public new ChangeRequestFolderChangeRequest this[int index]
        {
            get
            {
                return List[index] as ChangeRequestFolderChangeRequest;
            }
        }

        /// <summary>
        /// Goes through the base AddItem, not directly to List.
        /// </summary>
        public void Add(ChangeRequestFolderChangeRequest item)
        {
            AddItem(item);
        }

        #region Factory Methods

        internal static ChangeRequestFolderChangeRequestCollection NewChangeRequestFolderChangeRequestCollection()
        {
            return new ChangeRequestFolderChangeRequestCollection();
        }

        internal static ChangeRequestFolderChangeRequestCollection GetChangeRequestFolderChangeRequestCollection(ChangeRequestFolder parent)
        {
            ChangeRequestFolderChangeRequestCollection collection = new ChangeRequestFolderChangeRequestCollection();
            collection.Fetch(parent);
            return collection;
        }

        #endregion

        #region Data Access

        #region Data Access - Fetch

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return ChangeRequestFolderChangeRequest.GetChangeRequestFolderChangeRequest(reader);
        }

        #endregion

        #endregion

        #region Data Access - Fetch

        /// <summary>
        /// The ID passed in becomes the entry's ID, which is the linked change request's ID.
        /// </summary>
        protected override FolderRelatedObject CreateNewRelatedObject(int ID)
        {
            return ChangeRequestFolderChangeRequest.NewChangeRequestFolderChangeRequest(ID);
        }

        protected override string FetchSprocName
        {
            get
            {
                // The stored procedure the base Fetch runs to load the links for one folder ID.
                return "SelectChangeRequestFolderChangeRequestsByChangeRequestFolderID";
            }
        }

        #endregion

    }
}
