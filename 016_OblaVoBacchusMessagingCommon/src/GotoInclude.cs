/*
 * Bit flags that can be combined; NewOnly has WebApp's value 0x02, so the two cannot be told
 * apart.
 */
using System;

namespace OblaVo.Bacchus.Messaging.Common
{
	[Flags]
	public enum GotoInclude
	{
		None = 0, 
		WindowsClient = 0x01,
		WebApp = 0x02,
		NewOnly = WebApp,
	}
}
