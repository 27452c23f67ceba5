/*
 * Represents a text note attached to one approval cycle, as a child business object built on
 * NoteBase, whose note fields it fills and saves. New notes get an ID from Session2.NewID, and
 * stored notes are read from a data reader by column name. Before saving, the server defaults
 * stamp the creator and creation date, a rule requires a subject or some text, and the parameter
 * list sends trimmed text, with creator and date only on insert.
 */
using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CommonInterfaces;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated base class of <see cref="ApprovalCycleNote"/> business object.
	/// This class is inheritable.
	/// </summary>
	[Serializable()]
	public class ApprovalCycleNote : NoteBase
	{
		#region Constructors and Private Init
		/// <summary>
		/// Constructor - set object back to default values when object is created.
		/// </summary>
		private ApprovalCycleNote()
		{
			/* Force use of Factory Methods */
			MarkAsChild();
		}

		/// <summary>
		/// Private, so notes come only from the factory methods, each new one with a fresh ID.
		/// </summary>
		private ApprovalCycleNote(int ID): this() 
		{
			SetID(ID);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The owning cycle is the parent, so its ID is the ParentID read from the ApprovalCycleID
		/// column.
		/// </summary>
		public int ApprovalCycleID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return ParentID; }
		}

		#endregion

		#region Public


		#endregion
		#region Internal Factory Methods


		internal static ApprovalCycleNote NewApprovalCycleNote()
		{
			return new ApprovalCycleNote(Session2.NewID);
		}
				
		

		/// <summary>
		/// Uses the parameterless constructor, so the ID comes from the reader.
		/// </summary>
		internal static ApprovalCycleNote GetApprovalCycleNote(SafeDataReader reader)
		{
			ApprovalCycleNote obj = new ApprovalCycleNote();
			obj.Fetch(reader);
			return obj;
		}

		#endregion
		#region Public and Protected Data Access
		protected override void FetchViaColumnNames(SafeDataReader reader)
		{
			{
				SetID(reader.GetInt32("ID"));
				SetParentID(reader.GetInt32("ApprovalCycleID"));
				mNoteText = reader.GetString("NoteText");
				mNoteSubject = reader.GetString("NoteSubject");
				mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
				mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
				mCreatedByPersonName = reader.GetString("CreatedByPersonName");
				// Copies 8 bytes of the Version column into VersionString.
				reader.GetBytes("Version", 0, VersionString, 0, 8);
			}
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				// Looks up the note with the same ID among the parent cycle's notes, which loads
				// them if that cycle has not done so yet; returns null without a parent.
				return (parentServerObject as ApprovalCycle).ApprovalCycleNotesCollection.ItemByID(ID) as ApprovalCycleNote;
			}
			return null;
		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Copies from the given object into this one; nothing happens if it is not an
			// ApprovalCycleNote.
			ApprovalCycleNote dbObject = dbObj as ApprovalCycleNote;
			if (dbObject != null)
			{
				mNoteSubject = dbObject.NoteSubject;
				mNoteText = dbObject.NoteText;
				mCreatedByPersonID = dbObject.CreatedByPersonID;	
				mCreatedByPersonName = dbObject.CreatedByPersonName;
				mDateCreated.Text = dbObject.DateCreated;
			}
		}
		
		protected override void CheckSimpleRules()
		{
			// The rule name includes the ID, so each note has its own rule. The rule is broken
			// only when both subject and text are blank after trimming: subject "  " with empty
			// text fails, while a non-blank value in either passes.
			BrokenRules.Assert(string.Format("{0}NoTextSpecified", ID), "You must specify some text in your note", "NoteText", (mNoteText.Trim().Length == 0) && (mNoteSubject.Trim().Length == 0));
			CheckDynamicRules();
		}

		protected override void AssignServerDefaults()
		{
			//new objects are not created on the client side as they need to be available on the server. therefore allowed to assign stuff on server side that's not possible on client side.
			if (mCreatedByPersonID == -1)
			{
				// The creator and creation date are filled only while still unset, and before the
				// base defaults run.
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}

			if (mDateCreated.IsEmpty)
			{
				mDateCreated.Text = DateTime.Now.ToString("g");
			}

			base.AssignServerDefaults();
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			var arrayList = new ArrayList();

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				arrayList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
			}
			arrayList.Add(ConnectionFactory.GetParameter("@ApprovalCycleID", ApprovalCycleID, -1, "Sql"));
			// Text is trimmed only in the parameters; the fields keep their untrimmed values.
			arrayList.Add(ConnectionFactory.GetParameter("@NoteSubject", mNoteSubject.Trim(), string.Empty, "Sql"));
			arrayList.Add(ConnectionFactory.GetParameter("@NoteText", mNoteText.Trim(), string.Empty, "Sql"));
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				// Creator and creation date are sent only on insert, so a later modify never
				// changes them.
				arrayList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
				arrayList.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
			}

			return (IDataParameter[])arrayList.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{
		}
		#endregion
		#region Implement Friendly Name
		public override string FriendlyName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mNoteText; }
		}
		#endregion

		#region Criteria
		[Serializable()]
		private class Criteria : CriteriaBase
		{

			public int mID = -1;

			public Criteria(int ID)
				: base(typeof(ApprovalCycleNote))
			{
				mID = ID;
			}
		}
		#endregion
	}
}
