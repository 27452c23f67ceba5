using System;
using System.Collections.Generic;
using System.Threading;
using OblaVo.CommonStructures;
using Velnozo.Threading.ServiceAgentManagement;
using Xunit;

namespace Velnozo.Threading.Tests
{
	// The background work the tests hand to the manager.
	public class Work
	{
		public string Echo(string s) { return s; }
		public string Fail(string s) { throw new InvalidOperationException(s); }
		public static int Twice(int i) { return 2 * i; }
	}

	public class WorkManagerTests
	{
		private static readonly ServiceAgentContext Callback = new ServiceAgentContext(GenericWorkResponseAgent.CallbackMethodName);

		// An agent registered with the registry whose results are collected in order.
		private static ServiceAgent Agent(ServiceAgentRegistry registry, List<object> results, CountdownEvent done)
		{
			var agent = new GenericWorkResponseAgent(registry);
			agent.WorkCompleted += (s, a) => { lock (results) results.Add(a.Result); done.Signal(); };
			return agent;
		}

		private static ServiceAgent Queue(WorkManager wm, RequestPriority priority, string method, string arg, List<object> results, CountdownEvent done)
		{
			var agent = Agent(wm.MyServiceAgentRegistry, results, done);
			wm.DoBackgroundWorkQueued(priority, new InstanceWorkMethodProxyContext(new Work(), method), agent.Guid, Callback, arg);
			return agent;
		}

		[Fact]
		public void QueuedRequestsComeBackWithTheirResultsInPriorityOrder()
		{
			using (var wm = new WorkManager { MaxBackgroundThreads = 1 })
			using (var done = new CountdownEvent(4))
			{
				var results = new List<object>();
				Queue(wm, RequestPriority.Low, "Echo", "low", results, done);
				Queue(wm, RequestPriority.Normal, "Echo", "normal", results, done);
				Queue(wm, RequestPriority.DBLookupList, "Echo", "lookup", results, done);
				Queue(wm, RequestPriority.Now, "Echo", "now", results, done);
				wm.Start();
				Assert.True(done.Wait(10000));
				Assert.Equal(new object[] { "now", "lookup", "normal", "low" }, results);
			}
		}

		[Fact]
		public void FailedWorkIsReportedAndARemovedAgentGetsNoCallback()
		{
			using (var wm = new WorkManager())
			using (var done = new CountdownEvent(1))
			{
				var results = new List<object>();
				Exception reported = null;
				wm.Error += (s, a) => reported = a.Exception;
				// Cancelled as the lookup caches do: the agent leaves the registry before its turn.
				var cancelled = Queue(wm, RequestPriority.Now, "Echo", "cancelled", results, done);
				wm.MyServiceAgentRegistry.Remove(cancelled.Guid);
				Queue(wm, RequestPriority.Normal, "Fail", "boom", results, done);
				wm.Start();
				Assert.True(done.Wait(10000));
				var ex = Assert.IsType<InvalidOperationException>(Assert.Single(results));
				Assert.Equal("boom", ex.Message);
				Assert.Same(ex, reported);
			}
		}

		[Fact]
		public void WorkDoneNowRunsAStaticMethodByNameWithoutStart()
		{
			using (var wm = new WorkManager())
			using (var done = new CountdownEvent(1))
			{
				var results = new List<object>();
				var agent = Agent(wm.MyServiceAgentRegistry, results, done);
				wm.DoBackgroundWorkNow(typeof(Work).Assembly.GetName().Name, typeof(Work).FullName, "Twice", true, agent.Guid, Callback, 21);
				Assert.True(done.Wait(10000));
				Assert.Equal(42, results[0]);
			}
		}

		[Fact]
		public void ManagerRefusesPayloadsOverMaxPayloadsAndTimesEachUnderItsOwnId()
		{
			var registry = new ServiceAgentRegistry();
			var bwm = new BackgroundWorkManager(registry) { MaxPayloads = 2 };
			var agent = new GenericWorkResponseAgent(registry);
			var ids = new List<Guid>();
			using (var done = new CountdownEvent(2))
			{
				bwm.ProcessingTime += (s, a) => { lock (ids) ids.Add(a.ID); done.Signal(); };
				Func<bool> submit = () => bwm.SubmitPayload(new Payload(RequestPriority.Normal,
					new InstanceWorkMethodProxyContext(new Work(), "Echo"), agent.Guid, Callback, "x"));
				Assert.True(submit());
				Assert.True(submit());
				Assert.False(submit());
				bwm.Start();
				Assert.True(done.Wait(10000));
				Assert.NotEqual(ids[0], ids[1]);
				// Both answered, so the slots are free again.
				Assert.True(submit());
				bwm.Dispose();
			}
		}

		[Fact]
		public void QueuedWorkPastMaxPayloadsIsReportedAsRefused()
		{
			using (var wm = new WorkManager { MaxPayloads = 1 })
			{
				var agent = new GenericWorkResponseAgent(wm.MyServiceAgentRegistry);
				var work = new InstanceWorkMethodProxyContext(new Work(), "Echo");
				Assert.True(wm.DoBackgroundWorkQueued(RequestPriority.Normal, work, agent.Guid, Callback, "x"));
				Assert.False(wm.DoBackgroundWorkQueued(RequestPriority.Normal, work, agent.Guid, Callback, "y"));
			}
		}

		[Fact]
		public void PayloadsSubmittedFromManyThreadsStopExactlyAtMaxPayloads()
		{
			var registry = new ServiceAgentRegistry();
			var bwm = new BackgroundWorkManager(registry) { MaxPayloads = 1000 };
			var agent = new GenericWorkResponseAgent(registry);
			var accepted = 0;
			var threads = new List<Thread>();
			using (var start = new Barrier(8))
			{
				for (var t = 0; t < 8; t++)
					threads.Add(new Thread(() =>
					{
						start.SignalAndWait();
						for (var i = 0; i < 500; i++)
							if (bwm.SubmitPayload(new Payload(RequestPriority.Normal, new InstanceWorkMethodProxyContext(new Work(), "Echo"), agent.Guid, Callback, "x")))
								Interlocked.Increment(ref accepted);
					}));
				threads.ForEach(t => t.Start());
				threads.ForEach(t => t.Join());
			}
			Assert.Equal(1000, accepted);
			Assert.Equal(1000, bwm.CurrentPayloads);
			bwm.Dispose();
		}
	}
}
