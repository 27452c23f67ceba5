/*
 * Holds one audit record: the module and record affected, who acted, in which session and from
 * which address, when, the action type and subtypes, free-text details and the record's class
 * type. Unset integer identifiers are -1, strings are empty and the session is Guid.Empty. Date
 * stays DateTime.MinValue and ActionType stays its zero value unless supplied. Constructors range
 * from an ID alone to every value, and all values except ID have public setters.
 */
using System;

namespace OblaVo.Bacchus.Traceability
{
	public class AuditLogEntry
	{
		/// <summary>
		/// The two shorter constructors leave this at default(DateTime).
		/// </summary>
		DateTime mDate;

		ActionType mActionType;
		int mActionSubTypes;

		/// <summary>
		/// -1 marks an identifier that has not been assigned, here and in the fields below.
		/// </summary>
		int mID = -1;
		int mModuleID = -1;
		string mRecordFriendlyName = string.Empty;
		int mRecordID = -1;
		Guid mSessionID = Guid.Empty;
		int mUserID = -1;
		string mUserName = string.Empty;
		string mNameOfUser = string.Empty;
		string mDetails = string.Empty;
        int mRecordClassType = -1;
        string mIPAddress = string.Empty;

        /// <summary>
        /// Only the ID is set; every other value keeps its initial default.
        /// </summary>
        public AuditLogEntry(int id)
        {
            mID = id;
        }

		/// <summary>
		/// Sets module, record and action; user, session, names, details, date, class type and
		/// address keep their defaults.
		/// </summary>
		public AuditLogEntry(int id, int moduleID, int recordID, ActionType actionType, int actionSubTypes)
		{
			mID = id;
			mModuleID = moduleID;
			mRecordID = recordID;
			mActionType = actionType;
			mActionSubTypes = actionSubTypes;
		}

        /// <summary>
        /// Full form; classType is stored as RecordClassType, and no value is checked or adjusted.
        /// </summary>
        public AuditLogEntry
            (int id,
             int moduleID, 
             string recordFriendlyName,
             int recordID, 
             Guid sessionID, 
             int userID, 
             string userName, 
             string nameOfUser, 
             DateTime date, 
             ActionType actionType, 
             int actionSubTypes, 
             string details, 
             int classType,
             string ipAddress)
        {
            mID = id;
            mModuleID = moduleID;
            mRecordFriendlyName = recordFriendlyName;
            mRecordID = recordID;
            mSessionID = sessionID;
            mUserID = userID;
            mUserName = userName;
            mNameOfUser = nameOfUser;
            mDate = date;
            mActionType = actionType;
            mActionSubTypes = actionSubTypes;
            mDetails = details;
            mRecordClassType = classType;
            mIPAddress = ipAddress;
        }

        public int ID
        {
            get
            {
                return mID;
            }
        }
        
        /// <summary>
        /// ID has no public setter; this lets subclasses and code in the same assembly assign it
        /// after construction.
        /// </summary>
        protected internal void SetID(int id)
        {
            mID = id;
        }

        public int ModuleID
        {
            get
            {
                return mModuleID;
            }
            set
            {
                mModuleID = value;
            }
        }

        public string RecordFriendlyName
        {
            get
            {
                return mRecordFriendlyName;
            }
            set
            {
                mRecordFriendlyName = value;
            }
        }

        public int RecordID
        {
            get
            {
                return mRecordID;
            }
            set
            {
                mRecordID = value;
            }
        }

        public Guid SessionID
        {
            get
            {
                return mSessionID;
            }
            set
            {
                mSessionID = value;
            }
        }
        
        public int UserID
        {
            get
            {
                return mUserID;
            }
            set
            {
                mUserID = value;
            }
        }

        public string UserName
        {
            get
            {
                return mUserName;
            }
            set			
            {
                mUserName = value;
            }
        }

        public string NameOfUser
        {
            get
            {
                return mNameOfUser;
            }
            set
            {
                mNameOfUser = value;
            }
        }

        /// <summary>
        /// Not filled in automatically; unless a caller supplies a time, it stays
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return mDate;
            }
            set
            {
                mDate = value;
            }
        }

        public ActionType ActionType
        {
            get
            {
                return mActionType;
            }
            set
            {
                mActionType = value;
            }
        }

        public int ActionSubTypes
        {
            get
            {
                return mActionSubTypes;
            }
            set
            {
                mActionSubTypes = value;
            }
        }

        public string Details
        {
            get
            {
                return mDetails;
            }
            set
            {
                mDetails = value;
            }
        }

        /// <summary>
        /// Stays -1 unless the full constructor or this setter supplies a class type.
        /// </summary>
        public int RecordClassType
        {
            get
            {
                return mRecordClassType;
            }
            set
            {
                mRecordClassType = value;
            }
        }

        public string IPAddress
        {
            get
            {
                return mIPAddress;
            }
            set
            {
                mIPAddress = value;
            }
        }
    }
}
