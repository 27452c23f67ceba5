/*
 * Holds the documents linked to one AreaOfStandard as a child collection of AreaOfStandardDocument
 * items. The parent gets a filled instance from GetAreaOfStandardDocumentsCollection, which wraps
 * the parent's ID in the nested Criteria and passes it to Session2. DataPortal_Fetch then takes
 * that ID back out, and Fetch builds one item per row of a stored procedure. Callers then add
 * items through Add or the AddNew overloads, which skip anything Contains already finds, and
 * remove them by object or by ID. ContainsDeleted looks in deletedList instead of the live items.
 */
using System;
using System.Data;
using System.Collections.Generic;

using CSLA;
using CSLA.Data;
using CSLA.Server;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;
using OblaVo.Metadata;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class AreaOfStandardDocumentsCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        public AreaOfStandardDocument this[int index]
        {
            // The as cast yields null when the slot holds something other than an
            // AreaOfStandardDocument.
            get { return List[index] as AreaOfStandardDocument; }
        }

        /// <summary>
        /// Return a AreaOfStandardDocument object for a given ID
        /// </summary>
        public AreaOfStandardDocument AreaOfStandardDocumentByID(int ID)
        {
            // Scans the items in order and returns the first whose ID matches. It returns null
            // when none does, so an empty collection always gives null.
            foreach (AreaOfStandardDocument item in this)
            {
                if (item.ID.Equals(ID))
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region " Add et Remove Methods "

        public void Add(AreaOfStandardDocument item)
        {
            // Duplicates are judged by Contains, which uses the item type's Equals, so adding an
            // equal item a second time leaves the collection unchanged.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        public AreaOfStandardDocument AddNewAreaOfStandardDocument()
        {
            // Each AddNew overload builds the item through the matching AreaOfStandardDocument
            // factory and routes it through Add, so the duplicate check applies. The item is
            // returned either way, even when an equal one was already present and it was not
            // added.
            AreaOfStandardDocument item = AreaOfStandardDocument.NewAreaOfStandardDocument();
            this.Add(item);
            return item;
        }

        public AreaOfStandardDocument AddNewAreaOfStandardDocument(RODocument document)
        {
            AreaOfStandardDocument item = AreaOfStandardDocument.NewAreaOfStandardDocument(document);
            this.Add(item);
            return item;
        }

        public AreaOfStandardDocument AddNewAreaOfStandardDocument(int documentID)
        {
            AreaOfStandardDocument item = AreaOfStandardDocument.NewAreaOfStandardDocument(documentID);
            this.Add(item);
            return item;
        }

        public AreaOfStandardDocument AddNewAreaOfStandardDocument(int documentID, string description)
        {
            AreaOfStandardDocument item = AreaOfStandardDocument.NewAreaOfStandardDocument(documentID, description);
            this.Add(item);
            return item;
        }

        public void Remove(AreaOfStandardDocument item)
        {
            // Removing an item that is not present does nothing and never reaches List.
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        public void Remove(int ID)
        {
            // Only the first item with the ID is removed; the break ends the loop as soon as the
            // list it is walking has changed.
            foreach (AreaOfStandardDocument item in this)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    break;
                }
            }
        }

        public bool Contains(AreaOfStandardDocument item)
        {
            foreach (AreaOfStandardDocument dpk in this)
            {
                if (dpk.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (AreaOfStandardDocument item in this)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(AreaOfStandardDocument item)
        {
            // Same Equals test as Contains(item), but run over deletedList rather than the live
            // items.
            foreach (AreaOfStandardDocument dpk in deletedList)
            {
                if (dpk.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (AreaOfStandardDocument dpk in deletedList)
            {
                if (dpk.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region " Criteria "
		
		[Serializable()]
		private class Criteria : CriteriaBase
		{

            /// <summary>
            /// Parent AreaOfStandard ID handed from the factory to DataPortal_Fetch; the
            /// constructor always overwrites the -1 starting value.
            /// </summary>
            public int mParentID = -1;

			public Criteria(int parentID) : base(typeof(AreaOfStandardDocumentsCollection))
			{
                mParentID = parentID;
			}
		}
		
		#endregion

        #region " Constructeur / Factory "

        private AreaOfStandardDocumentsCollection()
        {
            // Sorting and finding are switched on, and MarkAsChild marks the collection as owned
            // by its parent object.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        internal static AreaOfStandardDocumentsCollection NewAreaOfStandardDocumentsCollection()
        {
            return new AreaOfStandardDocumentsCollection();
        }

        internal static AreaOfStandardDocumentsCollection GetAreaOfStandardDocumentsCollection(AreaOfStandard parent)
        {
            Criteria criteria = new Criteria(parent.ID);
            // The as cast gives null if GetList returns anything else; a null parent throws on
            // parent.ID before any fetch.
            return Session2.Instance().GetList(criteria) as AreaOfStandardDocumentsCollection;
        }

        #endregion

        #region " Data Access Methods "

        protected override void DataPortal_Fetch(object criteria)
        {
            // A criteria object of any other type makes crit null, and reading mParentID then
            // throws NullReferenceException.
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }
        private void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // The stored procedure gets the parent ID as its only argument; for parent 7
                    // with three matching rows, three items are created.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectAreaOfStandardDocumentsByAreaOfStandardIDOnAreaOfStandardID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Rows go straight into List, bypassing Add and its Contains
                                // check. The factory is given the reader positioned on the current
                                // row.
                                List.Add(AreaOfStandardDocument.GetAreaOfStandardDocument(reader));
                            }
                        }
                        finally
                        {
                            // The two finally blocks close the reader and then the connection,
                            // even if building an item throws partway through the rows.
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

        #endregion
    }
}
