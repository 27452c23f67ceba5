/*
 * Singly linked FIFO guarded by one lock, kept with a sentinel. head always points at a dummy node
 * whose Next holds the oldest item, and tail points at the newest node. Dequeue returns default(T)
 * when the queue is empty.
 */
using System;

namespace Velnozo.Threading.Queue
{
	public class LockFreeQueue<T> : IThreadSafeQueue<T>
	{
		private SingleLinkNode<T> head;
		private SingleLinkNode<T> tail;
		private readonly object sync = new object();

		public LockFreeQueue()
		{
			head = new SingleLinkNode<T>();
			tail = head;
		}
		public void Enqueue(T item)
		{
			var n = new SingleLinkNode<T> { Item = item, };
			lock (sync)
			{
				tail.Next = n;
				tail = n;
			}
		}

		public void Enqueue(T item, OblaVo.CommonStructures.RequestPriority priority)
		{
			throw new NotImplementedException();
		}

		public T Dequeue()
		{
			lock (sync)
			{
				// head equals tail only when the sentinel is the sole node, meaning the queue is
				// empty.
				if (ReferenceEquals(head, tail))
					return default(T);
				var headNode = head;
				var value = headNode.Next.Item;
				// The dequeued node becomes the new sentinel.
				head = headNode.Next;
				return value;
			}
		}

		public int Count
		{
			get { throw new NotImplementedException(); }
		}
	}
}
