/*
 * Gathers PersonRequirement items from one or more competency requirement collections into one
 * list, so a training event can be applied to all of them at once. MeetRequirements copies the
 * event's dates and ID into each matching autotracked requirement that is not yet complete. When a
 * requirement's RequirementRemoved event arrives, it is taken out of this list as well.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using NS = System.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// PersonRequirementsList (read only list).<br/>
    /// This is a generated <see cref="PersonRequirementsList"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is a collection of <see cref="PersonRequirement"/> objects.
    /// </remarks>
    public class PersonRequirementsList : BacchusRootCollectionBase2
    {

        public new PersonRequirement this[int index]
        {
            get { return List[index] as PersonRequirement; }
        }


        //Pass in requirements from the PersonCompetency's requirementsCollection.
        // This allows us to add proper autotracking to the PersonCompetency requirements object
        internal void AddPersonRequirements(PersonRequirementsCollection collection)
        {
            foreach (PersonRequirement reqt in collection)
                Add(reqt);
        }
        /// <summary>
        /// Matches on template ID, Autotrack and not yet complete. The event's dates and ID are set
        /// through the properties between BeginUpdate and EndUpdate, so each change marks the item
        /// dirty and clears its autotracked title. Unlike SetEvidence, the scheduled date is copied
        /// even when it is blank.
        /// </summary>
        internal void MeetRequirements(PersonTrainingEvent tEvent)
        {
            foreach (PersonRequirement reqt in List)
            {
                if (reqt.EventTemplateID == tEvent.EventTemplateID && !reqt.Complete && reqt.Autotrack)
                {
                    reqt.BeginUpdate();
                    reqt.ScheduledDate = tEvent.ScheduledDate;
                    reqt.CompletedDate = tEvent.CompletedDate;
                    reqt.EvidenceID = tEvent.ID;
                    reqt.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Only other PersonRequirement items can match, using the same ID, template or title test
        /// as the collection's Contains.
        /// </summary>
        protected override bool Contains(BacchusBusinessBase item)
        {
            if (!(item is PersonRequirement))
                return false;
            foreach (PersonRequirement reqt in List)
            {
                if (reqt.IsSameRequirement(item as PersonRequirement))
                    return true;
            }
            return false;
        }
        protected override void OnNotification(EventBase evt)
        {
            // The base handling runs first. Events that are not SimpleEvent, or have another name,
            // are then ignored here.
            base.OnNotification(evt);
            SimpleEvent simpEvt = evt as SimpleEvent;
            if (simpEvt != null && simpEvt.Name.Equals("RequirementRemoved"))
            {
                this.Remove(simpEvt.Value as PersonRequirement);
            }
        }
        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            throw new NotImplementedException();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            throw new NotImplementedException();
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            throw new NotImplementedException();
        }

        protected override string GetFetchContext()
        {
            throw new NotImplementedException();
        }
    }
}
