/*
 * Filters a PersonTrainingEventsCollection down to renewable events through one AndComparer
 * holding three comparers. Also defines DateGreaterThanComparer, a date filter used by that setup.
 * Binding metadata comes from PersonTrainingEvent for the top level and from TypedList for nested
 * accessors.
 */
using System;
using System.ComponentModel;
using CSLA;
using CSLA.Core;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Summary description for RenewableTrainingEventsFilteredList.
    /// </summary>
    [Serializable()]
    public class RenewableTrainingEventsFilteredList : FilterableCollectionBase, ITypedList
    {
        public RenewableTrainingEventsFilteredList(PersonTrainingEventsCollection trainingEvents)
            : base(trainingEvents)
        {
            this.SetupFilters();
        }

        #region Initialisation Methods

        private void SetupFilters()
        {
            // The three checks are grouped under one AndComparer, which is the only filter added
            // to the list itself.
            AndComparer eventFilters = new AndComparer();
            Filters.Add(eventFilters);

            eventFilters.Filters.Add("IsRenewable", new BooleanEqualsComparer("IsRenewable", true), true);
            // Keeps events whose renew-by date is later than DateTime.MinValue, so an event left
            // at the minimum date is excluded.
            eventFilters.Filters.Add("RenewByDateTime", new DateGreaterThanComparer("RenewByDateTime", DateTime.MinValue ), true);
            eventFilters.Filters.Add("IsRenewed", new BooleanEqualsComparer("IsRenewed", false), true);
        }
        #endregion

        #region Accessors
        public new PersonTrainingEvent this[int index]
        {
            get { return List[index] as PersonTrainingEvent; }
        }
        #endregion

        #region ITypeList Implementation
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // With no accessors the request is for the list's own items, so PersonTrainingEvent
            // properties are returned directly.
            if (listAccessors == null || listAccessors.Length < 1)
            {
                return TypeDescriptor.GetProperties(typeof(PersonTrainingEvent));
            }
            return TypedList.GetItemProperties(this, listAccessors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return TypedList.GetListName(this, listAccessors);
        }
        #endregion
    }

    /// <summary>
    /// Summary description for DateGreaterThanComparer.
    /// </summary>
    [Serializable()]
    public class DateGreaterThanComparer : FilterComparerBase
    {
        protected DateTime mValue;

        public DateGreaterThanComparer(string property, DateTime date)
            : this(property, date, true)
        {
        }

        public DateGreaterThanComparer(string property, DateTime date, bool active)
            : base(property, active)
        {
            this.mValue = date;
        }

        public void SetFilterValue(DateTime date)
        {
            this.mValue = date;
            // Reapplies the filter at once only when the owning filter has AutoFilter set;
            // otherwise the list is not refiltered here.
            if (this.mParent.AutoFilter) this.mParent.ApplyFilter(null);
        }

        // This always does comparison.
        public override bool Compare(object obj)
        {
            // Compares only the date part: a value of day D at 14:00 becomes D at midnight, which
            // is not greater than an mValue of D at midnight.
            return ((DateTime)GetFieldValue(obj)).Date > this.mValue;
        }
    }
}
