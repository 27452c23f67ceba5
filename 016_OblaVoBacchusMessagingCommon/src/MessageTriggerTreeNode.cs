using System;
using System.Collections;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Summary description for MessageTriggerNode.
	/// </summary>
	public class MessageTriggerTreeNode : IEnumerable, IDisposable
	{
		
		private ArrayList		mChildren;
		private MessageTriggerTreeNode mParent;
		private IMessageTrigger	mTriggerPoint;
		private bool			mDisposed;

		/// <summary>
		/// Nodes are made through AddChild and NewNode, or by the tree for its root, which has a
		/// null parent and a null trigger.
		/// </summary>
		protected internal MessageTriggerTreeNode(MessageTriggerTreeNode parent, IMessageTrigger triggerPoint)
		{					
			mChildren = new ArrayList();			
			mParent = parent;	
			mTriggerPoint = triggerPoint;						
		}

		protected virtual void AddChild(MessageTriggerTreeNode child)
		{			
			this.Children.Add(child);	
		}

        /// <summary>
        /// Override this to have AddChild create a derived node type; the new node's parent is
        /// always this node.
        /// </summary>
        protected virtual MessageTriggerTreeNode NewNode(IMessageTrigger triggerPoint)
        {
            return new MessageTriggerTreeNode(this, triggerPoint);
        }

		protected ArrayList Children
		{
			get
			{
				return mChildren;
			}
		}

		/// <summary>
		/// Adds a child node to this node.
		/// </summary>
		/// <param name="triggerPoint">The trigger encapsulated by the new node.</param>
		/// <returns></returns>
		public MessageTriggerTreeNode AddChild(IMessageTrigger triggerPoint)
		{
            MessageTriggerTreeNode newNode = this.NewNode(triggerPoint);
            this.AddChild(newNode);
			return newNode;
		}

		/// <summary>
		/// The amount of child nodes of this node.
		/// </summary>
		public int ChildCount
		{
			get 
			{
				return this.Children.Count;
			}
		}

		/// <summary>
		/// The parent of this node.		
		/// </summary>
		public MessageTriggerTreeNode Parent
		{
			get
			{
				return mParent;
			}
		}

		/// <summary>
		/// The IMessageTrigger encapsulation of this node.
		/// </summary>
		public IMessageTrigger TriggerPoint
		{
			get 
			{
				return mTriggerPoint;
			}
		}

		#region IEnumerable Members

		/// <summary>
		/// Yields direct children only, in insertion order. Adding children while enumerating makes
		/// the ArrayList enumerator throw.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.Children.GetEnumerator();
		}

		#endregion

		#region IDispose Members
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
				// Disposes the whole subtree depth-first, then drops the child and parent links.
				if (disposing) 
				{
					foreach (MessageTriggerTreeNode node in this)
					{
						node.Dispose();
					}
					mChildren.Clear();
					mParent = null;
				}
				// Unmanaged Resources
			}
			mDisposed = true;
		}
		
		// This destructor will run only if the Dispose method does 
		//  not get called.
		// It gives your base class the opportunity to finalize.
		~MessageTriggerTreeNode()
		{
			Dispose(false);
		}
		#endregion
	}
}
