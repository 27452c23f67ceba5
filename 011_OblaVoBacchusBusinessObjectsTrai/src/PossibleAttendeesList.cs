using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
    /// <summary>
    /// The people who could attend an event of a template (course): those with an unmet
    /// requirement for it (targeted, dated by the requirement's planned date), or those whose
    /// booking on one of its events is due for renewal (dated by the renew-by date).
    /// </summary>
    [Serializable()]
    public class PossibleAttendeesList : BacchusReadOnlyCollectionBase2
    {
        private int mEventTemplateID = -1;
        private AttendeeFetchDate mFetchDate = AttendeeFetchDate.None;

        private PossibleAttendeesList()
        {
        }

        public PossibleAttendee this[int index]
        {
            get { return List[index] as PossibleAttendee; }
        }

        public static PossibleAttendeesList GetPossibleAttendeesList(Condition condition, int eventTemplateID, bool fetchTargeted)
        {
            return Session2.Instance().GetList(new Criteria(condition, eventTemplateID,
                fetchTargeted ? AttendeeFetchDate.Targeted : AttendeeFetchDate.Renewable)) as PossibleAttendeesList;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            mEventTemplateID = crit.EventTemplateID;
            mFetchDate = crit.FetchDate;
            base.DataPortal_Fetch(criteria);
        }

        /// <summary>
        /// The caller's condition (an empty one adds nothing) narrowed to the template's unmet
        /// requirements or to its bookings due for renewal.
        /// </summary>
        protected override void ReplaceCondition(ref Condition condition)
        {
            Conjunction conjunction = new Conjunction();
            if (!Condition.Null(condition))
                conjunction.Add(condition);
            if (mFetchDate == AttendeeFetchDate.Targeted)
            {
                conjunction.Add(new SimpleCondition("Person.PersonCompetency.PersonRequirement.EventTemplateID", Operator.EqualTo, mEventTemplateID));
                conjunction.Add(new SimpleCondition("Person.PersonCompetency.PersonRequirement.EvidenceID", Operator.IsNull));
            }
            else
            {
                conjunction.Add(new SimpleCondition("Person.PersonTrainingEvent.TrainingEventID.EventTemplateID", Operator.EqualTo, mEventTemplateID));
                conjunction.Add(new SimpleCondition("Person.PersonTrainingEvent.RenewByDate", Operator.IsNotNull));
                conjunction.Add(new SimpleCondition("Person.PersonTrainingEvent.IsRenewed", Operator.IsFalse));
            }
            condition = conjunction;
        }

        protected override string FetchContext
        {
            get { return "Person"; }
        }

        protected override FieldCollection GetSelectFields()
        {
            return PossibleAttendee.GetSelectProperties(mFetchDate == AttendeeFetchDate.Targeted);
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return PossibleAttendee.GetPossibleAttendee(reader, mFetchDate != AttendeeFetchDate.None);
        }

        [Serializable()]
        private class Criteria : DynamicCriteria
        {
            public readonly int EventTemplateID;
            public readonly AttendeeFetchDate FetchDate;

            public Criteria(Condition condition, int eventTemplateID, AttendeeFetchDate fetchDate)
                : base(condition, typeof(PossibleAttendeesList))
            {
                EventTemplateID = eventTemplateID;
                FetchDate = fetchDate;
            }
        }
    }
}
