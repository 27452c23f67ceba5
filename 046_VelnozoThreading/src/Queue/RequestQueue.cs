/*
 * Stamps each payload with Environment.TickCount on enqueue, including plain Enqueue through
 * QueueBase. On dequeue it passes the current tick to the payload. An empty queue yields null.
 */
using System;
using System.Collections.Generic;
using OblaVo.CommonStructures;

namespace Velnozo.Threading.Queue
{
	public class RequestQueue : QueueBase<Payload>
	{
		public override void Enqueue(Payload item, RequestPriority priority)
		{
			item.TickCount = Environment.TickCount;
			base.Enqueue(item, priority);
		}

		override public Payload Dequeue()
		{
			var p = this.Count > 0 ? base.Dequeue() : null;
			if (p != null)
			{
				p.UpdateMillisecondsElapsed(Environment.TickCount);
			}
			return p;
		}

	}
}
