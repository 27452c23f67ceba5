/*
 * Holds the processes linked to one document as DocumentRelatedProcess children, loaded by the
 * owner's DocumentID. GetDocumentRelatedProcessesCollection wraps that ID in the private Criteria
 * and hands it to Session2. DataPortal_Fetch unpacks the same Criteria type, runs one stored
 * procedure and adds one child per row. The Add overloads skip items that Contains already finds,
 * Remove works on the live list, and ContainsDeleted looks in deletedList.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class DocumentRelatedProcessesCollection : BacchusBusinessCollectionBase
    {

        #region Constructors

        /// <summary>
        /// Private, so only the static factories create it; MarkAsChild ties the list to its owning
        /// document.
        /// </summary>
        private DocumentRelatedProcessesCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        public DocumentRelatedProcess this[int index]
        {
            get
            {
                return (this.List[index] as DocumentRelatedProcess);
            }
        }

        /// <summary>
        /// Copies each source process's ID and description onto a new item, so the source instances
        /// are never shared.
        /// </summary>
        public void Add(DocumentRelatedProcessesCollection existingProcesses)
        { 
            foreach(DocumentRelatedProcess p in existingProcesses)
            {
                DocumentRelatedProcess rp = AddNewDocumentProcess(p.ID);
                rp.ProcessDescription = p.ProcessDescription;
            }
        }

        public void Add(DocumentRelatedProcess item)
        {
            // Duplicates are dropped silently: the item is added only when Contains finds no item
            // equal to it.
            if (!Contains(item)) List.Add(item);
        }

        public DocumentRelatedProcess AddNewDocumentProcess()
        {
            // -1 serves as the ID of a process not yet chosen.
            return AddNewDocumentProcess(-1);
        }

        public DocumentRelatedProcess AddNewDocumentProcess(int relatedProcessID)
        {
            DocumentRelatedProcess rp = DocumentRelatedProcess.NewDocumentRelatedProcess(relatedProcessID);
            Add(rp);
            return rp;
        }

        public DocumentRelatedProcess AddNewDocumentProcess(ROProcess process)
        {
            DocumentRelatedProcess rp = DocumentRelatedProcess.NewDocumentRelatedProcess(process.ID);
            // The description comes from the process's FullName, so ProcessName can be derived
            // from it immediately.
            rp.ProcessDescription = process.FullName;
            Add(rp);
            return rp;
        }

        public void Remove(DocumentRelatedProcess item)
        {
            if (Contains(item)) this.List.Remove(item);
        }

        /// <summary>
        /// Removes only the first item whose ID matches; with no match nothing changes.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (DocumentRelatedProcess rp in List)
            {
                if (rp.ID.Equals(ID))
                {
                    Remove(rp);
                    // The loop must stop once the list has changed, because its enumerator cannot
                    // go on.
                    break;
                }
            }
        }

        /// <summary>
        /// Delegates to the inherited CopyTo and returns its result unchanged.
        /// </summary>
        internal bool UpdateDocumentRelatedProcesses(DocumentRelatedProcessesCollection relatedProcesses)
        {
            return CopyTo(relatedProcesses);
        }

        public bool Contains(DocumentRelatedProcess item)
        {
            foreach (DocumentRelatedProcess rp in List)
            {
                if (rp.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on ID alone, unlike Contains(item), which relies on Equals.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (DocumentRelatedProcess rp in List)
            {
                if (rp.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as Contains(item), but run over deletedList rather than the live list.
        /// </summary>
        public bool ContainsDeleted(DocumentRelatedProcess item)
        {
            foreach (DocumentRelatedProcess rp in deletedList)
            {
                if (rp.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (DocumentRelatedProcess rp in deletedList)
            {
                if (rp.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        internal static DocumentRelatedProcessesCollection NewDocumentRelatedProcessesCollection()
        {
            return new DocumentRelatedProcessesCollection();
        }

        internal static DocumentRelatedProcessesCollection GetDocumentRelatedProcessesCollection(Document parent)
        {
            // The result is cast with as, so anything returned that is not this type comes back as
            // null.
            return Session2.Instance().GetList(new Criteria(parent.DocumentID)) as DocumentRelatedProcessesCollection;
        }

        #region Data Access

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 stands only until the constructor stores the parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(
               int parentID) : base(typeof(DocumentRelatedProcessesCollection))
            {
                this.mParentID = parentID;
            }
        }

        /// <summary>
        /// Expects the Criteria defined here; any other type makes the cast yield null, and reading
        /// mParentID then throws.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria dataPortalCriteria = criteria as Criteria;
            Fetch(dataPortalCriteria.mParentID);
        }

        private void Fetch(Document parent)
        {
            Fetch(parent.DocumentID);
        }

        private void Fetch(int parentID)
        {
            // The connection is opened here and closed in the outer finally, so it is released
            // even when reading throws.
            using (IDbConnection connection = CreateConnection())
            {
                // open the connection
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    // Runs the stored procedure with parentID as its only argument; each row is
                    // read through SafeDataReader by the item's factory.
                    using (SafeDataReader reader = new SafeDataReader(
                                                        helper.ExecuteReader(
                                                           connection,
                                                           "SelectDocumentRelatedProcessesByDocumentIDOnDocumentID",
                                                           parentID
                                                        )
                                                    )
                          )
                    {
                        try
                        {
                            // Note: We do not call IsNew = false for the child collection items
                            while (reader.Read())
                            {
                                // Rows go straight into List through the item factory, so the
                                // duplicate check in Add is not applied while loading.
                                List.Add(DocumentRelatedProcess.GetDocumentRelatedProcess(reader));
                            }

                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    // close the connection since it could be pooled
                    connection.Close();
                }
            }
        }

        #endregion //Data Access

    }
}
