/*
 * Holds the other-subject links of one AreaOfStandard as a child collection of
 * AreaOfStandardOtherSubject items. GetAreaOfStandardOtherSubjectsCollection passes the parent's
 * ID through the nested Criteria to Session2. DataPortal_Fetch hands that ID to Fetch, which
 * builds one item per returned row. Add puts an item in only when Contains finds no equal one,
 * then registers the collection with it through Register; Remove calls Unregister before taking
 * the item out. ContainsDeleted checks deletedList instead of the live items.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Observer;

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
    public class AreaOfStandardOtherSubjectsCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        public AreaOfStandardOtherSubject this[int index]
        {
            // The as cast yields null when the slot holds another type.
            get { return List[index] as AreaOfStandardOtherSubject; }
        }

        #endregion

        #region " Add et Remove Methods "

        public void Add(AreaOfStandardOtherSubject item)
        {

            if (!Contains(item))
            {
                List.Add(item);
                // Registration happens only for newly added items, after they are already in the
                // list.
                item.Register(this);
            }
        }

        public AreaOfStandardOtherSubject AddNewAreaOfStandardOtherSubject()
        {
            // Each AddNew overload creates the link through the matching factory and goes through
            // Add, so it gets the duplicate check and registration. The item is returned even if
            // an equal one kept it out.
            AreaOfStandardOtherSubject item = AreaOfStandardOtherSubject.NewAreaOfStandardOtherSubject();
            this.Add(item);
            return item;
        }

        public AreaOfStandardOtherSubject AddNewAreaOfStandardOtherSubject(int otherSubjectID)
        {
            AreaOfStandardOtherSubject item = AreaOfStandardOtherSubject.NewAreaOfStandardOtherSubject(otherSubjectID);
            this.Add(item);
            return item;
        }

        public AreaOfStandardOtherSubject AddNewAreaOfStandardOtherSubject(int otherSubjectID, string description)
        {
            AreaOfStandardOtherSubject item = AreaOfStandardOtherSubject.NewAreaOfStandardOtherSubject(otherSubjectID, description);
            this.Add(item);
            return item;
        }

        public void Remove(AreaOfStandardOtherSubject item)
        {
            // Unregister runs first, undoing the Register done by Add, and then the item leaves
            // the list. There is no Contains check here.
            item.Unregister(this);
            List.Remove(item);
        }

        public void Remove(int ID)
        {
            // Removes only the first item with that ID; the break stops the loop once the list it
            // is walking has changed.
            foreach (AreaOfStandardOtherSubject item in this)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    break;
                }
            }
        }

        public bool Contains(AreaOfStandardOtherSubject item)
        {
            // Equality comes from the item's Equals, not from comparing IDs.
            foreach (AreaOfStandardOtherSubject dpk in this)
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
            foreach (AreaOfStandardOtherSubject item in this)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(AreaOfStandardOtherSubject item)
        {
            // Same Equals test as Contains(item), applied to deletedList.
            foreach (AreaOfStandardOtherSubject dpk in deletedList)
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
            foreach (AreaOfStandardOtherSubject dpk in deletedList)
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
            /// Parent AreaOfStandard ID carried to DataPortal_Fetch; the constructor always
            /// replaces the -1 default.
            /// </summary>
            public int mParentID = -1;

			public Criteria(int parentID) : base(typeof(AreaOfStandardOtherSubjectsCollection))
			{
                mParentID = parentID;
			}
		}
		
		#endregion

        #region " Constructeur / Factory "

        private AreaOfStandardOtherSubjectsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            // After sorting and finding are enabled, MarkAsChild marks the collection as owned by
            // its AreaOfStandard.
            MarkAsChild();
        }

        internal static AreaOfStandardOtherSubjectsCollection NewAreaOfStandardOtherSubjectsCollection()
        {
            return new AreaOfStandardOtherSubjectsCollection();
        }

        internal static AreaOfStandardOtherSubjectsCollection GetAreaOfStandardOtherSubjectsCollection(AreaOfStandard parent)
        {
            Criteria criteria = new Criteria(parent.ID);
            // A null parent throws at parent.ID; a GetList result of another type turns into null
            // through the as cast.
            return Session2.Instance().GetList(criteria) as AreaOfStandardOtherSubjectsCollection;
        }

        #endregion

        #region " Data Access Methods "

        protected override void DataPortal_Fetch(object criteria)
        {
            // If criteria is not this Criteria type, crit is null and the next line throws.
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
                    // The parent ID is the stored procedure's only argument; with parent 3 and two
                    // matching rows, two items are loaded.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectAreaOfStandardOtherSubjectsByAreaOfStandardIDOnAreaOfStandardID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Rows go directly into List, so the Contains check in Add is not
                                // applied while loading.
                                List.Add(AreaOfStandardOtherSubject.GetAreaOfStandardOtherSubject(reader));
                            }
                        }
                        finally
                        {
                            // Both finally blocks run even when an item fails to build, closing
                            // the reader before the connection.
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
