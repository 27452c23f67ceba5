// Stands in for Microsoft.ApplicationBlocks.ExceptionManagement.IExceptionPublisher (Exception Management
// Application Block): what a publisher named in the exceptionManagement config section implements.
using System;
using System.Collections.Specialized;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
	public interface IExceptionPublisher
	{
		void Publish(Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings);
	}
}
