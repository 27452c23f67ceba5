using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security;
using CSLA;
using OblaVo.CSLAUtils.SessionExceptions;
using OblaVo.CSLAUtils.TypeFactory;
using Xunit;

namespace OblaVo.CSLAUtils.Session.Tests
{
    public class SessionTests
    {
        private static ClientSession LoggedOnClient()
        {
            ClientSession session = new ClientSession();
            Account.Session = session;
            Assert.Equal("ann", session.LogOn(new Identity.Criteria("ann", "secret")).Name);
            return session;
        }

        [Fact]
        public void GetObject_RunsDataPortalFetch_AndEndsAtTheSqlConnectionError()
        {
            // These tests run with Location "Server", so Instance() gives a ServerSession.
            Assert.Equal("Server", Session2.Location);
            Session2 session = Session2.Instance();
            Assert.IsType<ServerSession>(session);

            DataPortalException error = Assert.Throws<DataPortalException>(() => session.GetObject(new Supplier.Criteria(7)));
            Assert.IsType<SqlException>(error.GetBaseException());
            // 7 because Fetch sets mOID before the connection fails.
            Assert.Equal(7, ((Supplier)error.BusinessObject).mOID);
        }

        [Fact]
        public void ClientSession_RefusesCallsUntilLoggedOn_ThenKeepsOneCopyOfEachObject()
        {
            Account.Table[1] = "Ann";
            Account.Table[2] = "Bob";
            ClientSession session = new ClientSession();
            Assert.Throws<SessionInvalidException>(() => session.GetObject(new Account.Criteria(1)));
            // Unlike GetObject, TryGetObject does not refuse an offline session.
            Assert.IsType<Account>(session.TryGetObject(new Account.Criteria(1)));
            // The SecurityException arrives wrapped in DataPortalException, and the session stays
            // offline.
            DataPortalException refused = Assert.Throws<DataPortalException>(() => session.LogOn(new Identity.Criteria("ann", "wrong")));
            Assert.IsType<SecurityException>(refused.GetBaseException());
            Assert.False(session.Online);

            session = LoggedOnClient();
            Assert.True(((Account)session.NewObject(new Account.Criteria(0))).ID < 0);
            Account first = (Account)session.GetObject(new Account.Criteria(1));
            Account.Table[1] = "Ann Lee";
            // Fetching again gives a new instance, and the cached first instance takes the new
            // values as well.
            Account second = (Account)session.GetObject(new Account.Criteria(1));
            Assert.NotSame(first, second);
            Assert.Equal("Ann Lee", first.Name);

            IList list = session.GetList(new AccountList.Criteria());
            // The list holds the cached account 1, not a fresh copy.
            Assert.Same(first, list[0]);
        }

        [Fact]
        public void SaveObject_RefreshesTheCachedObjectsItsUpdatedListNames()
        {
            // Needed so the save can resolve the "Account" entry in UpdatedList.
            ObjectTypeFactory.Instance.Register("Account", typeof(Account));
            Account.Table[1] = "Ann";
            Account.Table[2] = "Bob";
            ClientSession session = LoggedOnClient();
            Account ann = (Account)session.GetObject(new Account.Criteria(1));
            Account bob = (Account)session.GetObject(new Account.Criteria(2));

            bob.Name = "Bob Smith";
            bob.LinkedID = 1;
            Account saved = (Account)session.SaveObject(bob);

            Assert.Equal("Bob Smith", Account.Table[2]);
            // The linked account was refreshed without another GetObject.
            Assert.Equal("Ann / Bob Smith", ann.Name);
            Assert.Empty(saved.UpdatedList);
        }

        [Fact]
        public void PageList_HandsPagesOfPageSizeWithTheCallersState_UntilTheCallbackCancels()
        {
            List<string> pages = new List<string>();
            // The pages of 10 reflect the page size PageList gives. The cancel at 20 stops paging,
            // and the closing call still brings an empty page at 20.
            Session2.Instance().PageList(new AccountList.PagedCriteria(35), delegate(object sender, ListPagedCallbackArgs e)
            {
                pages.Add(e.State + " " + e.List.Count + "@" + e.Progress);
                e.Cancel = e.Progress == 20;
            }, "state");

            Assert.Equal(new[] { "state 10@10", "state 10@20", "state 0@20" }, pages);
        }

        [Fact]
        public void Faults_ReachTheCallerAtTheEndCall_OrAsPreviewExceptionMakesThem()
        {
            ClientSession offline = new ClientSession();
            // Offline paging does not fail at Begin; the fault is thrown by EndPageList.
            IAsyncResult paging = offline.BeginPageList(new AccountList.PagedCriteria(5), null, null, null);
            Assert.Throws<SessionInvalidException>(() => offline.EndPageList(paging));

            ClientSession session = LoggedOnClient();
            IAsyncResult fetch = session.BeginGetObject(new Supplier.Criteria(3), null, null);
            Assert.Throws<DataPortalException>(() => session.EndGetObject(fetch));

            session.PreviewException += delegate(object sender, PreviewExceptionEventArgs e)
            {
                // Unwraps down to the SqlException. With IsHandled set, the call throws the error
                // as the handler left it.
                while (e.Error is DataPortalException || e.Error is CSLA.Server.CallMethodException)
                    e.Error = e.Error.InnerException;
                e.IsHandled = true;
            };
            Assert.Throws<SqlException>(() => session.GetObject(new Supplier.Criteria(3)));
            Account stale = Account.GetAccount(1);
            stale.Conflict = true;
            // A handled concurrency fault makes SaveObject return the object it was given.
            Assert.Same(stale, session.SaveObject(stale));
        }
    }
}
