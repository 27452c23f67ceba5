using System;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	///Handling of activity item notes normaly done by login users
	///</summary>
	/// 
	///<created>2006-07-04</created>
	///
	/// <remarks>
	///The notes reflect both the need to perfom activities and the documentation of what has been done.
	/// </remarks>

	[Serializable]
	public class ActivityItemNote : NoteBase
	{
		#region Constructors
		private ActivityItemNote()
		{ /* Prevent direct creation */ }

		private ActivityItemNote(int id)
			: base(id)
		{ /* Prevent direct creation */ }

		#endregion // Constructors

		#region Retrieve data

		/// <summary>
		/// Builds a note from the current reader row.
		/// </summary>
		internal static ActivityItemNote GetActivityItemNote(SafeDataReader reader)
		{
			ActivityItemNote result = new ActivityItemNote();
			result.Fetch(reader);
			return result;
		}

		internal static ActivityItemNote NewActivityItemNote()
		{
			// New notes get their ID from Session2.NewID rather than from a database insert.
			return new ActivityItemNote(Session2.NewID);
		}

		#endregion // Retrieve data

		#region Concrete implementations of abstract methods

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Without a server-side parent there is nothing to match against, so null is returned.
			if (parentServerObject == null)
				return null;
			// Finds the note with the same ID in the parent's notes. The cast assumes that the
			// parent is an ActivityItem.
			return (parentServerObject as ActivityItem).Notes.ItemByID(this.ID);
		}
		#endregion // Concrete implementations of abstract methods

	}
}
