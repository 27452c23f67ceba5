using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Csla;
using OblaVo.Bacchus.Core.Components.Interfaces;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.CommonInterfaces;

namespace OblaVo.Bacchus.Core.Components.Tests
{
    // Business objects in the product's style, fetched and saved through the session.

    // Reads its row as the product's objects do: a SqlConnection to the database the settings name
    // (localhost) and a stored procedure. No SQL Server runs here, so the fetch ends at Open.
    [Serializable]
    public class Supplier : BusinessBase<Supplier>
    {
        public int ID;
        public string Name;

        private void DataPortal_Fetch(Criteria criteria)
        {
            // ID is set before the connection opens, so the failed fetch's business object still
            // reports the requested ID.
            ID = criteria.ID;
            // This requires a "Bacchus" connection string in the test configuration.
            using (SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["Bacchus"].ConnectionString))
            using (SqlCommand command = new SqlCommand("SelectSupplier", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ID", ID);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                    if (reader.Read())
                        Name = reader.GetString(0);
            }
        }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public int ID;
            public Criteria(int id) : base(typeof(Supplier)) { ID = id; }
        }
    }

    // A cachable object kept in an in-memory table, with the ICachableObject members as the
    // product's BacchusCachableBase has them: Refresh fetches it again through the session.
    [Serializable]
    public class Widget : BusinessBase<Widget>, ICachableObject
    {
        /// <summary>
        /// Synchronized because the lookup list cache fills lists from queued background work while
        /// the tests write rows.
        /// </summary>
        public static readonly Hashtable Table = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// LoggedOnClient sets this, and Refresh fetches through it. Refresh fails while it is
        /// unset or the session is logged off.
        /// </summary>
        public static Session Session;
        private readonly ArrayList mUpdated = new ArrayList();
        public int ID { get; set; }
        public string Name { get; set; }
        public int LinkedID;
        public bool Conflict;

        /// <summary>
        /// Builds an instance without the portal. The tests use these as separate copies that a
        /// cache merge should swap for its cached one.
        /// </summary>
        public static Widget GetWidget(int id) { return new Widget { ID = id, Name = (string)Table[id] }; }

        protected override object GetIdValue() { return ID; }

        private void DataPortal_Create(Criteria criteria) { ID = criteria.ID; }

        private void DataPortal_Fetch(Criteria criteria)
        {
            ID = criteria.ID;
            Name = (string)Table[ID];
            // Marked old so that a later save of this object runs DataPortal_Update.
            MarkOld();
        }

        protected override void DataPortal_Update()
        {
            // The exception carries this instance, so a handled failure can hand back the object
            // the portal ran on.
            if (Conflict)
                throw new ConcurrencyException("Concurrency error occurred", new DBConcurrencyException(), this);
            Table[ID] = Name;
            // The save also changes the linked widget's row, and lists it for the client cache.
            Table[LinkedID] = Table[LinkedID] + " / " + Name;
            // The key of the linked widget tells the client cache which cached object to refresh
            // after the save.
            mUpdated.Add(new UpdatedObject { UpdatedType = typeof(Widget), Key = LinkedID });
            MarkOld();
        }

        /// <summary>
        /// Only Name is copied, so a merge updates the cached instance in place rather than
        /// replacing it.
        /// </summary>
        public void ApplyValues(ICachableObject obj) { Name = ((Widget)obj).Name; }
        public ICachableObject Refresh() { return (ICachableObject)Session.GetObject(new Criteria(ID)); }
        public bool IgnoreDuringMerge { get { return false; } }
        public object Key { get { return ID; } }
        public ArrayList UpdatedObjectsList { get { return mUpdated; } }
        public bool ReauthenticationRequired { get { return false; } }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public int ID;
            public Criteria(int id) : base(typeof(Widget)) { ID = id; }
        }
    }

    [Serializable]
    public class UpdatedObject : IUpdatedObject
    {
        public Type UpdatedType { get; set; }
        public string TypeName { get; set; }
        public object Key { get; set; }
    }

    // A lookup list read from the widget table, page by page as the product's lists are.
    [Serializable]
    public class WidgetList : BusinessBase<WidgetList>, ICachableLookupList
    {
        public readonly ArrayList Items = new ArrayList();

        public static WidgetList NewWidgetList() { return new WidgetList(); }
        public static WidgetList GetWidgetList() { return (WidgetList)Session.Instance().GetObject(new PagedCriteria()); }

        private void DataPortal_Fetch(PagedCriteria criteria)
        {
            // With no callback object, every row is read and no pages are handed out.
            IDataFetchFeedback feedback = criteria.PagingCallbackObject;
            ArrayList page = new ArrayList();
            bool cancelled = false;
            int row = 0;
            // The SortedList copy gives ascending ID order, and the ArrayList copy keeps
            // enumeration off the shared table.
            foreach (int id in new ArrayList(Table().Keys))
            {
                Items.Add(Widget.GetWidget(id));
                // row counts the items read so far and is passed with each page as the position
                // reached.
                page.Add(Items[row++]);
                if (feedback != null && page.Count == feedback.PageSize)
                {
                    feedback.NextPage(page, row, ref cancelled);
                    // A fresh page is started so that a list already handed to the callback is not
                    // changed afterwards.
                    page = new ArrayList();
                    // On cancel the fetch returns at once: no further pages and no final partial
                    // page.
                    if (cancelled) return;
                }
            }
            // The rest is handed out last, even if empty: 25 rows with a page size of 10 give
            // pages of 10, 10 and 5.
            if (feedback != null)
                feedback.NextPage(page, row, ref cancelled);
        }

        private static SortedList Table() { return new SortedList(Widget.Table); }

        public void ReplaceList(ICachableLookupList newList)
        {
            Items.Clear();
            // Replace drops the current items; MergeList below appends and keeps duplicates.
            Items.AddRange(((WidgetList)newList).Items);
        }

        public void MergeList(ICachableLookupList newList) { Items.AddRange(((WidgetList)newList).Items); }

        [Serializable]
        public class PagedCriteria : PageableCriteriaBase
        {
            public PagedCriteria() : base(typeof(WidgetList)) { }
        }
    }
}
