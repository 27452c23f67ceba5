using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Bacchus.Tests
{
	/// <summary>
	/// The server's exception log as App.config names it: keeps what the business objects publish.
	/// </summary>
	public class ServerLog : Microsoft.ApplicationBlocks.ExceptionManagement.IExceptionPublisher
	{
		public static readonly List<Exception> Published = new List<Exception>();

		public void Publish(Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings)
		{
			lock (Published) Published.Add(exception);
		}
	}
}
