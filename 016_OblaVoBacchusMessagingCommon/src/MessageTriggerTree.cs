using System;
using System.Collections;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Summary description for MessageTriggerTree.
	/// </summary>
	public class MessageTriggerTree : IDisposable
	{

		private MessageTriggerTreeNode mRoot;
		private bool mDisposed;

		public MessageTriggerTree()
		{			
			// The root carries no trigger and is never tested; each of its children heads one
			// trigger group.
			mRoot = new MessageTriggerTreeNode(null, null);
		}

		/// <summary>
		/// Runs one node TimesToRun times and walks its children after each failed test. Returns
		/// false only when an AfterProcessNode handler cleared Continue; callers pass that up so
		/// the whole Process stops.
		/// </summary>
		private bool DoProcessNode(MessageTriggerTreeNode node, object oldState, object newState, IList results)
		{
			IMessageTrigger triggerPoint = node.TriggerPoint;
			TriggerNodeInitEventArgs args = new TriggerNodeInitEventArgs(triggerPoint, oldState, newState, 1, results);
			bool testResult = false;

			OnInitiateNode(args);
			// States replaced by InitiateNode handlers are used for every run of this node.
			oldState = args.OldState; 
			newState = args.NewState;

			// The counter is advanced inside the body, before the after event, so RunCount is
			// one-based. A TimesToRun of zero or less runs nothing and returns true.
			for (int i = 0; i < args.TimesToRun; )
			{
				TriggerNodeBeforeProcessEventArgs beforeArgs = 
					new TriggerNodeBeforeProcessEventArgs(
					triggerPoint, 
					oldState, 
					newState, 
					i,
					false,
					results);		

				OnBeforeProcessNode(beforeArgs);
							
				// A skipped run still uses up one of TimesToRun, but it tests nothing, raises no
				// after event and visits no children.
				if (!beforeArgs.Skip)
				{					
					oldState = beforeArgs.OldState; 
					newState = beforeArgs.NewState;
			
					testResult = triggerPoint.Test(oldState, newState, results);
				}
		
				i ++;
							
				if (!beforeArgs.Skip)
				{
					TriggerNodeAfterProcessEventArgs afterArgs = 
						new TriggerNodeAfterProcessEventArgs(
						triggerPoint,
						oldState,
						newState,
						testResult,
						i,
                        true,
						results);
  					
					OnAfterProcessNode(afterArgs);
           			
					if (!afterArgs.Continue)
					{
						return false;
					}

					// Children run only when this trigger's test is false; a true result ends the
					// chain below this node for this run.
					if (!testResult)
					{
						// Update the state object post event of the current parent node.						
						oldState = afterArgs.OldState;
						newState = afterArgs.NewState;

						// Children see the states as left by the after handlers, and they run in
						// insertion order.
						foreach (MessageTriggerTreeNode child in node)
						{							
							if (!this.DoProcessNode(child, oldState, newState, results))
							{
								return false;
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Raises the AfterProcessNode event.
		/// </summary>
		/// <param name="args">Arguments for the event.</param>
		private void OnAfterProcessNode(TriggerNodeAfterProcessEventArgs args)
		{
			if (AfterProcessNode != null)
			{
				AfterProcessNode(this, args);
			}
		}

		/// <summary>
		/// Raises the BeforeProcessNode event.
		/// </summary>
		/// <param name="args">Arguments for the node that is about to be processed.</param>
		private void OnBeforeProcessNode(TriggerNodeBeforeProcessEventArgs args)
		{			
			if (BeforeProcessNode != null)
			{
				BeforeProcessNode(this, args);
			}
		}

		/// <summary>
		/// Raises the InitNode event.
		/// </summary>
		/// <param name="args">Arguments for the node that is being initiated.</param>
		private void OnInitiateNode(TriggerNodeInitEventArgs args)
		{			
			if (InitiateNode != null)
			{
				InitiateNode(this, args);
			}
		}	

		/// <summary>
		/// Adds a root level node to the tree. This typically results in the creation of a group of triggers.
		/// </summary>
		/// <param name="trigger">The trigger labeled as the root node.</param>
		/// <returns></returns>
		public MessageTriggerTreeNode AddRootTrigger(IMessageTrigger trigger)
		{			
			return mRoot.AddChild(trigger);
		}

		/// <summary>
		/// Process all tree triggers.
		/// </summary>
		/// <param name="oldState">Old state to pass to the triggers.</param>
		/// <param name="newState">New state to pass to the triggers.</param>
		/// <param name="results">The cummulative list of message recipients.</param>
		public void Process(object oldState, object newState, IList results)
		{
			// Root groups run in the order they were added; the first one that returns false stops
			// the rest.
			foreach (MessageTriggerTreeNode node in mRoot)
			{
				if (!this.DoProcessNode(node, oldState, newState, results))
				{
					return;
				}
			}
		}

		#region Events

		/// <summary>
		/// Inititates event handlers.
		/// </summary>
		public event InititateNodeEventHandler InitiateNode;

		/// <summary>
		/// Before process event handlers.
		/// </summary>
		public event BeforeProcessNodeEventHandler BeforeProcessNode;

		/// <summary>
		/// After process event handler.
		/// </summary>
		public event AfterProcessNodeEventHandler AfterProcessNode;
		#endregion

		#region IDisposable Member
		// To enforce the calling of the Dispose Method, 
		// the Dispose pattern was based on the "Dispose Pattern"
		// presented in the MSDN.
		// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconfinalizedisposepattern.asp
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
			// Protect against multiple calls to Dispose.
			if (!mDisposed) // make sure we only run once;
			{
				// Child nodes are disposed only on the explicit path; from the finalizer they may
				// already have been collected.
				if (disposing) 
				{
					mRoot.Dispose();
				}
				// Unmanaged Resources
			}
			mDisposed = true;
		}
		
		// This destructor will run only if the Dispose method does 
		//  not get called.
		// It gives your base class the opportunity to finalize.
		~MessageTriggerTree()
		{
			Dispose(false);
		}
		#endregion
	}
}
