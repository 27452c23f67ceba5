/*
 * Holds the requirements of one person competency as PersonRequirement items and adds
 * competency-specific behaviour on top of RequirementsCollectionBase. Factory and add methods
 * create items with fresh IDs and pass them to the base AddItem. Remove also tells the item to
 * send its RequirementRemoved event. An EndUpdate event from a dirty PersonRequirement is
 * republished on the PersonRequirmentUpdate channel the constructor subscribes to. Loading goes
 * through Session2.GetList, and the base class uses FetchSprocName and PopulateChildObject to
 * build the items.
 */
using System;
using CSLA;
using Observer;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using NS = System.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// PersonRequirementsCollection (editable collection).<br/>
    /// This is a generated <see cref="PersonRequirementsCollection"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is a collection of <see cref="PersonRequirement"/> objects.
    /// </remarks>
    [Serializable()]
    public class PersonRequirementsCollection : RequirementsCollectionBase
    {

        private PersonRequirementsCollection()
        {
            // Subscribes while being constructed, before any item is added.
            RegisterToChannel("PersonRequirmentUpdate");
        }

        public new PersonRequirement this[int index]
        {
            get { return List[index] as PersonRequirement; }
        }
        /// <summary>
        /// Delegates to the base AddItem, so any duplicate handling there applies to every add path
        /// in this class.
        /// </summary>
        public void Add(PersonRequirement item)
        {
            AddItem(item);
        }
        public PersonRequirement AddNewPersonRequirement()
        {
            PersonRequirement item = PersonRequirement.NewPersonRequirement();
            Add(item);
            return item;
        }

        /// <summary>
        /// Both requirement overloads go through NewPersonRequirement(RequirementBase), which gives
        /// the item a new ID and copies the source's values into it.
        /// </summary>
        public PersonRequirement AddNewPersonRequirement(CompetencyTemplateRequirement personReq)
        {
            PersonRequirement item = PersonRequirement.NewPersonRequirement(personReq);
            Add(item);
            return item;
        }

        public PersonRequirement AddNewPersonRequirement(JobRoleRequirement personReq)
        {
            PersonRequirement item = PersonRequirement.NewPersonRequirement(personReq);
            Add(item);
            return item;
        }

        public PersonRequirement AddNewPersonRequirement(TrainingCommon.TrainingEventTemplate template)
        {
            PersonRequirement item = PersonRequirement.NewPersonRequirement(template);
            Add(item);
            return item;
        }

        public void Remove(PersonRequirement item)
        {
            // Removes the item first and then notifies it, so listeners such as
            // PersonRequirementsList get RequirementRemoved for an item this collection no longer
            // holds.
            RemoveItem(item);
            item.NotifyRemoved();
        }

        #region Factory Methods
        
        internal static PersonRequirementsCollection NewPersonRequirementsCollection()
        {
            return new PersonRequirementsCollection();
        }

        internal static PersonRequirementsCollection GetPersonRequirementsCollection(PersonCompetency parent)
        {
            // Uses the parent competency's ID in DefaultCriteria and returns null if the result is
            // not this collection type.
            return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(PersonRequirementsCollection))) as PersonRequirementsCollection;
        }

        #endregion

        /// <summary>
        /// Counts items whose IsOverdue is true; returns 0 for an empty collection.
        /// </summary>
        internal int OverdueReqtsCount
        {
            get
            {
                int count = 0;
                foreach (PersonRequirement item in List)
                    if (item.IsOverdue)
                        count++;
                return count;
            }
        }
        #region Overrided Methods
        /// <summary>
        /// Returns false for any requirement that is not a PersonRequirement. Otherwise it matches
        /// through IsSameRequirement, which is satisfied by ID, template ID or title.
        /// </summary>
        public override bool Contains(RequirementBase requirement)
        {
            if (!(requirement is PersonRequirement))
            {
                return false;
            }
            foreach (PersonRequirement item in List)
            {
                if (item.IsSameRequirement(requirement as PersonRequirement))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        protected override void OnNotification(EventBase evt)
        {
            // The hard cast throws for an event that is not a SimpleEvent.
            SimpleEvent simpEvt = (SimpleEvent)evt;
            if (simpEvt.Name.Equals("EndUpdate")
                && simpEvt.Source.GetType() == typeof(PersonRequirement)
                && (simpEvt.Source as PersonRequirement).IsDirty)
                //WARNING: you may receive an infinite loop when attempting to publish an update,
                //so ensure this is necessary and that returning to this collection on an update to catch it does not update again
                PublishToChannel("PersonRequirmentUpdate", "Updated", simpEvt.Source);
        }
        /// <summary>
        /// Applies a training event change to each requirement. If the event is deleted,
        /// requirements that use it as evidence are cleared. Otherwise a requirement whose
        /// EvidenceID equals originalTempID is pointed at tEvent.ID. Failing both, an autotracked,
        /// incomplete requirement with the same template takes the event as evidence through
        /// SetEvidence. Only the first matching case applies to each requirement.
        /// </summary>
        internal void UpdateRequirements(PersonTrainingEvent tEvent, int originalTempID)
        {
            foreach (PersonRequirement reqt in List)
            {
                if (tEvent.IsDeleted)
                {
                    if (reqt.EvidenceID == tEvent.ID)
                    {
                        reqt.ClearEvidence();
                    }
                }
                else if (reqt.EvidenceID == originalTempID)
                {
                    reqt.EvidenceID = tEvent.ID;
                }
                else if (reqt.EventTemplateID == tEvent.EventTemplateID && reqt.Autotrack && !reqt.Complete)
                    reqt.SetEvidence(tEvent);
            }
        }
        #region DataAccess overrides
        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            // Each row of the fetch result becomes a PersonRequirement through
            // GetPersonRequirement, which reads the row itself.
            return PersonRequirement.GetPersonRequirement(reader);
        }
        protected override string FetchSprocName
        {
            get { return "SelectPersonRequirementByCompetencyIDOnCompetencyID"; }
        }
        /// <summary>
        /// Used by the base class to create a copy with a new ID from a requirement of any
        /// RequirementBase type.
        /// </summary>
        protected override RequirementBase CreateNewRequirement(RequirementBase existingReqt)
        {
            return PersonRequirement.NewPersonRequirement(existingReqt);
        }
        #endregion

    }
}
