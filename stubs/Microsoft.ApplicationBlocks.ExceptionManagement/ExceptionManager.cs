// Stands in for Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManager (Exception Management Application
// Block): Publish hands an exception to each publisher named in the app config section exceptionManagement, or to
// the DefaultPublisher (event log) when the section is absent.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Threading;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
	public sealed class ExceptionManager
	{
		private ExceptionManager() {}

		public static void Publish(Exception exception)
		{
			Publish(exception, null);
		}

		public static void Publish(Exception exception, NameValueCollection additionalInfo)
		{
			if (additionalInfo == null) additionalInfo = new NameValueCollection();
			additionalInfo.Add("ExceptionManager.MachineName", Environment.MachineName);
			additionalInfo.Add("ExceptionManager.TimeStamp", DateTime.Now.ToString());
			additionalInfo.Add("ExceptionManager.AppDomainName", AppDomain.CurrentDomain.FriendlyName);
			// A principal still being built has no identity yet.
			additionalInfo.Add("ExceptionManager.ThreadIdentity", Thread.CurrentPrincipal == null || Thread.CurrentPrincipal.Identity == null ? string.Empty : Thread.CurrentPrincipal.Identity.Name);

			ExceptionManagementSettings settings = (ExceptionManagementSettings)ConfigurationManager.GetSection("exceptionManagement");
			if (settings == null)
			{
				new DefaultPublisher().Publish(exception, additionalInfo, null);
				return;
			}
			if (!settings.Mode) return;
			foreach (PublisherSettings publisherSettings in settings.Publishers)
			{
				if (!publisherSettings.Mode) continue;
				try
				{
					IExceptionPublisher publisher = publisherSettings.TypeName == null
						? new DefaultPublisher()
						: (IExceptionPublisher)Activator.CreateInstance(Type.GetType(publisherSettings.AssemblyName == null
							? publisherSettings.TypeName : publisherSettings.TypeName + ", " + publisherSettings.AssemblyName, true));
					publisher.Publish(exception, additionalInfo, publisherSettings.OtherAttributes);
				}
				catch (Exception publisherException)
				{
					// As in the block: the publisher's own failure and the exception it was given go to the default publisher.
					DefaultPublisher fallback = new DefaultPublisher();
					fallback.Publish(publisherException, null, null);
					fallback.Publish(exception, additionalInfo, null);
				}
			}
		}
	}
}
