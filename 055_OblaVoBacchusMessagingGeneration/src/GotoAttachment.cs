using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.Resources;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Generation
{
	/// <summary>
	/// The goto file that opens the record in the Windows client: the connection's database and
	/// the message's goto condition ID (none when the ID is -1).
	/// </summary>
	[Serializable]
	public class GotoAttachment : MessageAttachment
	{
		public GotoAttachment(int gotoID, string connectionID)
			: base(MessagingStrings.GetResourceString("SLocateRecordAttachmentName"), CreateFile(gotoID, connectionID))
		{
		}

		private static byte[] CreateFile(int gotoID, string connectionID)
		{
			GotoFile file = gotoID < 0 ? GotoFile.Create(connectionID) : GotoFile.Create(connectionID, gotoID);
			byte[] data = file.GetData().ToArray();
			file.CleanUp();
			return data;
		}
	}
}
