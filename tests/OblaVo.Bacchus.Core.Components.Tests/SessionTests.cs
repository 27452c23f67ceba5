using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Csla;
using Csla.Server;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Core.Components.Interfaces;
using OblaVo.CSLAUtils.SessionExceptions;
using Velnozo.Threading;
using Xunit;
using PreviewExceptionEventArgs = OblaVo.CSLAUtils.Session.PreviewExceptionEventArgs;

namespace OblaVo.Bacchus.Core.Components.Tests
{
    public class SessionTests : IClassFixture<SessionTests.ProgramExit>
    {
        /// <summary>What the program does on exit: stop the work manager's threads.</summary>
        public class ProgramExit : IDisposable
        {
            public void Dispose() { WorkManager.Instance.Dispose(); }
        }

        static SessionTests()
        {
            // The cache and its agents open async operations on the current context, and xunit's
            // context waits for them to end; the program's (none, or the UI's) does not.
            Thread t = new Thread(() => GC.KeepAlive(LookupListCache.Instance));
            t.Start();
            t.Join();
        }

        // The client program's wiring: a logged-on ClientSession whose fetched and saved objects
        // are merged into its ObjectCache.
        private static ClientSession LoggedOnClient(ObjectCache cache)
        {
            ClientSession session = new ClientSession();
            Widget.Session = session;
            Assert.Null(session.LogOn(null));
            session.ObjectFetched += delegate(object sender, ObjectFetchedEventArgs e) { cache.Merge((ICachableObject)e.Fetched); };
            session.ObjectSaved += delegate(object sender, ObjectSavedEventArgs e) { cache.Merge((ICachableObject)e.Saved); };
            return session;
        }

        private static void UnwrapPortalErrors(object sender, PreviewExceptionEventArgs e)
        {
            while (e.Error is DataPortalException || e.Error is CallMethodException)
                e.Error = e.Error.InnerException;
            e.IsHandled = true;
        }

        [Fact]
        public void GetObject_RunsDataPortalFetch_AndEndsAtTheSqlConnectionError()
        {
            Session session = Session.Instance();
            Assert.IsType<ServerSession>(session);

            DataPortalException error = Assert.Throws<DataPortalException>(() => session.GetObject(new Supplier.Criteria(7)));
            Assert.IsType<SqlException>(error.GetBaseException());
            Assert.Equal(7, ((Supplier)error.BusinessObject).ID);

            session.PreviewException += UnwrapPortalErrors;
            Assert.IsType<SqlException>(Record.Exception(() => session.GetObject(new Supplier.Criteria(7))));
        }

        [Fact]
        public void ObjectCache_KeepsOneCopyPerKey_AndRefreshesTheObjectsASaveUpdated()
        {
            Widget.Table[1] = "Ann";
            Widget.Table[2] = "Bob";
            ObjectCache cache = new ObjectCache();
            ClientSession session = LoggedOnClient(cache);
            Widget ann = (Widget)session.GetObject(new Widget.Criteria(1));
            Widget bob = (Widget)session.GetObject(new Widget.Criteria(2));

            Widget.Table[1] = "Ann Lee";
            Assert.NotSame(ann, session.GetObject(new Widget.Criteria(1)));
            Assert.Equal("Ann Lee", ann.Name);
            IList list = new ArrayList { Widget.GetWidget(1) };
            cache.Merge(list);
            Assert.Same(ann, list[0]);

            bob.Name = "Bob Smith";
            bob.LinkedID = 1;
            Widget saved = (Widget)session.SaveObject(bob);
            Assert.Equal("Ann Lee / Bob Smith", ann.Name);
            Assert.Empty(saved.UpdatedObjectsList);
        }

        [Fact]
        public void ClientSession_RefusesDataCallsUntilLoggedOn_ThenServesSyncAndAsyncCalls()
        {
            Widget.Table[3] = "Cy";
            ClientSession session = new ClientSession();
            Assert.Throws<SessionInvalidException>(() => session.GetObject(new Widget.Criteria(3)));
            Assert.Throws<SessionInvalidException>(() => session.BeginGetList(new Widget.Criteria(3), null, null));
            Assert.Equal("Cy", ((Widget)session.TryGetObject(new Widget.Criteria(3))).Name);

            List<string> events = new List<string>();
            session.LoggedOn += delegate { events.Add("on"); };
            session.ObjectFetched += delegate(object sender, ObjectFetchedEventArgs e) { events.Add(((Widget)e.Fetched).Name); };
            session.LogOn(null);
            Assert.True(session.Online);

            Assert.Equal(9, ((Widget)session.NewObject(new Widget.Criteria(9))).ID);
            Widget fetched = (Widget)session.EndGetObject(session.BeginGetObject(new Widget.Criteria(3), null, null));
            Widget created = (Widget)session.EndNewObject(session.BeginNewObject(new Widget.Criteria(8), null, null));
            Assert.Equal("Cy", fetched.Name);
            Assert.Equal(8, created.ID);
            Assert.Equal(new[] { "on", "Cy" }, events);
        }

        [Fact]
        public void PageList_HandsPagesThroughListPagedToTheCallersCallback_UntilCancelled()
        {
            for (int id = 11; id <= 35; id++)
                Widget.Table[id] = "W" + id;
            ClientSession session = new ClientSession();
            session.LogOn(null);
            int listPaged = 0;
            session.ListPaged += delegate { listPaged++; };
            List<string> pages = new List<string>();
            session.PageList(new WidgetList.PagedCriteria(), delegate(object sender, ListPagedCallbackArgs e)
            {
                pages.Add(e.State + " " + e.List.Count);
                e.Cancel = pages.Count == 2;
            }, "state");

            Assert.Equal(new[] { "state 10", "state 10" }, pages);
            Assert.Equal(2, listPaged);

            bool completed = false;
            session.ListPagingComplete += delegate { completed = true; };
            session.EndPageList(session.BeginPageList(new WidgetList.PagedCriteria(), null, null, null));
            Assert.True(completed);
        }

        [Fact]
        public void Faults_ReachTheCallerAtTheEndCall_OrAsPreviewExceptionMakesThem()
        {
            ClientSession offline = new ClientSession();
            IAsyncResult paging = offline.BeginPageList(new WidgetList.PagedCriteria(), null, null, null);
            Assert.Throws<SessionInvalidException>(() => offline.EndPageList(paging));

            ClientSession session = LoggedOnClient(new ObjectCache());
            IAsyncResult fetch = session.BeginGetObject(new Supplier.Criteria(3), null, null);
            Assert.IsType<SqlException>(Assert.Throws<DataPortalException>(() => session.EndGetObject(fetch)).GetBaseException());

            // A handled concurrency failure hands back the object the portal ran on, unsaved.
            session.PreviewException += UnwrapPortalErrors;
            Widget stale = Widget.GetWidget(4);
            stale.Conflict = true;
            bool saved = false;
            session.ObjectSaved += delegate { saved = true; };
            Assert.Same(stale, session.SaveObject(stale));
            Assert.False(saved);
        }

        [Fact]
        public void ObjectCache_DropsAnEntryWhoseRefreshFails()
        {
            Widget.Table[5] = "Eve";
            ObjectCache cache = new ObjectCache();
            ClientSession session = LoggedOnClient(cache);
            Widget eve = (Widget)session.GetObject(new Widget.Criteria(5));
            eve.UpdatedObjectsList.Add(new UpdatedObject { UpdatedType = typeof(Widget), Key = 5 });

            session.LogOff();
            Assert.Throws<SessionInvalidException>(() => cache.Merge(eve));

            IList list = new ArrayList { Widget.GetWidget(5) };
            cache.Merge(list);
            Assert.NotSame(eve, list[0]);
        }

        [Fact]
        public void LookupListCache_ReturnsTheListAtOnce_AndFillsItByQueuedBackgroundWork()
        {
            SynchronizationContext.SetSynchronizationContext(null); // for the agents, see above
            Widget.Table[6] = "Flo";
            ReferenceListFactory.Instance.Register("Widgets", typeof(WidgetList), SecurableCommandID.None, null);
            ArgumentException unknown = Assert.Throws<ArgumentException>(() => LookupListCache.Instance.GetList("Nothing"));
            Assert.StartsWith("The list type is not registered", unknown.Message);

            ManualResetEvent updated = new ManualResetEvent(false);
            LookupListCache.Instance.LookupListUpdated += delegate(object sender, LookupListUpdatedEventArgs e)
            {
                if (e.ListName == "Widgets") updated.Set();
            };
            FetchLookupListArgs args = new FetchLookupListArgs();
            WidgetList list = (WidgetList)LookupListCache.Instance.GetList("Widgets", args);
            Assert.False(args.CompletedSynchronously);

            Assert.True(updated.WaitOne(10000));
            Assert.Contains(list.Items.ToArray(), o => ((Widget)o).Name == "Flo");
            Assert.Same(list, LookupListCache.Instance.GetList("Widgets", args));
            Assert.True(args.CompletedSynchronously);
        }

        [Fact]
        public void LookupListCache_AddingTheSameNewListFromTwoThreadsAtOnce_KeepsOneEntryWithoutThrowing()
        {
            List<Exception> errors = new List<Exception>();
            for (int i = 0; i < 2000; i++)
            {
                string key = "Twice" + i;
                Barrier start = new Barrier(2);
                ThreadStart add = delegate
                {
                    start.SignalAndWait();
                    try { LookupListCache.Instance.AddList(WidgetList.NewWidgetList(), key); }
                    catch (Exception e) { lock (errors) errors.Add(e); }
                };
                Thread first = new Thread(add), second = new Thread(add);
                first.Start(); second.Start();
                first.Join(); second.Join();
                Assert.True(LookupListCache.Instance.ContainsList(key));
            }
            Assert.Empty(errors);
        }
    }
}
