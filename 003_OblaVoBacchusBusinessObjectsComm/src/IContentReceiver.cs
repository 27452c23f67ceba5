/*
 * Receiving side of a download. It raises events while a stream is being created and when content
 * arrives. It also hands out stream writers, including one prepared for a given attachment item.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IContentReceiver
	{
		 event System.EventHandler<ContentReceivedEventArgs> ContentReceived;
		 event System.EventHandler<StreamCreatingEventArgs> StreamCreating;
		 ContentMode Mode { get; }

		IStreamableContentWriter PrepareDownload( int attachmentItemID, string itemFilePath, long itemFileSize, DateTime modifiedDate );

		IStreamableContentWriter GetStreamWriter();

		void AddError(string errorMessage);
	}
}
