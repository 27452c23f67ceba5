/*
 * Serves as the base for child note objects that carry text, a subject, a creation date and the
 * creating person's ID and name. A row is read either by column position or by column name, then
 * passed on to the base fetch. Saving builds a parameter set that differs for insert, modify and
 * delete. AssignServerDefaults fills an empty creation date with the current time. Validation
 * requires note text and limits the subject's length.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable()]
    [AuditLogFriendlyName("DateTimeCreated")]
    public abstract class NoteBase<T> : BacchusBusinessBase<T>, INote where T : NoteBase<T>
    {
        protected string mNoteText           = String.Empty;

        protected string mNoteSubject             = String.Empty;

        /// <summary>
        /// Created with emptyIsMin true, so an empty date reads as DateTime.MinValue through
        /// DateTimeCreated.
        /// </summary>
        protected SmartDate mDateCreated          = new SmartDate(true);

        /// <summary>
        /// Stays -1 until loaded or set; the same -1 is passed as the default argument of the
        /// CreatedByPersonID insert parameter.
        /// </summary>
        protected int mCreatedByPersonID          = -1;

        protected string mCreatedByPersonName     = String.Empty;

        protected NoteBase()
            : base()
        {
            // Marks the object as a CSLA child, so it is saved through its parent rather than on
            // its own.
            MarkAsChild();
        }

        [VisibilityAttribute(VisibilityTargets.Absolutely_All)]
        public virtual string NoteText
        {
            get { return mNoteText; }
            set
            {
                // The comparison means that assigning the current value does not call
                // PropertyHasChanged, so a no-op assignment does not mark the object changed.
                if (value != mNoteText)
                {
                    mNoteText = value;
                    PropertyHasChanged("NoteText");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.Absolutely_All)]
        public virtual string NoteSubject
        {
            get { return mNoteSubject; }
            set
            {
                if (value != mNoteSubject)
                {
                    mNoteSubject = value;
                    PropertyHasChanged("NoteSubject");
                }
            }
        }

        public virtual string DateCreated
        {
            get
            {
                return mDateCreated.Text;
            }
            set
            {
                // The date is set through its text, which SmartDate parses; an empty string makes
                // the date empty.
                if (value != mDateCreated.Text)
                {
                    mDateCreated.Text = value;
                    PropertyHasChanged("DateCreated");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.Absolutely_All)]
        public virtual DateTime DateTimeCreated
        {
            get { return mDateCreated.Date; }
        }

        [ReferenceTypeName("Person")]
        public virtual int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    PropertyHasChanged("CreatedByPersonID");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.Absolutely_All)]
        [SystemKeyField("CreatedByPersonID")]
        public virtual string CreatedByPersonName
        {
            get { return mCreatedByPersonName; }
            set
            {
                if (value != mCreatedByPersonName)
                {
                    mCreatedByPersonName = value;
                    PropertyHasChanged("CreatedByPersonName");
                }
            }
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
                FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);

            // This class's fields are read first, then the base class reads its own values from
            // the same row.
            base.Fetch(reader, textBased);
        }

        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            // Column order is fixed: ID, ParentID, text, subject, date, creator ID, creator name,
            // then 8 version bytes from column 7. Any change to the query's column order must be
            // mirrored here.
            SetID               (reader.GetInt32(0));
            SetParentID         (reader.GetInt32(1));
            mNoteText           = reader.GetString(2);
            mNoteSubject        = reader.GetString(3);
            mDateCreated        = reader.GetSmartDate(4);
            mCreatedByPersonID  = reader.GetInt32(5);
            mCreatedByPersonName= reader.GetString(6);
            reader.GetBytes     (7, 0, VersionString, 0, 8);
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID               (reader.GetInt32("ID"));
            SetParentID         (reader.GetInt32("ParentID"));
	        mNoteText           =reader.GetString("NoteText");
	        mNoteSubject        =reader.GetString("NoteSubject");
	        // Passing EmptyIsMin gives the loaded date the same empty handling as the field's
	        // initial value.
	        mDateCreated        =reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mCreatedByPersonID  = reader.GetInt32("CreatedByPersonID");
            mCreatedByPersonName =  reader.GetString("CreatedByPersonName");
	        reader.GetBytes     ("Version", 0, VersionString, 0, 8);
        }

        protected override void ReFetch()
        {
            Fetch(ID);
        }

        protected override CriteriaBase NewCriteria()
        {
            return new DefaultCriteria(ID, GetType());
        }

        protected override System.Collections.ObjectModel.Collection<IDataParameter> GetParametersCollection(
            OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType updateType)
        {
            // Delete uses only the base parameters; insert and modify build their own list.
            if (updateType == OblaVo.Bacchus.BusinessObjects.Core.
                BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            System.Collections.ObjectModel.Collection<IDataParameter> 
                dataParameters = new System.Collections.ObjectModel.Collection<IDataParameter>();
            // Only Modify sends the row ID; an insert has none yet.
            if (updateType == OblaVo.Bacchus.BusinessObjects.Core.
                BusinessBaseUpdateType.Modify)
                dataParameters.Add(ConnectionFactory.GetParameter("ID", ID));
            dataParameters.Add(ConnectionFactory.GetParameter("ParentID", ParentID));

            // Write properties to the database
	        dataParameters.Add(ConnectionFactory.GetParameter(
                "NoteText"           , mNoteText           , string.Empty                ));
	        dataParameters.Add(ConnectionFactory.GetParameter(
                "NoteSubject"        , mNoteSubject        , string.Empty                ));
            // Creation date and creator are sent only on insert, so a modify does not send them.
            if (updateType==OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType.Insert)
            {
                // DBValue gives DBNull for an empty date.
                dataParameters.Add(ConnectionFactory.GetParameter(
                    "DateCreated", mDateCreated.DBValue, null));
                dataParameters.Add(ConnectionFactory.GetParameter(
                    "CreatedByPersonID"  , mCreatedByPersonID  , -1                   ));
            }
            return dataParameters;
	    }

	    protected override void AssignServerDefaults()
        {
            if (mDateCreated.IsEmpty)
            {
                // Format "g" is the current culture's short date and short time, so seconds are
                // dropped: 14:05:37 is stored as 14:05.
                mDateCreated.Text = DateTime.Now.ToString("g");
            }
            base.AssignServerDefaults();
	    }

        protected override void CopyValuesFrom(T dbObj)
        {
            // A null dbObj leaves all fields unchanged; ID and version are not copied here.
            if (dbObj != null)
            {
                mNoteText           = dbObj.NoteText;
                mNoteSubject        = dbObj.NoteSubject;
                mDateCreated.Text   = dbObj.DateCreated;
                mCreatedByPersonID  = dbObj.CreatedByPersonID;
                mCreatedByPersonName= dbObj.CreatedByPersonName;
            }
        }
        
        protected override void AddClientSideRules()
        {
            // Add NoteText rules
            ValidationRules.AddRule(CommonRules.StringRequired, "NoteText");
            // NoteSubject may hold at most 200 characters, so a 201-character subject breaks the
            // rule.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NoteSubject", 200));
            
            base.AddClientSideRules();
        }
    }
}
