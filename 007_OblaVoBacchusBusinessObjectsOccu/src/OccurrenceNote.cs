/*
 * Defines a note owned by an Occurrence. It is created empty with a fresh ID or filled from a
 * reader row by the notes collection, and every user can view it.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable]
  [ChildOf("Occurrence")]
  public class OccurrenceNote : NoteBase<OccurrenceNote>
  {
    #region Factory Methods

    private OccurrenceNote()
    {
      SetID(NewID);
    }

    internal static OccurrenceNote GetOccurrenceNote(SafeDataReader reader, bool textBased)
    {
      OccurrenceNote occurrenceNote = new OccurrenceNote();

      // Fetch always receives true here, whatever textBased is.
      occurrenceNote.Fetch(reader, true);

      return occurrenceNote;
    }

    internal static OccurrenceNote NewOccurrenceNote()
    {
      OccurrenceNote occurrenceNote = new OccurrenceNote();

      return occurrenceNote;
    }

    #endregion

    #region

    protected override OccurrenceNote GetServerObject(IBacchusGenericBusinessBase parentServerObject)
    {
      // Finds this note's counterpart by ID in the server copy's Notes, and gives null when the
      // parent is not an Occurrence.
      return (parentServerObject as Occurrence)?.Notes.ItemByID(ID);
    }

        #endregion
        #region Security Overrides

        protected override void ApplySecurity() => mCanView = true;

    #endregion
  }
}
