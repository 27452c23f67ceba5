/*
 * Wraps a priority queue so that each enqueue, dequeue and count runs under one lock. A plain
 * Enqueue uses Normal priority. Dequeue turns an InvalidOperationException from the inner Dequeue
 * into default(T), which is null for reference types.
 */
using OblaVo.CommonStructures;

namespace Velnozo.Threading.Queue
{
	public abstract class QueueBase<T> : IThreadSafeQueue<T>
	{
		private readonly object mLock = new object();
		private readonly DynamicPriorityQueue<T> mItems = new DynamicPriorityQueue<T>(4);
		protected QueueBase() { }
		virtual public void Enqueue(T item)
		{
			this.Enqueue(item, RequestPriority.Normal);
		}
		virtual public void Enqueue(T item, RequestPriority priority)
		{
			lock (mLock)
			{

				mItems.Enqueue(item, priority);
			}
		}



		virtual public T Dequeue()
		{
			T item;
			try
			{
				lock (mLock)
				{
					item = mItems.Dequeue();
				}
			}
			catch (System.InvalidOperationException)
			{
				item = default(T);
			}
			return item;
		}

		public int Count
		{
			get
			{
				lock (mLock)
				{
					return mItems.Count;
				}
			}
		}

	}
}
