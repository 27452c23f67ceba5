/*
 * Holds the notes for one person training event, keyed by that event's TrainingEventID. It is
 * loaded through Session2 with DefaultCriteria, or by Fetch using the procedure named in
 * FetchSprocName, and each row becomes a PersonTrainingEventNote. AddNewNote creates a note,
 * stamps it with the current user's ID and name, and adds it. RemoveNote acts only on notes of
 * this type.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable]
  public class PersonTrainingEventNotesCollection : NotesCollection
  {
    #region Construction

    private PersonTrainingEventNotesCollection()
      : base()
    {

    }
    #endregion
    #region public calls

    /// <summary>
    /// Hides the base indexer so callers get the typed note. It returns null if the item is another
    /// type.
    /// </summary>
    public new PersonTrainingEventNote this[int index]
    {
      get
      {
        return List[index] as PersonTrainingEventNote;
      }
    }

    /// <summary>
    /// Protected, so outside code adds notes only through AddNewNote, which fills in the creator
    /// fields.
    /// </summary>
    protected void Add(PersonTrainingEventNote item)
    {
      AddItem(item);
    }

    public void Remove(PersonTrainingEventNote item)
    {
      RemoveItem(item);
    }
    #endregion
    #region Internal Calls
    #region Factory Methods

    internal static PersonTrainingEventNotesCollection GetPersonTrainingEventNotesCollection(BacchusBusinessBase2 parent)
    {
      // The parent must be a PersonTrainingEvent. Its TrainingEventID, not its own ID, selects the
      // notes.
      int trainingEventID = (parent as PersonTrainingEvent).TrainingEventID;
      DefaultCriteria crit = new DefaultCriteria(trainingEventID, typeof(PersonTrainingEventNotesCollection));
      return Session2.Instance().GetList(crit) as PersonTrainingEventNotesCollection;

    }

    internal static PersonTrainingEventNotesCollection NewPersonTrainingEventNotesCollection()
    {
      return new PersonTrainingEventNotesCollection();
    }

    protected override void Fetch(BacchusBusinessBase2 parent)
    {
      // Uses the same TrainingEventID key as the factory method.
      this.Fetch((parent as PersonTrainingEvent).TrainingEventID);
    }

    protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
    {
      return PersonTrainingEventNote.GetPersonTrainingEventNote(reader);
    }

    protected override string FetchSprocName
    {
      get
      {
        return "SelectTrainingEventNotesByTrainingEventIDOnTrainingEventID";
      }
    }

    public override NoteBase AddNewNote(string noteText, string noteSubject)
    {
      PersonTrainingEventNote noteObj = PersonTrainingEventNote.NewPersonTrainingEventNote();
      noteObj.NoteText = noteText;
      noteObj.NoteSubject = noteSubject;
      // The creator is always the current user, whatever the caller passes in.
      noteObj.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
      noteObj.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();

      Add(noteObj);

      return noteObj;
    }

    public override void RemoveNote(NoteBase note)
    {
      // Notes of any other NoteBase type are ignored without error.
      if( note is PersonTrainingEventNote )
        Remove((PersonTrainingEventNote)note);
    }
    #endregion
    #endregion
  }
}
