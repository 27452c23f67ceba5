using System;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Velnozo.Threading.Queue;
using Velnozo.Threading.ServiceAgentManagement;

namespace Velnozo.Threading.Processor
{
	/// <summary>
	/// Hands each completed result to the error or success handler and then to the controller
	/// callback.
	/// </summary>
	public class ResponseProcessor : ProcessorBase<ResponseQueueMessage>
	{
		#region Constructor(s)
		public ResponseProcessor(IThreadSafeQueue<ResponseQueueMessage> responseQueue,
			EventWaitHandle wh,
			ServiceAgentRegistry registry)
			: base(responseQueue, wh, registry, "ResponseProcessor", ThreadPriority.BelowNormal)
		{ }
		#endregion

		#region UserResponseMethods

		private OnErrorMethod mOnError;
		/// <summary>
		/// Once set, a handler cannot be cleared; assigning null is ignored.
		/// </summary>
		public OnErrorMethod OnError
		{
			get
			{
				return mOnError;
			}
			set
			{
				//only allow us to set it not to unset it...
				if (value != null)
				{
					mOnError = value;
				}
			}
		}
		private OnSuccessMethod mOnSuccess;
		public OnSuccessMethod OnSuccess
		{
			get
			{
				return mOnSuccess;
			}
			set
			{
				//only allow us to set it not to unset it...
				if (value != null)
				{
					mOnSuccess = value;
				}
			}
		}
		private ControllerCallBackMethod mControllerCallBack;
		public ControllerCallBackMethod ControllerCallBack
		{
			get
			{
				return mControllerCallBack;
			}
			set
			{
				//only allow us to set it not to unset it...
				if (value != null)
				{
					mControllerCallBack = value;
				}
			}
		}


		public ServiceAgentNoLongerActiveCallBackMethod ServiceAgentNoLongerActive { get; set; }

		#endregion



		protected override void DoWork()
		{
			// Drains the queue on every wake until it is empty or the processor is stopped.
			while (!State.Equals(ProcessorState.Stopped))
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
				
				if (mRegistry.Find(item.Payload.ServiceAgentGuid) != null)
				{
					// An Exception result is treated as failure; any other value, null included,
					// counts as success.
					if (item.Result is Exception)
					{
						var e = (Exception)item.Result;
						if (mOnError != null)
							mOnError(ref e);
						item.Result = e;
					}
					else
					{
						if (mOnSuccess != null)
							mOnSuccess(item.Result);
					}

					if (mControllerCallBack != null)
						mControllerCallBack(item.Payload, item.Result);
				}
				else if (ServiceAgentNoLongerActive != null)
				{
					ServiceAgentNoLongerActive();
				}
			}
		}

		protected override void PerformDisposal()
		{
			mTerminated = true;
			base.PerformDisposal();
		}

	}
}
