/*
 * Pairs a payload with its result, which may be a return value or an exception.
 */
using System.Collections.Generic;

namespace Velnozo.Threading.Queue
{
	public class ResponseQueueMessage
	{
		public Payload Payload { get; set; }
		public object Result { get; set; }

		public ResponseQueueMessage(Payload p, object r)
		{
			Payload = p;
			Result = r;
		}

	}

}
