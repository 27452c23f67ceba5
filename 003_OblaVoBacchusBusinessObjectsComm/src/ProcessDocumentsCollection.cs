/*
 * Keeps the document links of one process and loads them from the database.
 * GetProcessDocumentsCollection asks the Session2 singleton for the list with criteria holding the
 * process ID; DataPortal_Fetch hands that ID to Fetch, which runs a stored procedure and turns
 * each row into a ProcessDocument. New links, including ones built from an RODocument, go through
 * Add, which ignores items Contains already finds. Lookups, removal by ID and deleted-item checks
 * scan in order and stop at the first match.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    using CSLA;
    using CSLA.Data;
    using OblaVo.CSLAUtils.Session;
    using GotDotNet.ApplicationBlocks.Data;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class ProcessDocumentsCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// Reachable only through the factories; enables sorting and finding and marks the
        /// collection as a child.
        /// </summary>
        private ProcessDocumentsCollection()
        {
            base.AllowSort = true;
            base.AllowFind = true;
            base.MarkAsChild();
        }

        public void Add(ProcessDocument item)
        {
            if (!this.Contains(item))
            {
                base.List.Add(item);
            }
        }

        public ProcessDocument AddNewProcessDocument()
        {
            ProcessDocument item = ProcessDocument.NewProcessDocument();
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Copies ID, title, number and type from the given RODocument, then adds the link unless
        /// an equal one is already present.
        /// </summary>
        public ProcessDocument AddNewProcessDocument(RODocument document)
        {
            ProcessDocument item = ProcessDocument.NewProcessDocument(document);
            this.Add(item);
            return item;
        }

        public ProcessDocument AddNewProcessDocument(int documentID)
        {
            ProcessDocument item = ProcessDocument.NewProcessDocument(documentID);
            this.Add(item);
            return item;
        }

        public ProcessDocument AddNewProcessDocument(int documentID, string description)
        {
            ProcessDocument item = ProcessDocument.NewProcessDocument(documentID, description);
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Uses each item's Equals, so the answer depends on how equality is defined for
        /// ProcessDocument.
        /// </summary>
        public bool Contains(ProcessDocument item)
        {
            foreach (ProcessDocument child in base.List)
            {
                if (child.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (ProcessDocument child in base.List)
            {
                if (child.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches the base-class deletedList instead of the live List.
        /// </summary>
        public bool ContainsDeleted(ProcessDocument item)
        {
            foreach (ProcessDocument child in base.deletedList)
            {
                if (child.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (ProcessDocument child in base.deletedList)
            {
                if (child.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        internal static ProcessDocumentsCollection GetProcessDocumentsCollection(Process parent)
        {
            // Cast with as, so a result of another type comes back as null.
            return (Session2.Instance().GetList(new Criteria(parent.ID)) as ProcessDocumentsCollection);
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria criteria2 = criteria as Criteria;
            // mParentID holds the process ID the factory put in the criteria.
            this.Fetch(criteria2.mParentID);
        }

        private void Fetch(int parentID)
        {
            using (IDbConnection connection = base.CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // Returns rows for the single process ID; each becomes a child added directly
                    // to List, so Add's duplicate scan is skipped during a load.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectProcessDocumentsByProcessIDOnProcessID", new object[] { parentID })))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                base.List.Add(ProcessDocument.GetProcessDocument(reader));
                            }
                        }
                        finally
                        {
                            // Closed in finally, like the connection below, so both are released
                            // even if reading a row throws.
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        internal static ProcessDocumentsCollection NewProcessDocumentsCollection()
        {
            return new ProcessDocumentsCollection();
        }

        /// <summary>
        /// Returns the first document with this ID, or null when none matches.
        /// </summary>
        public ProcessDocument ProcessDocumentByID(int ID)
        {
            foreach (ProcessDocument document in base.List)
            {
                if (document.ID.Equals(ID))
                {
                    return document;
                }
            }
            return null;
        }

        public void Remove(ProcessDocument item)
        {
            if (this.Contains(item))
            {
                base.List.Remove(item);
            }
        }

        public void Remove(int ID)
        {
            foreach (ProcessDocument document in base.List)
            {
                if (document.ID.Equals(ID))
                {
                    // Only the first match is removed; the immediate return keeps the loop from
                    // going on over the list it just changed.
                    this.Remove(document);
                    return;
                }
            }
        }

        public ProcessDocument this[int index]
        {
            get
            {
                // Null when the item at that index is not a ProcessDocument.
                return (base.List[index] as ProcessDocument);
            }
        }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mParentID = -1;

            public Criteria(int parentID) : base(typeof(ProcessDocumentsCollection))
            {
                this.mParentID = parentID;
            }
        }
    }
}
