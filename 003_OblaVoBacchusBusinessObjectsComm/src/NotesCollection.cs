/*
 * Abstract child collection of notes; derived classes decide how a note is created and removed.
 * The constructor enables sorting and finding and marks the collection as a child. LastNoteDate
 * finds the newest creation time, and the shorter AddNewNote overloads pass empty strings to the
 * two-argument form.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.Collections.Generic;
using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Summary description for NotesCollection.
	/// </summary>
	[Serializable()]
	public abstract class NotesCollection : BacchusBusinessCollectionBase2
	{
		
		public abstract NoteBase AddNewNote(string	noteText, string noteSubject);

		public abstract void RemoveNote(NoteBase note);
		
		protected NotesCollection()
		{
			//constructor
			AllowSort								= true;
			AllowFind								= true;
			
			this.MarkAsChild();
		}

		/// <summary>
		/// Returns a string containing the date of the last note added to the notes collection.
		/// </summary>
		public string LastNoteDate
		{
			get
			{
				DateTime lastCreatedDate			= DateTime.MinValue;
				foreach(NoteBase nb in List)
				{
					if(nb.DateTimeCreated.CompareTo(lastCreatedDate) > 0)
					{
						lastCreatedDate				= nb.DateTimeCreated;
					}
				}

				// An empty collection, or one whose notes all date to DateTime.MinValue, yields an
				// empty string instead of a date.
				if(lastCreatedDate != DateTime.MinValue)
				{
					return lastCreatedDate.ToString("g");
				}
				
				return string.Empty;
			}
		}

		#region AddNewNote - Overloads
		public virtual NoteBase AddNewNote()
		{
			return AddNewNote("");
		}

	    public virtual NoteBase AddNewNote(string noteText)
	    {
	        return AddNewNote(noteText, "");
	    }
		#endregion
	}
}
