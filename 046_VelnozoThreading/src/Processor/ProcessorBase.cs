/*
 * Runs a dedicated worker thread that sleeps until either the shared work handle or a private
 * terminate event is signalled. A signal on the work handle, from Start or from whoever else holds
 * that handle, makes the thread call the subclass's DoWork. Dispose sets the terminate event, and
 * the thread then leaves its loop, drains and drops the queue and closes both handles. State is
 * only a flag that subclass DoWork loops read; Stop changes it without waking or ending the
 * thread.
 */
using System;
using System.Threading;
using Velnozo.Threading.Queue;
using Velnozo.Threading.ServiceAgentManagement;

namespace Velnozo.Threading.Processor
{
	public abstract class ProcessorBase<T> : IDisposable
	{
		protected IThreadSafeQueue<T> mItemQueue;
		private readonly Thread mWorker;
		private readonly WaitHandle[] ProcessorEvents;
		private const int ProcessorEvent = 0;
		private const int TerminateEvent = 1;
		protected EventWaitHandle mWaitHandle;
		protected readonly ManualResetEvent mTerminateHandle;
		protected bool mTerminated;
		protected ServiceAgentRegistry mRegistry;


		public ProcessorState State
		{
			get;
			set;
		}

		public OnQueueLengthChangeMethod QueueLengthChangeDelegate { get; set; }

		public void OnQueueLengthChange()
		{
			if (QueueLengthChangeDelegate != null)
			{
				QueueLengthChangeDelegate();
			}
		}

		protected ProcessorBase(IThreadSafeQueue<T> itemQueue, EventWaitHandle waitHandle, ServiceAgentRegistry registry, string threadName, ThreadPriority priority)
		{
			State = ProcessorState.UnStarted;
			mItemQueue = itemQueue;
			mWaitHandle = waitHandle;
			mRegistry = registry;
			mTerminated = false;
			mTerminateHandle = new ManualResetEvent(false);
			// Array positions must match the ProcessorEvent and TerminateEvent constants that
			// RunThread switches on.
			ProcessorEvents = new[] { mWaitHandle, mTerminateHandle };
			mWorker = new Thread(RunThread)
					 {
						 Name = threadName,
						 Priority = priority
					 };
		}

		#region IDisposable Implementation

		public void Dispose()
		{
			// Dispose only signals; the actual cleanup happens later on the worker thread in
			// PerformDisposal.
			State = ProcessorState.Stopped;
			mTerminateHandle.Set();
		}

		#endregion

		private void RunThread()
		{
			var run = true;
			while (run)
			{
				// If both handles are set, WaitAny returns the lower index, which is the work
				// handle.
				switch (WaitHandle.WaitAny(ProcessorEvents))
				{
					case ProcessorEvent:
						if (!mTerminated)
						{
							DoWork();
						}
						break;
					case TerminateEvent:
						run = false;
						break;
				}
			}
			// Cleanup runs on the worker thread itself once the terminate event has ended the
			// loop.
			PerformDisposal();
		}

		protected virtual void PerformDisposal()
		{
			FlushQueue();//just in case theres stuff left in there
			mItemQueue = null;
			mTerminateHandle.Close();
			mWaitHandle.Close();
		}

		protected void FlushQueue()
		{
			while (mItemQueue.Count > 0)
			{
				mItemQueue.Dequeue();
			}
		}

		protected virtual void DoWork()
		{ }

		virtual public void Start()
		{
			State = ProcessorState.Started;
			if (mWorker.ThreadState == ThreadState.Unstarted)
			{
				mWorker.Start();
			}
			// Setting the handle wakes the thread so already-queued items get processed; a
			// repeated Start only re-signals, because the thread is started only while Unstarted.
			mWaitHandle.Set();
		}

		virtual public void Stop()
		{
			State = ProcessorState.Stopped;
		}


	}
}
