/*
 * Mutable list node holding one item and a link to its successor, used by LockFreeQueue.
 */
namespace Velnozo.Threading.Queue
{
	internal class SingleLinkNode<T>
	{
		public SingleLinkNode<T> Next;
		public T Item;
	}
}
