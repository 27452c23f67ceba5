/*
 * Serves as the shared base for message setting objects: it wraps a MessageSettingContainer,
 * exposes its fields as properties that mark the object dirty, and loads its state from a data
 * row. The body is held twice, as raw bytes in the container and as UTF-8 text in mBodyText;
 * setting Body or fetching refreshes the text, and DoBeforeUpdate encodes the text back into Body
 * before saving. Fetch reads ID and Version itself, hands the rest of the row to the container,
 * then calls AfterFetch. Insert and modify parameter lists are built here for subclasses to
 * extend, and CopyValuesTo pulls state from another instance into this one.
 */
using System;
using System.Text;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Security;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.DataAccess;


using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using System.IO;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	[Serializable()]
	public abstract class MessageSettingBase : BacchusCachableBase
	{
		/// <summary>
		/// Shared by all instances and filled on the first read of ImportanceLabels.
		/// </summary>
		private static string[] mImportanceLabels;
		/// <summary>
		/// UTF-8 text of Body, edited through BodyText and written back into Body in
		/// DoBeforeUpdate.
		/// </summary>
		private string mBodyText = string.Empty;
		
		/// <summary>
		/// Holds every persisted field except ID and Version; UnWrap hands out this same instance.
		/// </summary>
		protected MessageSetting mMessageSetting = new MessageSetting();


		#region Constructors

      /// <summary>
		/// Create a new Message Setting
		/// </summary>
		protected MessageSettingBase() : base() 
		{
		}

       protected MessageSettingBase(int ID) 
        { 
            mSuspendIEditable = false;
            this.SetID(ID); 
        }

        #endregion

		#region Properties

		[Visibility(VisibilityTargets.Custom)]	
			public string DisplayName			
		{
			get 
			{
				return this.mMessageSetting.MessageId.DisplayName;
			}
			set
			{
				// An assignment equal to the current value does nothing and does not mark the
				// object dirty; the other setters do the same, except Body and
				// ReportObjectTypeName.
				if (value != this.DisplayName)
				{
					this.mMessageSetting.MessageId.DisplayName = value;

					this.MarkDirtyNotify("DisplayName", this.mMessageSetting.MessageId.DisplayName, "");
				}
			}
		}
		
		[Visibility(VisibilityTargets.Custom)]	
			public string Name			
		{
			get 
			{
				return this.mMessageSetting.MessageId.Name;
			}
			set
			{
				if (value != this.Name)
				{
					this.mMessageSetting.MessageId.Name = value;

					this.MarkDirtyNotify("Name", this.mMessageSetting.MessageId.Name, "");
				}
			}
		}
		
		[Visibility(VisibilityTargets.Custom)]	
			public bool Enabled			
		{
			get 
			{
				return this.mMessageSetting.MessageId.Enabled;
			}
			set
			{
				if (value != this.Enabled)
				{
					this.mMessageSetting.MessageId.Enabled = value;

					this.MarkDirtyNotify("Enabled", this.mMessageSetting.MessageId.Enabled, "");
				}
			}
		}
		
		[Visibility(VisibilityTargets.Custom)]	
			public string Description			
		{
			get 
			{
				return this.mMessageSetting.Description;
			}
			set
			{
				if (value != this.Description)
				{
					this.mMessageSetting.Description = value;

					this.MarkDirtyNotify("Description", this.mMessageSetting.Description, "");
				}
			}
		}



        /// <summary>
        /// Changing the text only marks the object dirty; Body keeps its old bytes until
        /// DoBeforeUpdate re-encodes the text.
        /// </summary>
        [Visibility(VisibilityTargets.Custom)]
        public string BodyText
        {
            get 
            { 
                return mBodyText; 
            }
            set 
            { 
                if (value != mBodyText)
                {
                    mBodyText = value;
                    this.MarkDirtyNotify("BodyText", this.mBodyText, "");
                }
            }
        }
		
		[Visibility(VisibilityTargets.Custom)]	
		public Byte[] Body			
		{
			get 
			{
				return this.mMessageSetting.GetBody();
			}
			set
			{
            	// Refreshes mBodyText from the new bytes and marks dirty even when the bytes are
            	// unchanged; for example, bytes 0x48 0x69 give the text "Hi".
            	this.mMessageSetting.SetBody(value);
                mBodyText = Encoding.UTF8.GetString(this.Body);
                this.MarkDirtyNotify("Body", null, "");
			}
		}
		
		[Visibility(VisibilityTargets.Custom)]	
			public Int16 Format			
		{
			get 
			{
				return this.mMessageSetting.Format;
			}
			set
			{
				if (value != this.Format)
				{
					this.mMessageSetting.Format = value;

					this.MarkDirtyNotify("Format", this.mMessageSetting.Format, "");
				}
			}
		}
		
		[Visibility(VisibilityTargets.Custom)]	
			public string Subject			
		{
			get 
			{
				return this.mMessageSetting.Subject;
			}
			set
			{
				if (value != this.Subject)
				{
					this.mMessageSetting.Subject = value;

					this.MarkDirtyNotify("Subject", this.Subject, "");
				}
			}
		}

		public Int16 AssocModule			
		{
			get 
			{
				return this.mMessageSetting.MessageId.AssocModule;
			}
			set
			{
				if (value != this.AssocModule)
				{
					this.mMessageSetting.MessageId.AssocModule = value;

					this.MarkDirtyNotify("AssocModule", this.AssocModule, "");
				}
			}
		}

        /// <summary>
        /// Has no setter, so it changes only through the container.
        /// </summary>
        public bool CanIncludeICalendar
        {
            get { return this.mMessageSetting.CanIncludeICalendar; }
        }

        public bool ICalendarEnabled
        {
            get { return this.mMessageSetting.ICalendarEnabled; }
            set
            {
                if (value != this.ICalendarEnabled)
                {
                    this.mMessageSetting.ICalendarEnabled = value;
                    this.MarkDirtyNotify("ICalendarEnabled", this.ICalendarEnabled, "");
                }
            }
        }
		
		public string ReportObjectTypeName			
		{
			get 
			{
                // Only an exact empty string triggers the default below; a null value is returned
                // as is.
                String val = this.mMessageSetting.ReportObjectTypeName;
                                        
                if (val == string.Empty)
                {
                    // Maps the module to an object type name, for example ModuleKey.People gives
                    // "Person"; any module not listed falls back to "Incident".
                    switch ((ModuleKey)AssocModule)
                    {
                        case ModuleKey.Audits:
                            return "Audit";
                        case ModuleKey.Documents:
                            return "Document";
                        case ModuleKey.Incidents:
                            return "Incident";
                        case ModuleKey.People:
                            return "Person";
                        case ModuleKey.Equipment:
                            return "EquipmentItem";
                        case ModuleKey.Training:
                            return "TrainingEvent";
                        default:
                            return "Incident";
                    }
                }
                else
				    return val;
			}
			set
			{
				// Stores the value even when unchanged; the notified value is read back through
				// the getter, so an empty value is reported as the module default.
				this.mMessageSetting.ReportObjectTypeName = value;

				this.MarkDirtyNotify("ReportObjectTypeName", this.ReportObjectTypeName, "");
			}
		}

        #endregion

        #region Class Methods

        private static void LoadImportanceLabels()
        {

            // Index order is Normal, Low, High, each looked up in the resources by key.
            mImportanceLabels = new string[3];

            mImportanceLabels[0] = Strings.GetResourceString("NormalImportanceLabel");
            mImportanceLabels[1] = Strings.GetResourceString("LowImportanceLabel");
            mImportanceLabels[2] = Strings.GetResourceString("HighImportanceLabel");

        }

        #endregion

		/// <summary>
		/// Exposes the container's row loading to MessageSettingBase.Fetch.
		/// </summary>
		[Serializable]
		protected class MessageSetting : Bacchus.Messaging.Common.MessageSettingContainer
		{
			public void Fetch(SafeDataReader reader, bool textBased)
			{


                base.Fetch(reader,textBased);
			
			}
		}

		#region  Class Properties

       
        public static string[] ImportanceLabels
        {
            get 
            {
                // Loaded on the first read and reused after that.
                if (mImportanceLabels == null)
                {

                    LoadImportanceLabels();

                }
                return mImportanceLabels;
            }

        }

		#endregion

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// Text-based rows are read by column name; the others by ordinal, with ID at 0 and
			// Version at 14 as in MessageSettingBOList's select field order.
			if (textBased)
			{
				this.SetID(reader.GetInt32("ID"));
			}
			else
			{
				this.SetID(reader.GetInt32(0));
			}
			this.mMessageSetting.Fetch(reader, textBased);

            if (textBased)
            {
                // Copies 8 bytes of the Version column into VersionString.
                reader.GetBytes("Version", 0, VersionString, 0, 8);
            }
            else
            {
                reader.GetBytes(14, 0, VersionString, 0, 8);
            }


            // A row without a body leaves mBodyText as it was.
            if (Body != null)
            {
                mBodyText = Encoding.UTF8.GetString(this.Body);
            }

            // Called last, once ID, fields, Version and body text are all set.
            AfterFetch();
		
		}
		 



        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            base.DoBeforeUpdate(args);

            // Encodes only for a valid object whose text is neither blank nor a single NUL
            // character; otherwise Body keeps its bytes, so a BodyText of "  " leaves Body
            // unchanged.
            if (this.IsValid && mBodyText.Trim().Length > 0 && mBodyText != '\0'.ToString())
            {
                Body = Encoding.UTF8.GetBytes(mBodyText);
            }
        }

                
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies from dbObj into this instance; an object that is not a MessageSettingBase is
            // ignored.
            MessageSettingBase toEquipment = dbObj as MessageSettingBase;


            if (toEquipment != null)
            {

                this.mBodyText = toEquipment.BodyText;

                // The body text comes from the other object's BodyText and is not re-derived from
                // its bytes.
                this.mMessageSetting.CopyFrom(toEquipment.mMessageSetting);
            }
        }

        protected override IDataParameter[] GetParametersCollection( OblaVo.Bacchus.BusinessObjects.Common.BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {

                System.Collections.ArrayList list = new System.Collections.ArrayList();

                // @ID is sent only for modify; an insert takes its ID from the value
                // InsertNewMessageSetting returns in MessageSettingBO.
                if (updateType == BusinessBaseUpdateType.Modify)
                {
                    list.Add(ConnectionFactory.GetParameter("@ID", this.ID, "", "Sql"));

                }

                list.Add(ConnectionFactory.GetParameter("@Name", this.Name, "", "Sql"));
                list.Add(ConnectionFactory.GetParameter("@DisplayName", this.DisplayName, "", "Sql"));
                list.Add(ConnectionFactory.GetParameter("@Description", this.Description, "", "Sql"));
                // Sent through the getter, so an empty stored value is saved as the module
                // default, such as "Audit" for the Audits module.
                list.Add(ConnectionFactory.GetParameter("@ReportObjectTypeName", this.ReportObjectTypeName, string.Empty, "Sql"));
                
                // Status is sent as the container's RawStatus, not through the Enabled property.
                list.Add(ConnectionFactory.GetParameter("@Status", this.mMessageSetting.MessageId.RawStatus, "", "Sql"));
                list.Add(ConnectionFactory.GetParameter("@Format", this.mMessageSetting.Format, "", "Sql"));
                list.Add(ConnectionFactory.GetParameter("@Subject", this.mMessageSetting.Subject, "", "Sql"));
                list.Add(ConnectionFactory.GetParameter("@AssocModule", this.mMessageSetting.MessageId.AssocModule, "", "Sql"));
                // The body is sent as binary with a null default, unlike the text fields, whose
                // default is an empty string.
                list.Add(ConnectionFactory.GetParameter("@Body", this.mMessageSetting.GetBody(), null, DbType.Binary, "Sql"));
                

                return (IDataParameter[])list.ToArray(typeof(IDataParameter));
            }
            else
            {
                return base.GetParametersCollection(updateType);
            }
        }

        /// <summary>
        /// Returns null; updates use the BusinessBaseUpdateType overload.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(bool updating)
        {
            return null;
        }

        #region  Class Methods



        #endregion

        public override string FriendlyName
        {
            get
            {
                return this.ID.ToString();
            }
        }

        public void LoadBodyData(BinaryReader br)
        {
            // The buffer is sized to the whole stream; assigning through Body refreshes BodyText
            // and marks the object dirty.
            byte[] rawBody  = new byte[br.BaseStream.Length];
             br.Read(rawBody, 0, rawBody.Length);
            this.Body = rawBody;


       
        }

        public virtual MessageSettingContainer UnWrap()
        {
            // Returns the wrapped container itself, so changes made through it skip the dirty
            // tracking in the setters.
            return this.mMessageSetting;
        }

	}
}
