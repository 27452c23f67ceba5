/*
 * Contract for a trigger that is tested against old and new state objects plus a results list, and
 * is identified by a MessageID.
 */
using System.Collections;


namespace OblaVo.Bacchus.Messaging.Common
{
	public interface IMessageTrigger
	{
		bool Test(object oldState, object newState, IList results);

		MessageID ID
		{
			get;
		}
	}
}
