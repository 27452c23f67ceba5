using System;
using System.IO;
using System.Net;

namespace OblaVo.Bacchus.Messaging.ServerInterface
{
	/// <summary>
	/// A file sent with a message. The bytes travel with the message to the dispatch server.
	/// </summary>
	[Serializable]
	public class MessageAttachment
	{
		private string mAttachmentName;
		private byte[] mFileData;

		public MessageAttachment(string attachmentName, byte[] fileData)
		{
			mAttachmentName = attachmentName;
			mFileData = fileData;
		}

		public string AttachmentName { get { return mAttachmentName; } }

		/// <summary>
		/// A new stream over the data on each call.
		/// </summary>
		public virtual Stream GetFileData()
		{
			return new MemoryStream(mFileData, false);
		}
	}

	/// <summary>
	/// An image the HTML body shows; its name is the img src it is referenced by, and the image is
	/// read from there (a file path, relative to the current directory, or a URL).
	/// </summary>
	[Serializable]
	public class MessageImageAttachment : MessageAttachment
	{
		public MessageImageAttachment(string imageUrl) : base(imageUrl, ReadImage(imageUrl))
		{
		}

		private static byte[] ReadImage(string imageUrl)
		{
			using (WebClient client = new WebClient())
			{
				return client.DownloadData(imageUrl);
			}
		}
	}
}
