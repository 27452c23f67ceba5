/*
 * Read-only base that checks whether an item can be deleted. It first asks a stored procedure how
 * many references point at the item. If there are none, it reads the managed attachment paths that
 * would have to be removed. Subclasses must supply both stored-procedure names, because the base
 * getters throw NotImplementedException. They may override CanDeleteDir, which defaults to false,
 * and the result-set count, which defaults to 1. The two protected flags let a subclass skip
 * either check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable]
    public partial class DeleteStatusCheckBase : BacchusReadOnlyBase<DeleteStatusCheckBase>, IDeleteStatusCheckResult
    {
        protected bool mCheckForReferences = true;
        protected bool mCheckForManagedDeletePaths = true;

        private bool mIsReferenced;
        
        private ArrayList mManageAttachmentsToDelete;

        protected DeleteStatusCheckBase()
        {
            mManageAttachmentsToDelete = new ArrayList();
        }

        public bool HasReferences
        {
            get { return mIsReferenced; }
        }


        public ArrayList DeletableManagedAttachments
        {
            get { return mManageAttachmentsToDelete; }
        }

        /// <summary>
        /// The path check runs only when enabled and the item is not referenced. When the reference
        /// check is off, mIsReferenced stays false and the path check still runs.
        /// </summary>
        protected override void Fetch(int itemID)
        {
            if (mCheckForReferences)
            {
                mIsReferenced = CheckForReferences(itemID);
            }

            if (mCheckForManagedDeletePaths && !mIsReferenced)
            {
                // The stored procedure gets the item ID as a parameter named ID. The reader is
                // disposed when reading finishes.
                using (SafeDataReader dataFilePathsReader = new SafeDataReader(DatabaseHelper.ExecuteReader(ManagedAttachmentCheckSprocName, ConnectionFactory.GetParameter("ID", itemID, -1, "Sql"), this.ConnectionID)))
                {

                    PopulateDeleteInfo(dataFilePathsReader, AttachmentResultSetCount);
                }
            }
        }

        /// <summary>
        /// Reads the first column of every row across resultSetCount result sets into a SortedList
        /// keyed by path. A path that appears twice makes Add throw ArgumentException. Inserting
        /// each entry at index 0 reverses the sorted order, so for paths a and a/b the list ends up
        /// with a/b first, then a.
        /// </summary>
        private void PopulateDeleteInfo(SafeDataReader attachmentPathsReader, int resultSetCount)
        {
            SortedList sl = new SortedList();
            for (int r = 0; r < resultSetCount; r++)
            {
                while (attachmentPathsReader.Read())
                {
                    string path = attachmentPathsReader.GetString(0);

                    sl.Add(path, CanDeleteDir(attachmentPathsReader));
                }
                attachmentPathsReader.NextResult();
            }
            foreach (DictionaryEntry de in sl)
            {
                mManageAttachmentsToDelete.Insert(0, new PathDeleteInfo((string)de.Key, (bool)de.Value));
            }
        }
        
        /// <summary>
        /// The scalar result is unboxed as int, and any count above 0 means the item is referenced.
        /// </summary>
        protected virtual bool CheckForReferences(int itemID)
        {
                object result = DatabaseHelper.ExecuteScalar(ReferenceCheckSprocName, 
                    ConnectionFactory.GetParameter("ID", itemID, -1, "Sql"), ConnectionID);

                return (int)result > 0;
        }

        protected virtual string ReferenceCheckSprocName
        {
            get { throw new NotImplementedException(); }
        }

        protected virtual string ManagedAttachmentCheckSprocName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The reader is positioned on the current path row, so an override can read other columns
        /// of that row.
        /// </summary>
        protected virtual bool CanDeleteDir(SafeDataReader reader)
        {
            return false;
        }


        protected virtual int AttachmentResultSetCount
        {
            get { return 1; }
        }

    }
}
