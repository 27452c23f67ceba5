/*
 * Represents a note on a person's training event, built on NoteBase and either read from a data
 * row or created new with an ID from Session2.NewID. Its server-side counterpart is looked up by
 * ID in the parent PersonTrainingEvent's Notes. Before saving, its parent ID is set to the event's
 * TrainingEventID, and it is stored under the "TrainingEventNote" alias.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable()]
  public class PersonTrainingEventNote : NoteBase
  {
    #region Construction

    private PersonTrainingEventNote()
    {
    }

    private PersonTrainingEventNote(int id) : base(id)
    {
    }
    #endregion

    internal static PersonTrainingEventNote GetPersonTrainingEventNote(SafeDataReader reader)
    {
      PersonTrainingEventNote noteobj = new PersonTrainingEventNote();
      noteobj.Fetch(reader);
      return noteobj;

    }

    internal static PersonTrainingEventNote NewPersonTrainingEventNote()
    {
      return new PersonTrainingEventNote(Session2.NewID);
    }

    protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
    {
      // Without a parent there is nothing to search, so the method returns null.
      if (parentServerObject != null)
        return (parentServerObject as PersonTrainingEvent).Notes.ItemByID(base.ID);

      return null;
    }

    protected override void DoBeforeUpdate(UpdateEventArgs args)
    {
      // The note is linked to the training event (TrainingEventID), not to the
      // person-training-event record, and this happens before the base update step runs.
      this.SetParentID((args.Parent as PersonTrainingEvent).TrainingEventID);
      base.DoBeforeUpdate(args);
    }

    protected override string DBAlias
    {
      get { return "TrainingEventNote"; }
    }
  }
}
