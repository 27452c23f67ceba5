/*
 * Keeps the notified-only copy holders of a document, loading them row by row through a stored
 * procedure keyed by the parent's ID. Add and Remove ignore duplicate or absent items and raise a
 * CopyHoldersInvalid event on each real change, and an EndUpdate event raises it again. Distribute
 * stamps the current time on holders not yet notified. CanDistribute, OutstandingNotifications and
 * CheckWarnings report what is still outstanding.
 */
using System;
using System.Collections.Generic;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using Business = OblaVo.Bacchus.BusinessObjects;

using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Collection of the notified only copy holders of a document revision
    /// </summary>
    [Serializable]
    public class NotifiedOnlyCollection : BacchusBusinessCollectionBase
    {
        #region Collection Properties

        /// <summary>
        /// Returns null rather than throwing when the stored item is not a NotifiedOnly; an
        /// out-of-range index still throws.
        /// </summary>
        public NotifiedOnly this[int index]
        {
            get { return List[index] as NotifiedOnly; }
        }

        /// <summary>
        /// Duplicates are detected through Contains, which compares with Equals; the event fires
        /// only when the item was really added.
        /// </summary>
        public void Add(NotifiedOnly item)
        {
            if (!Contains(item))
            {
                List.Add(item);
                Notify();
            }
        }

        /// <summary>
        /// Copies each non-archived holder as a brand new record with a fresh ID, carrying person,
        /// name and organisation but not the notified date, so every copy starts out outstanding.
        /// For example, three source holders with one archived give two new records.
        /// </summary>
        public void Add(NotifiedOnlyCollection copyHolders)
        {
            foreach (NotifiedOnly holder in copyHolders)
            {
                if (holder.PersonIsArchived == false)
                {
                    //only include active users
                    NotifiedOnly newHolder = this.AddNewNotifiedOnly(holder.PersonID, holder.PersonName);
                    newHolder.PersonDepartmentOrganisation = holder.PersonDepartmentOrganisation;
                }
            }
        }

        public NotifiedOnly AddNewNotifiedOnly()
        {
            NotifiedOnly child = NotifiedOnly.NewNotifiedOnly();
            Add(child);
            return child;
        }

        public NotifiedOnly AddNewNotifiedOnly(int personID, string personName)
        {
            NotifiedOnly child = NotifiedOnly.NewNotifiedOnly(personID, personName);
            Add(child);
            return child;
        }

        public NotifiedOnly AddNewNotifiedOnly(ROPerson person)
        {
            NotifiedOnly child = NotifiedOnly.NewNotifiedOnly(person);
            Add(child);
            return child;
        }

        public void Remove(NotifiedOnly item)
        {
            if (Contains(item))
            {
                List.Remove(item);
                Notify();
            }
        }

        /// <summary>
        /// Stops at the first match, which also keeps the list from changing while the foreach is
        /// still enumerating it.
        /// </summary>
        public void Remove(Int32 ID)
        {
            foreach (NotifiedOnly item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Walks from the end so each removal shifts only items already visited; with items 0 to 2
        /// and item 2 removed, index 1 is still the next unvisited item.
        /// </summary>
        public void RemoveNonNotified()
        {
            //remove all copy holders that have not been notified
            for (int i = List.Count - 1; i >= 0; i--)
            {
                NotifiedOnly notified = (NotifiedOnly)List[i];
                if (notified.IsNotified == false)
                {
                    Remove(notified);
                }
            }
        }

        /// <summary>
        /// Between BeginUpdate and EndUpdate, each holder that is neither notified nor archived
        /// gets the current local time in short date and time form. Archived holders that were
        /// never notified stay outstanding.
        /// </summary>
        internal void Distribute()
        {
            BeginUpdate();
            foreach (NotifiedOnly copyHolder in List)
            {
                if (copyHolder.IsNotified == false && copyHolder.PersonIsArchived == false)
                {
                    copyHolder.NotifiedDate = DateTime.Now.ToString("g");
                }
            }
            Notify();
            EndUpdate();
        }

        /// <summary>
        /// Unlike Distribute, this does not skip archived holders, so one archived holder who was
        /// never notified keeps it true even after Distribute.
        /// </summary>
        internal Boolean CanDistribute()
        {
            //determine if there are any copy holders that have not been distributed
            foreach (NotifiedOnly copyHolder in List)
            {
                if (copyHolder.IsNotified == false)
                {
                    return true;
                }
            }
            return false;
        }

        private void Notify()
        {
            NotifyEvent("CopyHoldersInvalid", true);
        }

        /// <summary>
        /// Retrieves the parent document of this collection
        /// </summary>
        /// <returns>Document or null if no parent exists</returns>
        internal Document GetParentDocument()
        {
            if (Parent != null)
            {
                return Parent as Document;
            }

            return null;
        }

        #endregion

        #region Private Helper Functions

        public bool Contains(NotifiedOnly item)
        {
            foreach (NotifiedOnly item1 in List)
            {
                if (item1.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(Int32 ID)
        {
            foreach (NotifiedOnly item in List)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(NotifiedOnly item)
        {
            foreach (NotifiedOnly item1 in deletedList)
            {
                if (item1.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(Int32 ID)
        {
            foreach (NotifiedOnly item in deletedList)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Factory Methods and Constructors

        private NotifiedOnlyCollection()
        { /* require use of factory methods */
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        internal static NotifiedOnlyCollection NewNotifiedOnlyCollection()
        {
            return new NotifiedOnlyCollection();
        }

        /// <summary>
        /// The document's ID is what Fetch passes to the stored procedure as the revision ID. The
        /// result is cast with as, so any other type yields null.
        /// </summary>
        internal static NotifiedOnlyCollection GetNotifiedOnlyCollection(Document parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as NotifiedOnlyCollection;
        }

        /// <summary>
        /// Treats every event as a SimpleEvent; on EndUpdate the change event is raised again, so
        /// listeners refresh after a batch.
        /// </summary>
        protected override void OnNotification(global::Observer.EventBase evt)
        {
            global::Observer.SimpleEvent eventObject = evt as global::Observer.SimpleEvent;
            if (eventObject.Name.Equals("EndUpdate"))
            {
                Notify();
            }
        }

        #endregion
        #region Data Access

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mParentID = 0;
            public Criteria(int parentID)
                : base(typeof(NotifiedOnlyCollection))
            {
                mParentID = parentID;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }

        private void Fetch(Document parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Opens its own connection and adds one child per row straight to List, bypassing Add, so
        /// loading raises no change event and skips the duplicate check. The finally blocks close
        /// the reader and the connection even when a row fails to load.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(
                        conn, "SelectNotifiedOnlyByRevisionIDOnRevisionID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                List.Add(NotifiedOnly.GetNotifiedOnly(reader));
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
                    conn.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// The warning is asserted only when the count is above zero; for example, two unnotified
        /// holders give the text "2 Notified Only Copy Holder(s) not notified".
        /// </summary>
        public void CheckWarnings(Warnings warnings)
        {
            int outstanding = OutstandingNotifications;
            warnings.Assert(
                "OutstandingNotifications",
                String.Format("{0} Notified Only Copy Holder(s) not notified", outstanding),
                "NotifiedOnlys",
                outstanding > 0);
        }

        /// <summary>
        /// Counts holders whose formatted notified date is empty, archived ones included, so it can
        /// stay above zero after Distribute has run.
        /// </summary>
        public int OutstandingNotifications
        {
            get
            {
                int outstanding = 0;
                foreach (NotifiedOnly notifiedOnly in this)
                {
                    if (notifiedOnly.NotifiedDate.Length == 0)
                    {
                        outstanding += 1;
                    }
                }
                return outstanding;
            }
        }
    }
}
