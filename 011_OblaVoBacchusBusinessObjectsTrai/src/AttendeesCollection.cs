/*
 * Holds the attendees of one training event as a child collection with sorting and finding
 * enabled. Add skips any attendee whose PersonID is already present. New attendees are priced from
 * the parent event's CostPerAttendee, and fetched ones come from Attendee.GetAttendee per reader
 * row. The collection also finds attendees by person, by the current user and among deleted items,
 * and sets renew-by dates in bulk. It counts overdue and incomplete evaluations for the event's
 * warnings.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using System.Security.Principal;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	/// <summary>
	/// An editable collection object.
	/// </summary>
	/// <remarks>
	/// We recommend that you delete/remove objects from a collection
    /// using the Remove and RemoveAt methods. This allows the
    /// user to remove objects even when the collection is data 
	/// bound.
	/// </remarks>
	[Serializable()]
	public class AttendeesCollection : BacchusBusinessCollectionBase2
	{

        #region Constructors

        private AttendeesCollection()
        {
            AllowSort = true;
            AllowFind = true;
            // prevent direct creation
            MarkAsChild();
        }

        #endregion

        #region Overrides

        public new Attendee this[int index]
        {
            get { return (Attendee)List[index]; }
        }

        /// <summary>
        /// Returns the first attendee in List with that PersonID, or null; the deleted list is not
        /// searched.
        /// </summary>
        internal Attendee GetAttendeeByPersonID(int personID)
        {
            foreach (Attendee attendee in List)
            {
                if (attendee.PersonID == personID)
                {
                    return attendee;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares each attendee's PersonID with the current user's ID and returns the first
        /// match, or null when the user is not attending.
        /// </summary>
        public Attendee UserAsAttendee
        {
            get
            {
                foreach (Attendee attendee in List)
                {
                    if (attendee.PersonID == IdentityUtils.GetCurrentUserID())
                    {
                        return attendee;
                    } 
                }
                return null;
            }
        }

        #endregion
        public void AddAttendees(List<ROPerson> attendees)
        {
            foreach (var attendee in attendees)
            {
                AddNewAttendee(attendee);
            }
        }

        /// <summary>
        /// A duplicate PersonID is skipped silently, with no error raised.
        /// </summary>
        public void Add(Attendee item)
        {
            if (!AttendeeExists(item))
            {
                AddItem(item);
            }
        }

        /// <summary>
        /// The cost is set before Add, from the parent event's CostPerAttendee or 0 when there is
        /// no parent. A blank attendee keeps PersonID -1, so a second blank one is returned but not
        /// added, because Add finds the first one's matching ID.
        /// </summary>
        public Attendee AddNewAttendee()
        {
            var result = Attendee.NewAttendee();
            result.AttendeeCost = (Parent != null?((TrainingEvent)Parent).CostPerAttendee:(decimal)0.00);
            Add(result);
            return result;
        }

        /// <summary>
        /// Person details are copied first. A person already in the list still gets a new Attendee
        /// returned, but it is not added.
        /// </summary>
        public Attendee AddNewAttendee(ROPerson person)
        {
            var result = Attendee.NewAttendee(person);
            result.AttendeeCost = (Parent != null ? ((TrainingEvent)Parent).CostPerAttendee : (decimal)0.00);
            Add(result);
            return result;
        }

        public void Remove(Attendee item)
        {
            RemoveItem(item);
        }

        private bool AttendeeExists(Attendee attendeeToAdd)
        {
            foreach (Attendee attendee in List)
            {
                if (attendee.PersonID == attendeeToAdd.PersonID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DateTime.MinValue clears every attendee's date. Any other value fills only blank dates,
        /// in the general short date and time format, and leaves existing dates unchanged.
        /// </summary>
        internal void SetAttendeeRenewByDates(DateTime dateTime)
        {
            for (int i = 0; i < Count; i++)
            {
                var attendee = this[i];
                if (dateTime == DateTime.MinValue)
                {
                    attendee.RenewByDate = "";
                }
                else if (attendee.RenewByDate.Trim().Length == 0)
                {
                    attendee.RenewByDate = dateTime.ToString("g");
                }
            }
        }

        /// <summary>
        /// Exposes the base collection's deletedList.
        /// </summary>
        public IList DeletedAttendees 
        { 
            get 
            {
                return deletedList;
            } 
        }

        /// <summary>
        /// Matches by PersonID among the deleted attendees.
        /// </summary>
        internal bool IsDeletedAttendee(int personID)
        {
            foreach (Attendee attendee in DeletedAttendees)
            {
                if (attendee.PersonID == personID)
                {
                    return true;
                }
            } 
            return false;
        }

        #region Factory Methods

        internal static AttendeesCollection NewAttendeesCollection()
        {
            return new AttendeesCollection();
        }

        internal static AttendeesCollection GetAttendeesCollection(TrainingEvent parent)
        {
            return (AttendeesCollection)Session2.Instance().
                GetList(new DefaultCriteria(parent.ID, typeof(AttendeesCollection)));
        }

        #endregion

        #region Data Access

        #region Fetch

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return Attendee.GetAttendee(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectAttendeesByTrainingEventIDOnTrainingEventID";
            }
        }
        #endregion
        #endregion
        public TrainingEvent ParentTrainingEvent
        {
            get
            {
                return Parent as TrainingEvent;
            }
        }

        /// <summary>
        /// Counts attendees whose evaluation completed date is blank.
        /// </summary>
        private int OverdueEvaluations
        {
            get
            {
                int overdue = 0;
                foreach (Attendee attendee in this)
                {
                    if (attendee.EvaluationOverdue)
                    {
                        overdue++;
                    }
                }
                return overdue;
            }
        }      

        /// <summary>
        /// Formats the overdue count into the SOverdueEvaluationsAlert text. It asserts the warning
        /// under Evaluations with count greater than zero as the condition, so 3 blank evaluations
        /// give a message with 3 and a true condition.
        /// </summary>
        internal void CheckWarnings(Warnings warnings)
        {
            var overdueEvals = OverdueEvaluations;
            warnings.Assert("OverdueEvaluations",
                            String.Format(Strings.GetResourceString("SOverdueEvaluationsAlert"), overdueEvals),
                            "Evaluations", overdueEvals > 0);
        }

        /// <summary>
        /// Counts evaluations not marked Complete, a different test from OverdueEvaluations, which
        /// looks only at the completed date.
        /// </summary>
        public int OutstandingEvaluations
        {
            get
            {
                int missingEvals = 0;
                foreach (Attendee attendee in this)
                {
                    if (!attendee.Evaluation.Complete)
                    {
                        missingEvals++;
                    }
                }
                return missingEvals;
            }
        }
	}
}
