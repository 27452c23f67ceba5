using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace OblaVo.Utilities.ThreadUtils
{
	public class ThreadUtils
	{
		public static void ProcessDelegate(Delegate del, Control syncControl, params object[] args)
		{
			if ( del == null ) return; // Nothing to process

			// Each subscriber is invoked on its own so that every handler can be marshalled to the
			// thread of its own target.
			Delegate[] delegates = del.GetInvocationList();

			foreach(Delegate del1 in delegates)
			{
				InvokeDelegate(del1, args, syncControl);
			}
		}

		public static void InvokeDelegate( Delegate del,  object[] args, Control syncControl)
		{
			ISynchronizeInvoke asyncDel  = del.Target as ISynchronizeInvoke;
			if (asyncDel != null)
			{
				// Being already on the owning thread, calling Invoke would be redundant, so the
				// delegate is called directly.
				if (!asyncDel.InvokeRequired) // Can occur when we have recursion
					del.DynamicInvoke(args);
				else
				{
					// An exception from one marshalled handler is swallowed so the remaining
					// handlers in the invocation list still run.
					try
					{
						asyncDel.Invoke(del, args);
					}
					catch(Exception)
					{
						// we need to capture these exceptions elsewhere, but we should continue here
					}
				}
			}
			else
			{
				/// If we have an owner control for the delegate then need to invoke within its context
				/// - otherwise we are calling a delegate that was not set up as an asynchronous delegate and
				/// so we need to call it within its owners context if we have one else within the current context
				if (syncControl != null)
				{
					// This blocks until the control's thread has run the delegate, and exceptions
					// from it are not caught here.
					syncControl.Invoke( del, args );
				}
				else
				{
					del.DynamicInvoke(args);
				}
			}
		}
	}
}
