/*
 * Builds a sortable, searchable read-only list of PersonTrainingEventInfo rows, fetched through
 * Session2 from a filter condition, either all at once or in pages through a callback. Column
 * selection and row building are handed to PersonTrainingEventInfo. Fetching by stored procedure
 * name and building rows from a root object both throw NotSupportedException. Each list subscribes
 * to the "Person" channel to stay in step with edits. On "Deleted" it drops the rows for that
 * person's events, and on "Updated" it removes or refreshes that person's rows.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable()]
  public class PersonTrainingEventInfoList : BacchusReadOnlyCollectionBase2
  {
    #region Business Methods

    /// <summary>
    /// Registering here means every list, whether built by the factory or by CreateNewList,
    /// receives person notifications.
    /// </summary>
    private PersonTrainingEventInfoList()
    {
      AllowSort = true;
      AllowFind = true;
      RegisterToChannel("Person");
    }

    #region Properties
    /// <summary>
    /// Returns null if the item at index is not a PersonTrainingEventInfo.
    /// </summary>
    public PersonTrainingEventInfo this[int index]
    {
      get
      {
        return this.List[index] as PersonTrainingEventInfo;
      }
    }

    #endregion

    #region Overrides
    protected override FieldCollection GetSelectFields()
    {
      return PersonTrainingEventInfo.GetSelectProperties();
    }

    protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
    {
      return PersonTrainingEventInfo.GetPersonTrainingEventInfo(reader);
    }

    protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
    {
      throw new NotSupportedException();
    }
    #endregion

    #endregion

    #region Factory Methods

    /// <summary>
    /// Matches the root entity of the field paths returned by GetSelectProperties.
    /// </summary>
    protected override string FetchContext
    {
      get
      {
        return "PersonTrainingEvent";
      }
    }

    protected override BacchusReadOnlyCollectionBase2 CreateNewList()
    {
      return NewPersonTrainingEventInfoList();
    }

    protected override string FetchSprocName
    {
      get { throw new NotSupportedException(); }
    }

    public static PersonTrainingEventInfoList NewPersonTrainingEventInfoList()
    {
      return new PersonTrainingEventInfoList();
    }

    public static PersonTrainingEventInfoList GetPersonTrainingEventInfoList(Condition condition)
    {
      // The criteria carry the caller's condition and this list type, from which Session2 builds
      // the query.
      DynamicCriteria crit = new DynamicCriteria(condition, typeof(PersonTrainingEventInfoList));
      return Session2.Instance().GetList(crit) as PersonTrainingEventInfoList;
    }

    public static void PagePersonTrainingEventInfoList(Condition condition, ListPagedCallback listPaged, object state)
    {
      DynamicCriteria crit = new DynamicCriteria(condition, typeof(PersonTrainingEventInfoList));
      // Same criteria as GetPersonTrainingEventInfoList, but results arrive in pages through
      // listPaged, with state passed along.
      Session2.Instance().PageList(crit, listPaged, state);
    }

    protected override bool CanViewList()
    {
      // List-level check using the same command ID that each row passes to CanView in
      // ApplySecurity.
      return HasStaticPermission(SecurableCommandID.CanViewPersonTrainingEvent);
    }

    protected override Condition ReplaceViewCondition(Condition fetchCondition, int userID)
    {
      return PeopleSecurityUtils.ReplaceViewCondition(fetchCondition, userID);
    }

    protected override void ReplaceCondition(ref Condition condition)
    {
      ConditionUtils.ReplacePersonIsEmployeeCondition(condition);
    }

    protected override void OnChannelNotification(global::Observer.EventBase evt)
    {
      global::Observer.ChannelEvent channelEvent = evt as global::Observer.ChannelEvent;
      if (channelEvent.Channel.Equals("Person"))
      {
        Person person = evt.Source as Person;
        // Both branches read AllTrainingEvents, so a non-Person source or a person whose events
        // are not loaded is ignored. This return also skips the base notification.
        if (person == null || !person.TrainingEventsLoaded)
          return;

        if (channelEvent.Name.Equals("Deleted"))
        {
          PersonTrainingEventInfo personTrainingEventInfo;

          foreach (PersonTrainingEvent ptEvent in person.AllTrainingEvents)
          {
            // Scans backwards so that RemoveAt does not shift rows still to be visited. Every row
            // is checked against each of the person's events.
            for (int index = Count - 1; index > -1; index--)
            {
              personTrainingEventInfo = List[index] as PersonTrainingEventInfo;
              if (personTrainingEventInfo.ID == ptEvent.ID)
              {
                // The list is unlocked only for the removal and then locked again.
                this.Locked = false;
                this.RemoveAt(index);
                this.Locked = true;
              }
            }
          }
        }
        else if (channelEvent.Name.Equals("Updated"))
        {
          for (int index = Count - 1; index > -1; index--)
          {
            PersonTrainingEventInfo info = this[index];
            if (info.PersonID == person.ID)
            {
              // A completed row for this person whose ID is no longer among the person's events is
              // removed. Scheduled-only rows and rows whose event still exists are refreshed from
              // the person instead. For example, a completed row with ID 7 is dropped once event 7
              // is gone.
              if (!info.ScheduledOnly && !person.AllTrainingEvents.Contains(info.ID))
              {
                this.Locked = false;
                this.RemoveAt(index);
                this.Locked = true;
              }
              else
              {
                info.ApplyValues(person);
              }
            }
          }
        }
      }

      // Runs for other channels and after handling a person event. The early return above bypasses
      // it.
      base.OnChannelNotification(evt);
    }

    #endregion
  }
}
