/*
 * Decides whether a document, or one of its revisions, is referenced elsewhere, and which
 * attachment paths go with a delete. The static factory sends the IDs through the data portal to
 * DataPortal_Fetch, which picks document or revision scope and calls GetDeleteInfo on one open
 * connection. GetDeleteInfo sets IsReferenced from a series of reference counts. Only when nothing
 * is referenced does it have PopulateDeleteInfo fill ManagedAttachmentsToDelete with
 * PathDeleteInfo entries.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;


using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// CSLA Server-Side Class
    /// </summary>
    [Serializable()]
    public class DocumentDeleteStatusCheck : BacchusReadOnlyBase
    {

        #region Member Variables
    
        private bool mIsReferenced;
        /// <summary>
        /// Filled only when the target is not referenced; otherwise it stays empty.
        /// </summary>
        private ArrayList mManageAttachmentsToDelete;

        #endregion Member Variables

        private DocumentDeleteStatusCheck()
        {
            mManageAttachmentsToDelete = new ArrayList();
        }


        #region Properties
        public bool IsReferenced
        {
            get
            {
                return mIsReferenced;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes a caller makes are seen by this object.
        /// </summary>
        public ArrayList ManagedAttachmentsToDelete
        {
            get
            {
                return mManageAttachmentsToDelete;
            }
        }

        #endregion Properties

        #region Overrides
        
        #endregion
            
        #region Data Access
        /// <summary>
        /// Get the delete status for a document or one of its revisions
        /// </summary>
        public static DocumentDeleteStatusCheck GetDocumentDeleteStatusCheck(int documentID, int revisionID, bool allRevisions)
        {
            return Session2.Instance().GetObject(
              new Criteria(documentID, revisionID, allRevisions)) as DocumentDeleteStatusCheck;
        }

        protected override void DataPortal_Fetch(object criteria)
        {

            Criteria crit = (Criteria)criteria;

            Fetch(crit.mDocumentID, crit.mRevisionID, crit.mAllRevisions);
 
        }

        private void Fetch(int documentID, int revisionID, bool allRevisions)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // When only a revision is asked for, the procedure's count for that revision
                    // is checked first.
                    if (!allRevisions)
                    {
                        int count = (int)helper.ExecuteScalar(conn, "CountDocumentRevisionsByRevisionID", revisionID);
                        // A count of exactly 1 widens the check to the whole document. The code
                        // then uses documentID and the document-level procedures instead of
                        // revisionID.
                        if (count == 1)
                        {
                            allRevisions = true;
                        }
                    }
                    GetDeleteInfo(conn, helper, allRevisions ? documentID : revisionID, allRevisions);
                }
                finally
                {
                    conn.Close();
                }
            }
        } 
        #endregion Data Access

        #region Private Helpers

        private void GetDeleteInfo(IDbConnection conn, AdoHelper helper, int checkID, bool allRevisions)
        {
            string procedureName = allRevisions ? "CountDocumentReferences" : "CountRevisionReferences";

            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, procedureName, checkID)))
            {
                mIsReferenced = false;
                try
                {
                    // The count procedure returns 7 result sets for a document and 6 for a
                    // revision, each with one count in column 0. The loop stops at the first count
                    // above zero. Example: counts 0, 0, 2 stop on the third set with IsReferenced
                    // true.
                    for (int i = 0; i < (allRevisions ? 7 : 6); i++)
                    {
                        if (reader.Read())
                        {
                            // An empty result set leaves mIsReferenced as it was, which inside
                            // this loop is always false.
                            mIsReferenced = (reader.GetInt32(0) > 0);
                        }
                        if (mIsReferenced)
                        {
                            break;
                        }
                        reader.NextResult();
                    }
                }
                finally
                {
                    reader.Close();
                }
            }

            // Paths are gathered only when nothing refers to the target.
            if (!mIsReferenced)
            {
                string procedureName2 = allRevisions ? "SelectDocumentLinkedAttachmentPaths" : "SelectRevisionLinkedAttachmentPaths";

                using (SafeDataReader reader2 = new SafeDataReader(helper.ExecuteReader(conn, procedureName2, checkID)))
                {
                    try
                    {
                        // The path procedure gives 3 result sets for a document and 2 for a
                        // revision.
                        PopulateDeleteInfo(reader2, allRevisions ? 3 : 2);
                    }
                    finally
                    {
                        //drain the result set
                        reader2.Close();
                    }
                }
            }
        }

        private void PopulateDeleteInfo(SafeDataReader attachmentPathsReader, int resultSetCount)
        {
            SortedList sortedPaths = new SortedList(); // We need to remove duplicates this way.

            int resultSetCounter = 0;
            while (resultSetCounter < resultSetCount)
            {
                while (attachmentPathsReader.Read())
                {
                    string path = attachmentPathsReader.GetString(0);
                    bool doRemove = true;

                    if (resultSetCounter == 0)
                    {
                        // Only the first result set has the creator and managed columns. There, a
                        // path is marked for removal when the creator is non-blank or the path is
                        // managed; paths from later sets are always marked for removal.
                        string creator = attachmentPathsReader.GetString(1);    // Default text file storage
                        bool managedPath = attachmentPathsReader.GetBoolean(2); // Linked attachments are not managed paths  
                        doRemove = (creator.Trim().Length > 0) | managedPath; 
                    }

                    // Empty paths are skipped and duplicates are dropped. The first occurrence
                    // keeps its removal flag, even if a later set would flag the path differently.
                    if (!String.IsNullOrEmpty(path) && !sortedPaths.ContainsKey(path))
                    {
                        sortedPaths.Add(path, doRemove);
                    }
                }

                attachmentPathsReader.NextResult();
                resultSetCounter++;
            }

            foreach (DictionaryEntry entry in sortedPaths)
            {
                // The SortedList is walked in ascending key order and each entry is inserted at
                // the front, so the final list is in descending order. Example: paths "a", "c",
                // "b" end up as "c", "b", "a".
                mManageAttachmentsToDelete.Insert(0, new PathDeleteInfo((string)entry.Key, (bool)entry.Value)); // insert into beginning of collection.
            }
        }
        #endregion

        #region Criteria

        /// <summary> 
        /// CSLA Criteria 
        /// </summary> 
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 and false are only defaults; the constructor always overwrites all three fields.
            /// </summary>
            public int mDocumentID = -1;
            public int mRevisionID = -1;
            public bool mAllRevisions = false;

            /// <summary> 
            /// Default constructor. 
            /// </summary> 
            public Criteria(int documentID, int revisionID, bool allRevisions) : base(typeof(DocumentDeleteStatusCheck))
            {
                mDocumentID = documentID;
                mRevisionID = revisionID;
                mAllRevisions = allRevisions;
            }
        }

        #endregion Criteria
    }
}
