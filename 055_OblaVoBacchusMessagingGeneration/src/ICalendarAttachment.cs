using System;
using System.Text;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Generation
{
	/// <summary>
	/// The calendar invitation built by ICalendarAttachmentGenerator, sent as a UTF-8 .ics file.
	/// </summary>
	[Serializable]
	public class ICalendarAttachment : MessageAttachment
	{
		public const string AttachmentFileName = "Invitation.ics";

		public ICalendarAttachment(string text)
			: base(AttachmentFileName, Encoding.UTF8.GetBytes(text))
		{
		}
	}
}
