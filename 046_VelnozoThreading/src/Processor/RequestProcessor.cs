/*
 * Runs each dequeued payload asynchronously through a WorkMethod delegate's BeginInvoke, with at
 * most mMaxThreads calls in flight and their wait handles tracked under a lock. When a call
 * completes, ProcessCompletedPayload drops its handle, collects the return value or exception,
 * frees a slot, passes both to ControllerCallBack and signals the work handle so DoWork resumes.
 * Disposal waits for every tracked call before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Velnozo.Threading.Queue;
using Velnozo.Threading.ServiceAgentManagement;

namespace Velnozo.Threading.Processor
{
	public class RequestProcessor : ProcessorBase<Payload>
	{
		readonly Object mThreadCountLock = new object();
		readonly List<WaitHandle> asyncHandles = new List<WaitHandle>();
		readonly object mAsyncHandlesLock = new Object();

		/// <summary>
		/// Defaults to the setter's upper limit, which matches WaitHandle.WaitAll's maximum of 64
		/// handles used in PerformDisposal.
		/// </summary>
		private int mMaxThreads = 64;
		private int mThreadCount;
		public ControllerCallBackMethod ControllerCallBack { get; set; }

		public int MaxBackgroundThreads
		{
			get
			{
				return mMaxThreads;
			}
			set
			{
				//set MaxThreads, but ensure value is reasonable
				if ((value >= 1) && (value <= 64))
				{
					mMaxThreads = value;
				}

			}
		}
		public ServiceAgentNoLongerActiveCallBackMethod ServiceAgentNoLongerActive { get; set; }

		public RequestProcessor(IThreadSafeQueue<Payload> requestQueue,
			EventWaitHandle wh,
			ServiceAgentRegistry registry)
			: base(requestQueue, wh, registry, "RequestProcessor", ThreadPriority.Normal)
		{ }

		protected override void DoWork()
		{
			// Example: with mMaxThreads 2 and five queued payloads, two calls start and the loop
			// exits. Each completion re-signals the handle, so the other three start as slots free
			// up.
			while (mThreadCount < mMaxThreads && State.Equals(ProcessorState.Started))
			{
				var item = mItemQueue.Dequeue();
                // null items will be created if a wait handle signal occurs
                // in a situation where there are no payloads in the queue
                // (which can happen at controller startup as well as 
                // within a race condition between enqueueing and dequeueing
				if (item == null)
					break;
				if (mTerminated)
					break;

				this.OnQueueLengthChange();
				// Items whose service agent is not found in the registry are consumed without
				// running and reported through ServiceAgentNoLongerActive.
				if (mRegistry.Find(item.ServiceAgentGuid) != null)
				{
					#region Work Around for .Net Framework Bug

					var work = new WorkMethod(item.WorkMethod.InvokeMethodThroughReflection);

					lock (mAsyncHandlesLock)
					{
						// The payload is passed as the async state so that the completion callback
						// can recover it.
						asyncHandles.Add(work.BeginInvoke(item.TypesArgs,
										 item.WorkMethodArgs,
										 ProcessCompletedPayload,
										 item).AsyncWaitHandle);
					}
					lock (mThreadCountLock)
					{
						mThreadCount++;
					}

					#endregion
				}
				else if (ServiceAgentNoLongerActive != null)
				{
					ServiceAgentNoLongerActive();
				}
			}
		}

		private void ProcessCompletedPayload(IAsyncResult result)
		{

			lock (mAsyncHandlesLock)
			{
				asyncHandles.Remove(result.AsyncWaitHandle);
			}
			var asyncObj = (AsyncResult)result;
			var workMethodInvoker = (WorkMethod)asyncObj.AsyncDelegate;
			object o;
			try
			{
				o = workMethodInvoker.EndInvoke(result);
			}
			catch (Exception e)
			{
				// An exception thrown by the work becomes the result, so the callback gets either
				// a return value or that exception.
				o = e;
			}
			// Once disposal has begun, the freed slot, the callback and the re-signal are all
			// skipped.
			if (!mTerminated)
			{
				lock (mThreadCountLock)
				{
					mThreadCount--;
				}
				var p = (Payload)asyncObj.AsyncState;
				if (p != null && ControllerCallBack != null)
				{
					ControllerCallBack(p, o);
				}
				lock (mAsyncHandlesLock)
				{
					if (!mTerminated)
						mWaitHandle.Set();
				}
			}

		}

		protected override void PerformDisposal()
		{
			// Set before taking the lock, so completions that arrive from here on skip the
			// callback.
			mTerminated = true;
			lock (mAsyncHandlesLock)
			{
				if (asyncHandles.Count > 0)
				{
					WaitHandle[] waitHandles = asyncHandles.ToArray();
					WaitHandle.WaitAll(waitHandles);
					Array.ForEach(waitHandles, handle => handle.Close());
				}
				base.PerformDisposal();
			}
		}

	}
}
