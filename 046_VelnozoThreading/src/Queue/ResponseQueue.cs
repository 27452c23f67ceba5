/*
 * Orders messages by their payload's own priority and restamps the payload's tick count on a plain
 * enqueue. On dequeue it passes the current tick to the payload. An empty queue yields null.
 */
using OblaVo.CommonStructures;
using System;
using System.Collections.Generic;

namespace Velnozo.Threading.Queue
{
	public class ResponseQueue : QueueBase<ResponseQueueMessage>
	{
		override public void Enqueue(ResponseQueueMessage item)
		{
			item.Payload.TickCount = Environment.TickCount;
			base.Enqueue(item, item.Payload.Priority);
		}

		override public ResponseQueueMessage Dequeue()
		{
			var r = this.Count > 0 ? base.Dequeue() : null;
			if (r != null)
			{
				r.Payload.UpdateMillisecondsElapsed(Environment.TickCount);
			}

			return r;

		}

	}
}
