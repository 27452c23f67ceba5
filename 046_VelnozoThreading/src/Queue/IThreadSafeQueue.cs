/*
 * Queue contract shared by the processors: enqueue with optional priority, dequeue and count.
 */
using OblaVo.CommonStructures;

namespace Velnozo.Threading.Queue
{
	public interface IThreadSafeQueue<T>
	{
		void Enqueue(T item, RequestPriority priority);
		void Enqueue(T item);
		T Dequeue();
		int Count { get; }
	}
}
