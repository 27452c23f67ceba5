/*
 * Provides the shared state and persistence of a child note: text, subject, creation date and
 * author. Setters change a field only when the new value differs, then report it through
 * MarkDirtyNotify with the property and field names. Fetch reads named columns from a
 * SafeDataReader and then calls AfterFetch. Saving builds a parameter set whose contents depend on
 * whether the note is inserted, modified or deleted. AssignServerDefaults stamps a missing
 * creation date, and CheckSimpleRules limits the subject length and requires the text.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using CSLA.Core;
using OblaVo.Bacchus.DataAccess;
using CSLA.Data;
using System.Collections;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Traceability;



namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Summary description for NoteBase.
	/// </summary>
	[Serializable()]
	[AuditLogFriendlyName("DateTimeCreated")]
	public abstract class NoteBase : BacchusBusinessBase2, INote
	{
		#region Attributes.
		protected string		mNoteText			= string.Empty;
		protected string		mNoteSubject		= string.Empty;
		/// <summary>
		/// Starts empty. AssignServerDefaults fills it before saving if nothing set it earlier.
		/// </summary>
		protected SmartDate		mDateCreated		= new SmartDate(true);
		/// <summary>
		/// Stays -1 until a fetch, a copy or the setter supplies a person.
		/// </summary>
		protected int			mCreatedByPersonID	= -1;
		protected string		mCreatedByPersonName= string.Empty;
		#endregion

		/// <summary>
		/// MarkAsChild makes each note a CSLA child object, which is saved through its parent
		/// rather than on its own.
		/// </summary>
		protected NoteBase()
		{
			//constructor
			this.MarkAsChild();
		}

		/// <summary>
		/// Chaining to this() marks the note as a child before the ID is assigned.
		/// </summary>
		protected NoteBase(int id) : this()
		{
			SetID(id);
		}

		[Visibility(VisibilityTargets.Default | VisibilityTargets.AuditLogs)]
		public virtual string NoteText
		{
			get
			{
				return mNoteText;
			}
			set
			{
				// Equal values are ignored, so assigning the current text neither changes dirty
				// state nor raises notification.
				if(value != mNoteText)
				{
					mNoteText = value;
				
					MarkDirtyNotify("NoteText", "mNoteText");
				}
			}
		}

		[Visibility(VisibilityTargets.Default | VisibilityTargets.AuditLogs)]
		public virtual string NoteSubject
		{
			get
			{
				return mNoteSubject;
			}
			set
			{
				if(value != mNoteSubject)
				{
					mNoteSubject = value;
				
					MarkDirtyNotify("NoteSubject", "mNoteSubject");
				}
			}
		}

		public virtual string DateCreated
		{
			get
			{
				// The date is exposed as SmartDate text. The setter hands the string to
				// SmartDate.Text to parse.
				return mDateCreated.Text;
			}
			set
			{
				if(value != mDateCreated.Text)
				{
					mDateCreated.Text = value;
				
					MarkDirtyNotify("DateCreated", "mDateCreated");
				}
			}
		}

		/// <summary>
		/// DateTime type of the created date - used for sorting and filtering purposes.
		/// </summary>
		/// 
		[Visibility(VisibilityTargets.Default | VisibilityTargets.AuditLogs)]
		public virtual System.DateTime	DateTimeCreated
		{
			get
			{
				// This read-only DateTime view of the same SmartDate is what
				// NotesCollection.LastNoteDate compares to find the newest note.
				return mDateCreated.Date;
			}
		}

		public virtual int CreatedByPersonID
		{
			get
			{
				return mCreatedByPersonID;
			}
			set
			{
				if(value !=	mCreatedByPersonID)
				{
					mCreatedByPersonID = value;
					
					MarkDirtyNotify("CreatedByPersonID", "mCreatedByPersonID");
				}
			}
		}

		[Visibility(VisibilityTargets.Default | VisibilityTargets.AuditLogs)]
        [SystemKeyField("CreatedByPersonID")]
        public virtual string CreatedByPersonName
		{
			get
			{
				return mCreatedByPersonName;
			}
			set
			{
				if(value !=	mCreatedByPersonName)
				{
					mCreatedByPersonName = value;
					
					MarkDirtyNotify("CreatedByPersonName", "mCreatedByPersonName");
				}
			}
		}

		protected virtual void Fetch(CSLA.Data.SafeDataReader reader)
		{
			// Columns are read before AfterFetch runs, so derived AfterFetch logic sees the loaded
			// values.
			FetchViaColumnNames(reader);

			AfterFetch();
		}

		protected virtual void FetchViaColumnNames(CSLA.Data.SafeDataReader reader)
		{
			SetID(								reader.GetInt32("ID"));
			SetParentID(						reader.GetInt32("ParentID"));
			mNoteText =							reader.GetString("NoteText");
			mNoteSubject						= reader.GetString("NoteSubject");
			// The current field's EmptyIsMin setting is passed along, so the fetched date keeps
			// the same empty-date handling.
			mDateCreated						= reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
			mCreatedByPersonID					= reader.GetInt32("CreatedByPersonID");
			mCreatedByPersonName				= reader.GetString("CreatedByPersonName");
			// Get the 8 bytes representing the object's Version
			reader.GetBytes(					"Version", 0, VersionString, 0, 8);
		}

		/// <summary>
		/// Left empty, so a refetch request leaves the note unchanged.
		/// </summary>
		protected override void ReFetch()
		{
			// Should never happen
		}

		protected override CSLA.CriteriaBase NewCriteria()
		{
			// Criteria carry the note's ID and runtime type.
			return new OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase2.DefaultCriteria(base.ID, base.GetType());
		}

		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes use the base parameters unchanged; the rest is for inserts and modifies.
			if(updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			ArrayList parameterArray				= new ArrayList();

			// Modify sends ID, ParentID, NoteText and NoteSubject, which is four parameters.
			// Insert sends no ID but adds DateCreated and CreatedByPersonID, which is five.
			// Creation data is thus written once and never updated.
			if(updateType == BusinessBaseUpdateType.Modify)
			{
				parameterArray.Add(					ConnectionFactory.GetParameter("@ID",		ID, -1,					"Sql"));
			}
			
			parameterArray.Add(					ConnectionFactory.GetParameter("@ParentID",			ParentID, -1,			"Sql"));
			parameterArray.Add(					ConnectionFactory.GetParameter("@NoteText",			mNoteText, string.Empty,		"Sql"));
			parameterArray.Add(					ConnectionFactory.GetParameter("@NoteSubject",		mNoteSubject, string.Empty,		"Sql"));
		
			if(updateType == BusinessBaseUpdateType.Insert)
			{
				parameterArray.Add(				ConnectionFactory.GetParameter("@DateCreated",		mDateCreated.DBValue, null,		"Sql"));
				parameterArray.Add(				ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
			}

			return (IDataParameter[])parameterArray.ToArray(typeof(IDataParameter));
		}

		protected override void AssignServerDefaults()
		{
			// An empty date gets the current local time, formatted with the current culture's "g"
			// pattern before SmartDate parses it back.
			if(mDateCreated.IsEmpty)
				mDateCreated.Text					= DateTime.Now.ToString("g");

			base.AssignServerDefaults();
		}

		/// <summary>
		/// Called at child level to copy the values at child level.
		/// </summary>
		/// <param name="dbObj"></param>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Copies from dbObj into this note by writing fields directly, so no MarkDirtyNotify
			// fires. An object that is not a NoteBase leaves this note unchanged.
			NoteBase current					= dbObj as NoteBase;

			if(current != null)
			{
				mNoteText						= current.NoteText;
				mNoteSubject					= current.NoteSubject;
				mDateCreated.Text				= current.DateCreated;
				mCreatedByPersonID				= current.CreatedByPersonID;
				mCreatedByPersonName			= current.CreatedByPersonName;
			}
		}

		/// <summary>
		/// Checks the simple validation rules of the note.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			// The subject may hold at most 200 characters and the text is mandatory. The base
			// rules run afterwards.
			CheckStringLength(					mNoteSubject, 200, "NoteSubject");
			MandatoryCheck(						mNoteText, "NoteText");

			base.CheckSimpleRules();
		}
	}
}
