/*
 * Holds the message-level fields of a setting: message ID, description, report object type, body
 * bytes, format, subject, goto option and iCalendar flags. Fetch fills them from a reader row,
 * either by column name or by column position. CopyFrom duplicates another container, cloning the
 * ID and the body so that the two do not share them.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.Messaging.Common
{
	[Serializable]
	public class MessageSettingContainer
	{
		private MessageID	mMessageId;
		private string mDescription = "";
		private byte[] mBody = null;
		/// <summary>
		/// -1 until a row is fetched or a value is set.
		/// </summary>
		private short mFormat = -1;  
		private string mSubject = "";
		private GotoInclude mGotoInclude;
		private string mReportObjectType = string.Empty;
		

		public MessageSettingContainer()
		{
			this.mMessageId = new MessageID();
		}
		
		public MessageID	MessageId
		{
			get	{ return mMessageId; }
		}
		
		public string Description
		{
			get {return this.mDescription;}
			set
			{
				if(value != this.mDescription)
                {
                    mDescription = value;
                }
            }
		}
		
		/// <summary>
		/// Never returns null: a missing body yields an empty array. A stored body is returned as
		/// the same array, so changes to it change the setting.
		/// </summary>
		public virtual byte[] GetBody()
		{
			return mBody != null ? mBody : new byte[0];
		}

		/// <summary>
		/// The array is stored as given, and null is allowed.
		/// </summary>
		public void SetBody(byte[] body)
		{
			this.mBody = body;
		}
		
		public virtual short Format
		{
			get {return this.mFormat;}
			set
			{
				if(value != this.mFormat)
				{
					this.mFormat = value;
				}
			}
		}
		
		public string ReportObjectTypeName
		{
			get	{ return mReportObjectType; }
			set	{ mReportObjectType = value;}
		}

		public string Subject
		{
			get {return this.mSubject;}
			set
			{
				if(value != this.mSubject)
				{
					this.mSubject = value;
				}
			}
		}
		
		public GotoInclude GotoInclude
		{
			get {return this.mGotoInclude;}
		}
		
		public bool ICalendarEnabled { set; get; }
		public bool CanIncludeICalendar { set; get; }
		public string ICalendarFieldMappings { set; get; }

		/// <summary>
		/// Because the body is copied through GetBody, a source with no body leaves the copy
		/// holding a zero-length array rather than null. setting must not be null.
		/// </summary>
		public void CopyFrom(MessageSettingContainer setting)
		{
			this.mMessageId = (MessageID) setting.MessageId.Clone();
			this.mDescription = setting.Description;
			this.mReportObjectType = setting.ReportObjectTypeName;
			this.mBody = (byte[]) setting.GetBody().Clone();
			this.mFormat = setting.Format;
			this.mSubject = setting.Subject;
			this.mGotoInclude = setting.GotoInclude;

			CanIncludeICalendar = setting.CanIncludeICalendar;
			ICalendarEnabled = setting.ICalendarEnabled;
			ICalendarFieldMappings = setting.ICalendarFieldMappings;
		}

		/// <summary>
		/// The positional branch reads columns 5 through 13; the ID is read first by
		/// MessageId.Fetch in both modes.
		/// </summary>
		protected virtual void Fetch(SafeDataReader reader, bool textBased)
		{
			if(reader == null) throw new ArgumentNullException("reader");
			this.mMessageId.Fetch(reader, textBased);
			if(textBased)
			{
				this.mDescription = reader.GetString("Description");
				this.mReportObjectType = reader.GetString("ReportObjectTypeName");
				// Calling GetBytes with a null buffer returns the field length. The array is then
				// sized exactly, so a 300-byte body gives a 300-element array, and a length of 0
				// stores null.
				long size = reader.GetBytes("Body", 0, null, 0, 0);
				if(size > 0)
				{
					mBody = new byte[size];
					reader.GetBytes("Body", 0, mBody, 0, (int)size);
				}
				else mBody = null;
				this.mFormat = reader.GetInt16("Format");
				this.mSubject = reader.GetString("Subject");
				// The stored byte is cast straight to GotoInclude, so a byte that matches no
				// defined member is kept as it is.
				this.mGotoInclude = (GotoInclude)reader.GetByte("IncludeGoTo");
				this.CanIncludeICalendar = reader.GetBoolean("CanIncludeICalendar");
				this.ICalendarEnabled = reader.GetBoolean("ICalendarEnabled");
				this.ICalendarFieldMappings = reader.GetString("ICalendarFieldMappings");
			}
			else
			{
				this.mDescription = reader.GetString(5);
				this.mReportObjectType = reader.GetString(6);
				long size = reader.GetBytes(7, 0, null, 0, 0);
				if(size > 0)
				{
					mBody = new byte[size];
					reader.GetBytes(7, 0, mBody, 0, (int)size);
				}
				else mBody = null;
				this.mFormat = reader.GetInt16(8);
				this.mSubject = reader.GetString(9);
				this.mGotoInclude = (GotoInclude)reader.GetByte(10);
				this.CanIncludeICalendar = reader.GetBoolean(11);
				this.ICalendarEnabled = reader.GetBoolean(12);
				this.ICalendarFieldMappings = reader.GetString(13);
			}
		}
	}
}
