using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using OblaVo.CSLAUtils.Session;
using Velnozo.Threading;
using Xunit;

namespace OblaVo.CSLAUtils.ReferenceListCache.Tests
{
    /// <summary>
    /// The fixture is disposed once, after all tests in the class have run.
    /// </summary>
    public class ReferenceListCacheTests : IClassFixture<ReferenceListCacheTests.ProgramExit>
    {
        /// <summary>What the program does on exit: stop the work manager's threads.</summary>
        public class ProgramExit : IDisposable
        {
            public void Dispose() { WorkManager.Instance.Dispose(); }
        }

        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        static ReferenceListCacheTests()
        {
            // The cache and its agents open async operations on the current context, and xunit's
            // context waits for them to end; the program's (none, or the UI's) does not.
            var t = new Thread(() => GC.KeepAlive(ReferenceListCache.Instance));
            // Joined so the singleton is fully built before any test uses it.
            t.Start();
            t.Join();
        }

        private static ReferenceListCache LoggedOnCache(params string[] rows)
        {
            // xunit sets a context on each test thread, so each test clears it here.
            SynchronizationContext.SetSynchronizationContext(null); // for the agents, see above
            Session2.Instance().LogOn(new Identity.Criteria());
            // Resets the static state that earlier tests left behind. Rows get IDs from 1, so
            // ("Ann", "Bob") gives {1: Ann, 2: Bob}.
            RefList.Fail = false;
            RefList.Table.Clear();
            for (int i = 0; i < rows.Length; i++) RefList.Table[i + 1] = rows[i];
            // Set on every call, because the cache is a singleton shared across tests.
            ReferenceListCache.Instance.ReferenceListFactory = new ListFactory();
            return ReferenceListCache.Instance;
        }

        private static string[] Names(RefList list)
        {
            return list.Cast<Item>().Select(i => i.Name).ToArray();
        }

        [Fact]
        public void ListByCriteria_IsFetchedOnceThroughTheSession_ServedFromCache_AndRefreshedInPlace()
        {
            ReferenceListCache cache = LoggedOnCache("Ann", "Bob");
            var fetched = new ManualResetEvent(false);
            int delivered = -1;
            // Starts at -1 so that the assert proves the handler ran.
            var args = new GetListArgs((s, e) => { delivered = e.List.Count; fetched.Set(); });
            int fetches = RefList.Fetches;

            // The list is returned at once, still unfilled; the handler fires once the fetch has
            // filled it.
            RefList list = (RefList)cache.GetList(new RefList.Criteria(), args);
            Assert.False(args.CompletedSynchronously);
            Assert.True(fetched.WaitOne(Wait));
            Assert.Equal(2, delivered);
            Assert.Equal(new[] { "Ann", "Bob" }, Names(list));

            var again = new GetListArgs((s, e) => { });
            Assert.Same(list, cache.GetList(new RefList.Criteria(), again));
            Assert.True(again.CompletedSynchronously);
            // Only the first call fetched; the second was served from the cache.
            Assert.Equal(fetches + 1, RefList.Fetches);

            // Several rows back, or fewer than cached: the cached rows are replaced; else merged.
            RefList.Table.Remove(2);
            RefList.Table[1] = "Ann Lee";
            RefList.Table[3] = "Cy";
            // Two rows come back for two cached rows, so the rows are replaced. The same instance
            // holds the new rows.
            cache.RefreshList(new RefList.Criteria());
            Assert.Equal(new[] { "Ann Lee", "Cy" }, Names(list));
            RefList.Table.Clear();
            RefList.Table[5] = "Eve";
            // One row comes back, fewer than the two cached, so the rows are replaced.
            cache.RefreshList(new RefList.Criteria());
            Assert.Equal(new[] { "Eve" }, Names(list));
            RefList.Table.Clear();
            RefList.Table[6] = "Fay";
            // One row comes back for one cached row, so it is merged: ID 6 is not cached and is
            // appended.
            cache.RefreshList(new RefList.Criteria());
            Assert.Equal(new[] { "Eve", "Fay" }, Names(list));
        }

        [Fact]
        public void ListByName_IsFetchedByQueuedWorkThroughTheFactory_AndUpdateListsFetchesItAgain()
        {
            ReferenceListCache cache = LoggedOnCache("Ann");
            // Auto-reset, so each WaitOne consumes one Set: one for the first fetch and one for
            // UpdateLists.
            var done = new AutoResetEvent(false);
            ListFetchedEventHandler handler = (s, e) => done.Set();
            var args = new GetListArgs(handler);

            RefList list = (RefList)cache.GetList("Staff", args);
            Assert.False(args.CompletedSynchronously);
            Assert.True(done.WaitOne(Wait));
            Assert.Equal(new[] { "Ann" }, Names(list));

            var again = new GetListArgs(handler);
            Assert.Same(list, cache.GetList("Staff", again));
            Assert.True(again.CompletedSynchronously);

            RefList.Table[2] = "Bob";
            cache.UpdateLists(new[] { "Staff" }, handler);
            Assert.True(done.WaitOne(Wait));
            Assert.Equal(new[] { "Ann", "Bob" }, Names(list));
        }

        [Fact]
        public void ListByName_WhoseFetchFails_StillCallsTheHandler_AndIsFetchedAgainOnTheNextGetList()
        {
            ReferenceListCache cache = LoggedOnCache("Ann");
            RefList.Fail = true;
            var done = new AutoResetEvent(false);

            RefList list = (RefList)cache.GetList("Sites", new GetListArgs((s, e) => done.Set()));
            Assert.True(done.WaitOne(Wait));
            // A failed fetch still hands back the (empty) list instance.
            Assert.Empty(list);

            RefList.Fail = false;
            var retry = new GetListArgs((s, e) => done.Set());
            Assert.Same(list, cache.GetList("Sites", retry));
            // Not served from cache, so the failed fetch was not kept as if it had succeeded.
            Assert.False(retry.CompletedSynchronously);
            Assert.True(done.WaitOne(Wait));
            Assert.Equal(new[] { "Ann" }, Names(list));
        }

        [Fact]
        public void ListByCriteria_WhoseFetchFails_IsFetchedAgainOnTheNextGetList()
        {
            ReferenceListCache cache = LoggedOnCache("Ann");
            RefList.Fail = true;
            var ready = new ManualResetEvent(false);
            var failed = new ManualResetEvent(false);
            PreviewExceptionHandler onError = (s, e) => failed.Set();
            Control window = null;
            // The program's window: the error is handed to its thread, not thrown on the pool thread.
            var ui = new Thread(() => { window = new Control(); window.CreateControl(); ready.Set(); Application.Run(); });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Session2.Instance().PreviewException += onError;
            try
            {
                Assert.True(ready.WaitOne(Wait));
                // With a Control set, fetch errors are handed to that window's thread.
                cache.Control = window;
                // A SiteList key, so a RefList cached by another test cannot answer this call.
                RefList list = (RefList)cache.GetList(new SiteList.Criteria(), new GetListArgs((s, e) => { }));
                Assert.True(failed.WaitOne(Wait));
                RefList.Fail = false;

                var fetched = new ManualResetEvent(false);
                var retry = new GetListArgs((s, e) => fetched.Set());
                // The failure may stay cached briefly after PreviewException fires, so poll every
                // 20 ms, up to Wait, until a call starts a new fetch.
                DateTime until = DateTime.Now + Wait;
                while (cache.GetList(new SiteList.Criteria(), retry) == list && retry.CompletedSynchronously && DateTime.Now < until)
                    Thread.Sleep(20);
                Assert.False(retry.CompletedSynchronously);
                Assert.True(fetched.WaitOne(Wait));
                Assert.Equal(new[] { "Ann" }, Names(list));
            }
            finally
            {
                // Detach the handler and the window before the UI thread ends, so later tests
                // neither see this handler nor post to a dead window.
                Session2.Instance().PreviewException -= onError;
                cache.Control = null;
                // ExitThread must run on the UI thread to end its message loop. The join is
                // bounded so teardown cannot hang.
                window.BeginInvoke(new MethodInvoker(Application.ExitThread));
                ui.Join(Wait);
            }
        }
    }
}
