using System;
using System.Net.Mail;
using System.Net.Mime;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
    /// <summary>
    /// Validation relies on MailAddressCollection.Add throwing on a malformed address, so any
    /// exception counts as invalid.
    /// </summary>
    public static class EmailValidator
    {
        public static Boolean IsEmailValid(string emailAddress)
        {
            MailAddressCollection validator = new MailAddressCollection();

            try
            {
                validator.Add(emailAddress);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        public static List<string> GetInvalidEmails(string emails)
        {
            var individualEmails = emails.Split(';');

            return individualEmails.Where(s => !IsEmailValid(s) && !String.IsNullOrEmpty(s)).ToList();
        }

        public static string BuildEmailString(IList<string> emails)
        {
            var emailStringBuilder = new StringBuilder();

            for (var i = 0; i < emails.Count; i++)
            {
                // Joins with ';' and no trailing separator: ["a","b"] gives "a;b", and an empty
                // list gives an empty string.
                emailStringBuilder.AppendFormat(i == emails.Count - 1 ? "{0}" : "{0};", emails[i]);
            }

            return emailStringBuilder.ToString();
        }

        public static string GetValidEmails(string emails)
        {
            var individualEmails = emails.Split(';');
            
            return BuildEmailString(individualEmails.Where(s => IsEmailValid(s) && !String.IsNullOrEmpty(s)).ToList());
        }
    }

	/// <summary>
	/// Builds a MailMessage from a dispatch Message, then applies the SMTPSettings custom headers,
	/// the body encoding and, optionally, connection headers.
	/// </summary>
	public class MailMessageCreator
	{
		private SMTPSettings mSMTPSettings;
		
		public MailMessageCreator(SMTPSettings smtpSettings)
		{
			mSMTPSettings = smtpSettings;
		}
		
		protected void AssignCustomHeader(MailMessage mailMessage)
		{
			foreach (SMTPNamespaceItem item in mSMTPSettings.CustomHeader.Items)
			{
				mailMessage.Headers.Add(item.Name, item.Value);
			}
		}
		
		protected void AssignMessageSettings(MailMessage mailMessage)
		{
			mailMessage.BodyEncoding     = mSMTPSettings.Encoding;
		}
		
		protected void AttachConnectionInfo(ConnectionInfo connInfo, MailMessage mailMessage)
		{
			// AttachConnectionInfo defaults to true in SMTPSettings, so these headers are added
			// unless a settings file turns it off.
			if (mSMTPSettings.AttachConnectionInfo)
			{
				mailMessage.Headers.Add("x-connectionstring", connInfo.ConnectionString);
				mailMessage.Headers.Add("x-dbtype", connInfo.DbType);
				mailMessage.Headers.Add("x-provider", connInfo.Provider);
			}
		}

		protected MailMessage CreateMailMessageFromMessage(Message message)
		{
			MailMessage mailMessage = new MailMessage();

			if(!string.IsNullOrEmpty(message.BCC))
			{
				AddRecipientsFromConcatenatedAddresses(mailMessage.Bcc, message.BCC );
			}

			// If the dispatch format has been set to HTML, set the body to the HTML body
			if(message.Format == MessageFormat.Html)
			{
				mailMessage.Body = message.Body.HTMLBody;
				mailMessage.IsBodyHtml = true;
			}
			// If the dispatch format has been set to MultiPart, create an AlertnativeView
			// using the HTML body, and also add any Linked Resources within that view as attachments
			else if(message.Format == MessageFormat.MultiPart)
			{
				// The plain text is the Body, which SmtpClient sends as the first alternative (Mono nests
				// the alternatives within a message with attachments only when a Body is set).
				mailMessage.Body = message.Body.PlainTextBody;
				
				// Image attachments are embedded only in the MultiPart branch; the attachment loop
				// below skips them in every format.
				var imageAttachments = from MessageAttachment p 
									  in message.Attachments
									  where p is MessageImageAttachment
									  select p;
				
				// Build up a list of all the attachments referenced in the HTML body with 
				// the relative path each one is referenced with	
				var attachments = new Dictionary<string,string>();
				var linkedResources = new List<LinkedResource>();
				
				// Create a LinkedResource for each image attachment
				foreach ( MessageAttachment item in imageAttachments )
				{
					LinkedResource linkedRes = new LinkedResource(item.GetFileData());
					// A fresh GUID per image keeps content IDs unique within the message. The
					// dictionary Add below throws if two image attachments share an
					// AttachmentName.
					linkedRes.ContentId = Guid.NewGuid().ToString();

					// Keep track of each of the attachmnents
					attachments.Add( item.AttachmentName, linkedRes.ContentId );
					
					// Hold the linked resources in an intermediate list (so we don't 
					// enumerate the attachment list we're looping though adding the 
					// linked resources in directly.
					linkedResources.Add( linkedRes );
					
					// replace the orginial relative path with the CID
					string originalUrl = String.Format("<img alt=\"\" src=\"{0}\"",item.AttachmentName);
					string replaceWith = String.Format("<img alt=\"\" src=\"cid:{0}\"", linkedRes.ContentId );
					
					// The replacement is literal, so only tags written exactly as <img alt=""
					// src="name" are rewritten. This changes the caller's Message body in place.
					message.Body.HTMLBody = message.Body.HTMLBody.Replace(originalUrl, replaceWith);
				}

				// Create text and HTML views.
				var htmlView = AlternateView.CreateAlternateViewFromString(message.Body.HTMLBody, 
					null, MediaTypeNames.Text.Html);

				// Resources are added only after the HTML string is final, because the view is
				// created from the rewritten body.
				foreach (var linkedResource in linkedResources)
				{
					htmlView.LinkedResources.Add(linkedResource);	
				}
				
				//Add the HTML view after the plain text Body.
				mailMessage.AlternateViews.Add(htmlView);
			}
			// Otherwise, create the message body from the Plain Text Body
			else
			{
				mailMessage.Body = message.Body.PlainTextBody;
				mailMessage.IsBodyHtml = false;
			}

			// If any additional attachments (outside of those embedded in an HTML body)
			// have been found with the Message, add them to the mail message also (excluding
			// any attachments within the HTML body - to prevent duplication of attachments)
			if (message.Attachments.Count > 0)
			{
				foreach ( MessageAttachment mAttachment in message.Attachments )
				{
					// Image attachments are always skipped here, whatever the format.
					if (!(mAttachment is MessageImageAttachment))
					{	
						Stream stream = mAttachment.GetFileData();
						// Rewinds first because the stream may already have been read; Attachment
						// reads from the current position.
						stream.Seek(0, SeekOrigin.Begin);
						
						mailMessage.Attachments.Add(new Attachment(stream, mAttachment.AttachmentName));
					}
				}
			}

			// Copy across any additional settings
			if(!string.IsNullOrEmpty(message.CC))
			{
				AddRecipientsFromConcatenatedAddresses(mailMessage.CC, message.CC );
			}

			// From is required: MailAddress throws on a null or empty value.
			mailMessage.From     = new MailAddress(message.From);
			mailMessage.Subject  = message.Subject;
			
			if(!string.IsNullOrEmpty(message.To))
			{
				AddRecipientsFromConcatenatedAddresses(mailMessage.To, message.To);
			}
			
			// Normal, or any other value, leaves MailMessage at its default priority of Normal.
			switch (message.Priority)
			{
				case MessagePriority.Low:
					mailMessage.Priority = System.Net.Mail.MailPriority.Low;
					break;
				case MessagePriority.High:
					mailMessage.Priority = System.Net.Mail.MailPriority.High;
					break;
			}
			
			// Only an exact empty string skips ReplyTo; any other value must parse as an address.
			if (message.ReplyTo != string.Empty)
			{
				mailMessage.ReplyTo  = new MailAddress(message.ReplyTo);
			}

             return mailMessage;
		}

        private void AddRecipientsFromConcatenatedAddresses(MailAddressCollection mailAddresses, string concatenatedEmails)
        {
            concatenatedEmails = concatenatedEmails.Replace(';', ',');

            mailAddresses.Add(concatenatedEmails);
        }

		public MailMessage CreateMessage(ConnectionInfo connInfo, Message message)
		{
			// The body is built first; the encoding set afterwards applies to whatever body was
			// chosen.
			MailMessage mailMessage = CreateMailMessageFromMessage(message);

			AssignCustomHeader(mailMessage);
			AssignMessageSettings(mailMessage);
			AttachConnectionInfo(connInfo, mailMessage);

			return mailMessage;
		}
	}
}
