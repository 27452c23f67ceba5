/*
 * Event argument types for trigger nodes. The base carries the trigger, the old and new states,
 * which handlers may replace, and a results list. The init variant adds a TimesToRun count that
 * handlers can change, and the before-process variant adds a read-only RunCount and a Skip flag
 * that handlers can set. The constructors are internal, so only this assembly creates them.
 */
using System;
using System.Collections;

namespace OblaVo.Bacchus.Messaging.Common
{
	public class TriggerNodeEventArgs : EventArgs
	{
		private IMessageTrigger mTriggerPoint;
		private object mOldState;
		private object mNewState;
        /// <summary>
        /// The list is stored as passed in, so handlers that add to Results change the caller's
        /// list.
        /// </summary>
        private IList mResults;
		
		internal TriggerNodeEventArgs(IMessageTrigger triggerPoint, object oldState, object newState, IList results)
		{
			this.mTriggerPoint = triggerPoint;
			this.mOldState = oldState;
			this.mNewState = newState;
            this.mResults = results;
        }
		
		public IMessageTrigger TriggerPoint
		{
			get {return this.mTriggerPoint;}
		}

		public object NewState
		{
			get { return this.mNewState; }
			set { this.mNewState = value; }
		}

		public object OldState
		{
			get { return this.mOldState; }
			set { this.mOldState = value; }
		}

		public IList Results {
			get { return mResults; }
		}

    }
	
	public class TriggerNodeInitEventArgs : TriggerNodeEventArgs
	{
		/// <summary>
		/// The initializer is always overwritten by the only constructor.
		/// </summary>
		private int mTimesToRun = 1;
		
		internal TriggerNodeInitEventArgs(IMessageTrigger triggerPoint, object oldState, object newState, 
																int timesToRun, IList results)
			: base(triggerPoint, oldState, newState, results)
		{
			this.mTimesToRun = timesToRun;
		}
		
		public int	TimesToRun	
		{
			set	{mTimesToRun = value;}
			get	{return this.mTimesToRun;}
		}
	}
	
	public class TriggerNodeBeforeProcessEventArgs : TriggerNodeEventArgs
	{
		private int mRunCount;
		private bool mSkip;
		
		internal TriggerNodeBeforeProcessEventArgs(
			IMessageTrigger triggerPoint, 
			object oldState, 
			object newState, 
			int runCount, 
			bool skip,
            IList results)
			: base(triggerPoint, oldState, newState, results)
		{
			this.mRunCount = runCount;
			this.mSkip = skip;
		}

		public int RunCount { get { return this.mRunCount; } }

		/// <summary>
		/// Starts at the value passed to the constructor; handlers may change it.
		/// </summary>
		public bool Skip
		{
			get	{return this.mSkip;}
			set	{this.mSkip = value;}
		}
	}
}
