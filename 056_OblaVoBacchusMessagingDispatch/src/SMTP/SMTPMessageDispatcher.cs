using System.Net.Mail;
using OblaVo.Bacchus.Messaging.Dispatch.Interface;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Dispatch.SMTP
{
	/// <summary>
	/// Sends each message, built by MailMessageCreator, to the SMTP server named by the
	/// CDO settings "smtpserver" and "smtpserverport".
	/// </summary>
	public class SMTPMessageDispatcher : IMessageDispatcher
	{
		private SMTPSettings mSettings = new SMTPSettings();

		public object Settings
		{
			get{return mSettings;} set{mSettings = (SMTPSettings) value;}
		}

		public void DispatchMessage(ConnectionInfo connInfo, Message message)
		{
			using (MailMessage mailMessage = new MailMessageCreator(mSettings).CreateMessage(connInfo, message))
			using (SmtpClient client = new SmtpClient(mSettings.CDOSettings["smtpserver"]))
			{
				string port = mSettings.CDOSettings["smtpserverport"];
				if (port != string.Empty)
					client.Port = int.Parse(port);
				client.Send(mailMessage);
			}
		}
	}
}
