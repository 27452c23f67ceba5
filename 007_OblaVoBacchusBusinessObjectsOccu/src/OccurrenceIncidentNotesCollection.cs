using System;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Summary description for OccurrenceIncidentNoteCollection.
    /// </summary>
    [Serializable]
    [Register("___ALL_EVENTS___")]
    public class OccurrenceIncidentNotesCollection : NotesCollection<OccurrenceIncidentNotesCollection, OccurrenceIncidentNote>
    {
        #region Constructors

        protected OccurrenceIncidentNotesCollection()
        { /* Prevent direct creation */ }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the <see cref="T">collection</see> based on the specified parent.
        /// </summary>
        internal static OccurrenceIncidentNotesCollection GetOccurrenceIncidentNotesCollection(IBacchusGenericBusinessBase parent)
        {
            // Loads through the session by the parent's ID, so the result can come from the
            // session's list handling, not a direct reader.
            return (OccurrenceIncidentNotesCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentNotesCollection)));
        }

        internal static OccurrenceIncidentNotesCollection GetOccurrenceIncidentNotesCollection(SafeDataReader reader)
        {
            OccurrenceIncidentNotesCollection col = NewOccurrenceIncidentNotesCollection();
            col.Fetch(reader);
            return col;
        }

        internal static OccurrenceIncidentNotesCollection NewOccurrenceIncidentNotesCollection()
        {
            return new OccurrenceIncidentNotesCollection();
        }

        #endregion

        #region Data Access - Fetch

        /// <summary>
        /// Creates a new ChildItem object when a new one is required
        /// </summary>
        /// <param name="reader">IndataBasePopulatorData containing population data</param>
        /// <returns>New ChildItem to be added to collection</returns>
        protected override OccurrenceIncidentNote PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentNote.GetOccurrenceIncidentNote(reader);
        }

        /// <summary>
        /// Database fetch call sp name
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentNotes"; }
        }

        /// <summary>
        /// The creator is stamped from the current user when the note is added, not when it is
        /// saved.
        /// </summary>
        public override OccurrenceIncidentNote AddNewNote(string noteText, string noteSubject)
        {
            OccurrenceIncidentNote note = OccurrenceIncidentNote.NewOccurrenceIncidentNote();

            note.NoteText = noteText;
            note.NoteSubject = noteSubject;
            note.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            note.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();

            base.Add(note);

            return note;
        }
        #endregion

        #region AddEmptyRow

        /// <summary>
        /// Add an empty note to the collection for data entry purposes.
        /// </summary>
        /// <returns></returns>
        public OccurrenceIncidentNote AddEmptyNote()
        {
            OccurrenceIncidentNote note = OccurrenceIncidentNote.NewOccurrenceIncidentNote();
            base.Add(note);

            return note;
        }

        #endregion
    }
}
