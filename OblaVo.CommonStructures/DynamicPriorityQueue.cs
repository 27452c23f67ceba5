using System;
using System.Collections.Generic;

namespace OblaVo.CommonStructures
{
	/// <summary>
	/// Queue with one FIFO queue per priority level; Dequeue takes from the highest priority
	/// (lowest RequestPriority value) that holds items. Not thread safe.
	/// </summary>
	public class DynamicPriorityQueue<T>
	{
		private readonly Queue<T>[] mQueues;
		private int mCount;

		public DynamicPriorityQueue(int priorityLevels)
		{
			mQueues = new Queue<T>[priorityLevels];
			for (var ix = 0; ix < priorityLevels; ix++)
			{
				mQueues[ix] = new Queue<T>();
			}
		}

		public void Enqueue(T item, RequestPriority priority)
		{
			mQueues[(int)priority].Enqueue(item);
			mCount++;
		}

		/// <summary>
		/// Throws InvalidOperationException when the queue is empty, as Queue&lt;T&gt; does.
		/// </summary>
		public T Dequeue()
		{
			foreach (var queue in mQueues)
			{
				if (queue.Count > 0)
				{
					mCount--;
					return queue.Dequeue();
				}
			}
			throw new InvalidOperationException("Queue empty");
		}

		public int Count
		{
			get { return mCount; }
		}
	}
}
