using System;
using System.Xml.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// Creates a Note Object for each entity (such as Risk) who whish to add user Notes
    /// </summary>
    [Serializable]
    public abstract class NotesCollection<T, C> : BacchusBusinessListBase<T, C>
        where T : NotesCollection<T, C>
        where C : NoteBase<C>
    {
                     protected NotesCollection()
        {
            // Marked as a child so it is saved through its parent object, not on its own.
            MarkAsChild();
        }

        public string LastNoteDate
        {
            get
            {
                DateTime dt = DateTime.MinValue;
                foreach (C note in this)
                {
                    if (note.DateTimeCreated.CompareTo(dt) > 0)
                        dt = note.DateTimeCreated;
                }
                // Returns the latest creation time in the current culture's "g" format. An empty
                // collection, or notes that all have DateTime.MinValue, gives an empty string.
                return (dt == DateTime.MinValue) ? String.Empty : dt.ToString("g");
            }
        }

        /// <summary>
        /// Adds a new note to the notes collection.
        /// </summary>
        /// <returns></returns>
        public virtual C AddNewNote()
        {
            // Defaults both text and subject to empty. Derived classes implement only the
            // two-argument overload.
            return AddNewNote("");
        }

        /// <summary>
        /// Replica of the above function provided for completeness.
        /// </summary>
        /// <returns></returns>
        public virtual C AddNewNote(string noteText)
        {
            return AddNewNote(noteText, "");
        }

        /// <summary>
        /// Adds a new note to the notes collection
        /// </summary>
        /// <returns></returns>
        public abstract C AddNewNote(string noteText, string noteSubject);
    }
}
