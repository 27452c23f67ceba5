using System;
using System.Collections;

namespace OblaVo.Bacchus.Messaging.ServerInterface
{
	/// <summary>
	/// A message as generated and posted to the dispatch server: addresses are ';'-separated
	/// lists, Format is one of the MessageFormat values.
	/// </summary>
	[Serializable]
	public class Message
	{
		private string mTo = string.Empty;
		private string mCC = string.Empty;
		private string mBCC = string.Empty;
		private string mFrom = string.Empty;
		private string mReplyTo = string.Empty;
		private string mSubject = string.Empty;
		private int mFormat;
		private MessagePriority mPriority = MessagePriority.Normal;
		private MessageBody mBody = new MessageBody();
		private ArrayList mAttachments = new ArrayList();

		public string To		{ get { return mTo; }		set { mTo = value; } }
		public string CC		{ get { return mCC; }		set { mCC = value; } }
		public string BCC		{ get { return mBCC; }		set { mBCC = value; } }
		public string From		{ get { return mFrom; }		set { mFrom = value; } }
		public string ReplyTo	{ get { return mReplyTo; }	set { mReplyTo = value; } }
		public string Subject	{ get { return mSubject; }	set { mSubject = value; } }
		public int Format		{ get { return mFormat; }	set { mFormat = value; } }
		public MessagePriority Priority { get { return mPriority; } set { mPriority = value; } }
		public MessageBody Body	{ get { return mBody; }		set { mBody = value; } }

		/// <summary>
		/// MessageAttachment items.
		/// </summary>
		public ArrayList Attachments { get { return mAttachments; } }
	}

	/// <summary>
	/// Both renderings of a message body; the dispatcher sends the one(s) the format asks for.
	/// </summary>
	[Serializable]
	public class MessageBody
	{
		private string mHTMLBody = string.Empty;
		private string mPlainTextBody = string.Empty;

		public string HTMLBody		{ get { return mHTMLBody; }		 set { mHTMLBody = value; } }
		public string PlainTextBody	{ get { return mPlainTextBody; } set { mPlainTextBody = value; } }
	}

	/// <summary>
	/// Message format codes, as stored in MessageSettings.Format (1 is plain text).
	/// </summary>
	public static class MessageFormat
	{
		public const int Html = 2;
		public const int MultiPart = 3;
	}

	public enum MessagePriority
	{
		Normal,
		Low,
		High
	}

	[Serializable]
	public class MessageException : Exception
	{
		public MessageException(string message) : base(message)
		{
		}

		protected MessageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
