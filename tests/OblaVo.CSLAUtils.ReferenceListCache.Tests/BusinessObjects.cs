using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using CSLA;
using OblaVo.CommonInterfaces;
using OblaVo.CSLAUtils.Session;
using ReadOnlyCollectionBase = CSLA.ReadOnlyCollectionBase;

namespace OblaVo.CSLAUtils.ReferenceListCache.Tests
{
    /// <summary>The identity the client logs on with before it fetches lists.</summary>
    public class Identity : IIdentity
    {
        /// <summary>
        /// Empty until the log-on fetch runs; every fetch sets it to "ann".
        /// </summary>
        public string Name { get; private set; }
        public string AuthenticationType { get { return "Test"; } }
        public bool IsAuthenticated { get { return true; } }

        public class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(Identity)) { }
        }

        /// <summary>
        /// The data portal calls this when the session logs on with Identity.Criteria.
        /// </summary>
        private void DataPortal_Fetch(object criteria)
        {
            Name = "ann";
        }
    }

    public class Item
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A reference list read from Table, cached by the reference-list cache.</summary>
    public class RefList : ReadOnlyCollectionBase, ICachedList
    {
        /// <summary>
        /// Shared by RefList, SiteList and every test, so each test clears it first. Being sorted,
        /// it yields rows in ID order.
        /// </summary>
        public static readonly SortedDictionary<int, string> Table = new SortedDictionary<int, string>();
        public static int Fetches;
        public static bool Fail;

        public Item this[int index] { get { return (Item)List[index]; } }

        public class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(RefList)) { }
        }

        public static RefList GetRefList()
        {
            return (RefList)Session2.Instance().GetList(new Criteria());
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // Counted before the failure check, so failed fetches are counted too.
            Fetches++;
            if (Fail) throw new InvalidOperationException("database unavailable");
            // The collection is read-only while locked. If Fail throws above, the lock is left as
            // it was.
            Locked = false;
            foreach (KeyValuePair<int, string> row in Table) List.Add(new Item { ID = row.Key, Name = row.Value });
            Locked = true;
        }

        public void ReplaceList(ReadOnlyCollectionBase list)
        {
            Locked = false;
            List.Clear();
            foreach (Item item in list) List.Add(item);
            Locked = true;
        }

        public void MergeList(ReadOnlyCollectionBase list)
        {
            Locked = false;
            foreach (Item item in list)
            {
                // Rows are matched by ID: a match is replaced in place, anything else is appended.
                // With "Eve"(5) cached, merging "Fay"(6) gives Eve, Fay.
                int i = 0;
                while (i < Count && this[i].ID != item.ID) i++;
                if (i < Count) List[i] = item; else List.Add(item);
            }
            Locked = true;
        }
    }

    /// <summary>A second list type, read from the same Table.</summary>
    public class SiteList : RefList
    {
        /// <summary>
        /// Its own criteria type lets the cache keep SiteList apart from RefList, even though both
        /// read Table.
        /// </summary>
        public new class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(SiteList)) { }
        }
    }

    /// <summary>The factory the program registers (039's LookupListFactory): new lists by name, fetched lists by GetLookupList.</summary>
    public class ListFactory : IReferenceListFactory
    {
        /// <summary>
        /// The name is ignored; every name gives a new, empty RefList.
        /// </summary>
        public IList NewReferenceList(string listTypeName)
        {
            return new RefList();
        }

        /// <summary>
        /// The type is ignored; every list is fetched as a RefList through the session.
        /// </summary>
        public IList GetLookupList(string type)
        {
            return RefList.GetRefList();
        }
    }
}
