/*
 * Holds an occurrence's notes, loaded through the session by parent ID or read from a data reader,
 * with each row turned into an OccurrenceNote. AddNewNote creates a note stamped with the current
 * user as its creator and adds it to this collection.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable]
  [Register(OblaVo.Observer.Constants.CAllEvents)]
  public class OccurrenceNotesCollection : NotesCollection<OccurrenceNotesCollection, OccurrenceNote>
  {
    #region Factory Methods

    private OccurrenceNotesCollection()
    {
    }

    internal static OccurrenceNotesCollection GetOccurrenceNotesCollection(IBacchusGenericBusinessBase parent)
    {
      // Only the parent's ID goes into the criteria.
      OccurrenceNotesCollection occurrenceNotesCollection = (OccurrenceNotesCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceNotesCollection)));

      return occurrenceNotesCollection;
    }

    internal static OccurrenceNotesCollection GetOccurrenceNotesCollection(SafeDataReader reader)
    {
      OccurrenceNotesCollection occurrenceNotesCollection = NewOccurrenceNotesCollection();

      occurrenceNotesCollection.Fetch(reader);

      return occurrenceNotesCollection;
    }

    internal static OccurrenceNotesCollection NewOccurrenceNotesCollection()
    {
      return new OccurrenceNotesCollection();
    }

    protected override OccurrenceNote PopulateChildObject(SafeDataReader reader)
    {
      // Rows are read with textBased false, which the note factory does not pass on.
      return OccurrenceNote.GetOccurrenceNote(reader, false);
    }

    #endregion

    #region Overrides

    protected override string FetchSprocName => "SelectOccurrenceNotes";

    #endregion

    public override OccurrenceNote AddNewNote(string noteText, string noteSubject)
    {
      OccurrenceNote occurrenceNote = OccurrenceNote.NewOccurrenceNote();

      occurrenceNote.NoteText = noteText;
      occurrenceNote.NoteSubject = noteSubject;
      // The creator's ID and full name come from the current identity, not from any argument.
      occurrenceNote.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
      occurrenceNote.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
      Add(occurrenceNote);

      return occurrenceNote;
    }
  }
}
