using System.Collections;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Arguements for the AfterProcessNode event of the MessageTriggerTree class.
	/// </summary>
	public class TriggerNodeAfterProcessEventArgs : TriggerNodeEventArgs
	{
		/// <summary>
		/// Handlers set this to false to stop the tree; the tree always starts it as true.
		/// </summary>
		private bool mContinue;
		private bool mResult;
		/// <summary>
		/// The tree advances its run counter before raising the event, so the first run reports 1.
		/// </summary>
		private int mRunCount;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="triggerPoint">The affected trigger node.</param>
		/// <param name="oldState">The old state object.</param>
		/// <param name="newState">The new state object.</param>
		/// <param name="result">The resut of the test/</param>
		/// <param name="runCount">The ammount of times this trigger has run.</param>
		/// <param name="continueProcessing">Whether or not to continue processing the tree.</param>
		/// <param name="results">Cummulative results of the processign tree.</param>
		internal TriggerNodeAfterProcessEventArgs(
			IMessageTrigger triggerPoint,
			object oldState,
			object newState, 
			bool result, 
			int runCount,
			bool continueProcessing,
			IList results)
			:
			base(triggerPoint, oldState, newState, results)
		{
			mContinue = continueProcessing;
			mResult = result;
			mRunCount = runCount;
		}
		/// <summary>
		/// Set this to false to stop the processing of the tree.
		/// </summary>
		public bool Continue
		{
			get 
			{
				return mContinue;
			}
			// Setting false makes the tree return at once: no further runs, children, siblings or
			// root groups are processed.
			set
			{
				mContinue = value;
			}
		}

		/// <summary>
		/// The result of this triggers test.		
		/// </summary>
		public bool TriggerResult
		{
			get
			{
				return mResult;
			}
		}

		/// <summary>
		/// The amount of times this trigger has run.
		/// </summary>
		public int RunCount
		{
			get
			{
				return mRunCount;
			}
			// The tree never reads this back, so changing it does not alter how many runs remain.
			set
			{
				mRunCount = value;
			}
		}
	}	
}
