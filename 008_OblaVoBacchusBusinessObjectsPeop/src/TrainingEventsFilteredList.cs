/*
 * Wraps a PersonTrainingEventsCollection in a filterable collection and adds a date range filter
 * on CompletedDateTime covering the year up to today. It also describes its items to data binding
 * through ITypedList.
 */
using System;
using System.ComponentModel;
using CSLA;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    public class TrainingEventsFilteredList : FilterableCollectionBase, ITypedList
    {
        public TrainingEventsFilteredList(PersonTrainingEventsCollection trainingEvents)
            : base(trainingEvents)
        {
            SetupFilters();
        }

        private void SetupFilters()
        {
            // The range is fixed from DateTime.Today when the list is built, so a list kept past
            // midnight keeps its old bounds.
            Filters.Add(new DateInRangeComparer("CompletedDateTime", DateTime.Today.AddYears(-1), DateTime.Today));
        }

        public new PersonTrainingEvent this[int index]
        {
            get { return List[index] as PersonTrainingEvent; }
        }

        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // With no accessors, the item properties come straight from PersonTrainingEvent;
            // otherwise TypedList handles them.
            if (listAccessors == null || listAccessors.Length < 1)
            {
                return TypeDescriptor.GetProperties(typeof(PersonTrainingEvent));
            }
            else
            {
                return TypedList.GetItemProperties(this, listAccessors);
            }
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return TypedList.GetListName(this, listAccessors);
        }

        #endregion


    }
}
