using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CommonInterfaces;

namespace OblaVo.CSLAUtils.Session.Tests
{
    // Business objects in the product's style, fetched and saved through the session.

    // Reads its row as the product's objects do: a SqlConnection to the database on localhost and
    // a stored procedure through AdoHelper. No SQL Server runs here, so the fetch ends at Open.
    [Serializable]
    public class Supplier : BusinessBase
    {
        /// <summary>
        /// The two-second connect timeout keeps the failing Open short.
        /// </summary>
        private const string ConnectionString = "Data Source=localhost;Initial Catalog=Bacchus;User ID=bacchus;Password=bacchus;Connect Timeout=2";
        public string Name;

        protected override void DataPortal_Fetch(object criteria)
        {
            int fetchID = ((Criteria)criteria).ID;
            // Set before Open, so the object carried by the failure still holds the requested ID.
            mOID = fetchID;
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                AdoHelper helper = AdoHelper.CreateHelper("GotDotNet.ApplicationBlocks.Data.SqlServer");
                using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "GetSupplier", new object[] { fetchID })))
                {
                    // With no row, Name stays null.
                    if (reader.Read())
                        Name = reader.GetString("Name");
                }
            }
        }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public int ID;
            public Criteria(int id) : base(typeof(Supplier)) { ID = id; }
        }
    }

    // A cachable object kept in an in-memory table; its Refresh fetches it again through the
    // session, as the product's ICachable objects do.
    [Serializable]
    public class Account : BusinessBase, ICachable
    {
        /// <summary>
        /// Static and shared across tests. The synchronized wrapper serializes single reads and
        /// writes.
        /// </summary>
        public static readonly Hashtable Table = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Set by the tests before Refresh is used; Refresh needs it.
        /// </summary>
        public static Session2 Session;
        public int ID;
        public string Name;
        public int LinkedID;
        public bool Conflict;

        protected override void DataPortal_Create(object criteria)
        {
            // The tests expect the ID given to a new object to be below zero.
            ID = Session2.NewID;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Fetch(((Criteria)criteria).ID);
        }

        /// <summary>
        /// Built without the data portal; used for the list fetch and for objects outside the
        /// session.
        /// </summary>
        internal static Account GetAccount(int id)
        {
            Account account = new Account();
            account.Fetch(id);
            return account;
        }

        private void Fetch(int id)
        {
            ID = mOID = id;
            // An ID missing from Table gives a null Name.
            Name = (string)Table[ID];
            // Marks the object as existing, so a save goes to DataPortal_Update.
            MarkOld();
        }

        protected override void DataPortal_Update()
        {
            // Lets a test force a concurrency fault; nothing is written.
            if (Conflict)
                throw new ConcurrencyException("Concurrency error occurred", new DBConcurrencyException(), this);
            Table[ID] = Name;
            // The save also changes the linked account's row, and lists it for the client cache.
            Table[LinkedID] = Table[LinkedID] + " / " + Name;
            // The client can resolve "Account" only once the name is registered with
            // ObjectTypeFactory, as the test does.
            UpdatedList.Add(new UpdatedObject { TypeName = "Account", ID = LinkedID });
            MarkOld();
        }

        public void ApplyValues(BusinessBase obj)
        {
            // Only Name is copied.
            Name = ((Account)obj).Name;
        }

        public BusinessBase Refresh()
        {
            return Session.GetObject(new Criteria(ID)) as BusinessBase;
        }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public int ID;
            public Criteria(int id) : base(typeof(Account)) { ID = id; }
        }
    }

    [Serializable]
    public class AccountList : RootCollectionBase
    {
        public Account this[int index]
        {
            get { return (Account)List[index]; }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            PagedCriteria paged = criteria as PagedCriteria;
            // Without paging criteria, the list is accounts 1 and 2 from Table.
            if (paged == null)
            {
                foreach (int id in new[] { 1, 2 })
                    List.Add(Account.GetAccount(id));
                return;
            }
            // Pages as the product's lists do: a page every PageSize rows, then the last one.
            IDataFetchFeedback feedback = paged.PagingCallbackObject;
            bool cancelled = false;
            int offset = 0;
            AccountList page = new AccountList();
            while (offset < paged.Rows && !cancelled)
            {
                ++offset;
                page.List.Add(new Account { ID = offset });
                // With 35 rows and a page size of 10, pages go out at 10, 20 and 30, and the last
                // call brings the final 5 at 35.
                if (page.Count == feedback.PageSize)
                {
                    feedback.NextPage(page, offset, ref cancelled);
                    page = new AccountList();
                }
            }
            // Always called, even after a cancel or when the rows divide evenly, so the last page
            // may be empty.
            feedback.NextPage(page, offset, ref cancelled);
        }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(AccountList)) { }
        }

        [Serializable]
        public class PagedCriteria : PageableCriteriaBase
        {
            public int Rows;
            public PagedCriteria(int rows) : base(typeof(AccountList)) { Rows = rows; }
        }
    }

    // The identity the log on fetches; a wrong password fails the fetch.
    [Serializable]
    public class Identity : ReadOnlyBase, IIdentity
    {
        private string mName;

        public string Name { get { return mName; } }
        public string AuthenticationType { get { return "Bacchus"; } }
        /// <summary>
        /// True only after a successful fetch has set the name.
        /// </summary>
        public bool IsAuthenticated { get { return mName != null; } }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            // Only the password is checked; any user name is accepted.
            if (crit.Password != "secret")
                throw new System.Security.SecurityException("Invalid user name or password");
            mName = crit.UserName;
        }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public string UserName;
            public string Password;
            public Criteria(string userName, string password) : base(typeof(Identity)) { UserName = userName; Password = password; }
        }
    }
}
