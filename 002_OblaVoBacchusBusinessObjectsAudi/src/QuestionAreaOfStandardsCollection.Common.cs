/*
 * Abstract collection of question and area of standard links. Subclasses supply the item type
 * through the abstract New methods, and each AddNew overload creates an item through them and then
 * hands it to Add or AddAtIndex. Those two methods skip an item already present by reference or by
 * ID, so they keep at most one item per standard ID. Copying from another collection is bracketed
 * by BeginUpdate and EndUpdate, and EndUpdate raises a Reset list event. Observer notifications
 * named EndUpdate raise IsDirty and an ItemChanged event for the affected item.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Observer;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public abstract class QuestionAreaOfStandardsCollection : BacchusBusinessCollectionBase
    {
        #region Factory Methods

        public abstract QuestionAreaOfStandard NewQuestionAreaOfStandard();

        public abstract QuestionAreaOfStandard NewQuestionAreaOfStandard(int areaOfStandardID);

        public abstract QuestionAreaOfStandard NewQuestionAreaOfStandard(QuestionAreaOfStandard questionAreaOfStandard);

        public abstract QuestionAreaOfStandard NewQuestionAreaOfStandard(ROAreaOfStandard areaOfStandard);

        #endregion

        #region Business Methods

        public void Add(QuestionAreaOfStandard item)
        {
            // Duplicates are dropped silently. For example, calling
            // AddNewQuestionAreaOfStandard(5) twice leaves one item with ID 5, yet the second call
            // still returns its new item, which is not in the list.
            if (!Contains(item) && !List.OfType<QuestionAreaOfStandard>().Any(q => q.ID.Equals(item.ID)))
            {
                List.Add(item);
            }
        }

        public void AddAtIndex(QuestionAreaOfStandard item, int index)
        {
            if (!Contains(item) && !List.OfType<QuestionAreaOfStandard>().Any(q => q.ID.Equals(item.ID)))
            {
                // The index must lie within the list's range for Insert to succeed; a duplicate is
                // skipped before the index is checked.
                List.Insert(index, item);
            }
        }

        public virtual QuestionAreaOfStandard AddNewQuestionAreaOfStandard()
        {
            QuestionAreaOfStandard returnValue = NewQuestionAreaOfStandard();
            Add(returnValue);
            return returnValue;
        }

        public virtual QuestionAreaOfStandard AddNewQuestionAreaOfStandard(int areaOfStandardID)
        {
            QuestionAreaOfStandard returnValue = NewQuestionAreaOfStandard(areaOfStandardID);
            Add(returnValue);
            return returnValue;
        }

        public virtual QuestionAreaOfStandard AddNewQuestionAreaOfStandard(QuestionAreaOfStandard questionAreaOfStandard)
        {
            QuestionAreaOfStandard returnValue = NewQuestionAreaOfStandard(questionAreaOfStandard);
            Add(returnValue);
            return returnValue;
        }

        public virtual QuestionAreaOfStandard AddNewQuestionAreaOfStandard(ROAreaOfStandard areaOfStandard)
        {
            QuestionAreaOfStandard returnValue = NewQuestionAreaOfStandard(areaOfStandard);
            Add(returnValue);
            return returnValue;
        }

        public virtual QuestionAreaOfStandard AddNewQuestionAreaOfStandard(int areaOfStandardID, int index)
        {
            QuestionAreaOfStandard returnValue = NewQuestionAreaOfStandard(areaOfStandardID);
            AddAtIndex(returnValue, index);
            return returnValue;
        }

        public virtual QuestionAreaOfStandard AddNewQuestionAreaOfStandard(QuestionAreaOfStandard questionAreaOfStandard
            , int index)
        {
            QuestionAreaOfStandard returnValue = NewQuestionAreaOfStandard(questionAreaOfStandard);
            AddAtIndex(returnValue, index);
            return returnValue;
        }

        public virtual QuestionAreaOfStandard AddNewQuestionAreaOfStandard(ROAreaOfStandard areaOfStandard, int index)
        {
            QuestionAreaOfStandard returnValue = NewQuestionAreaOfStandard(areaOfStandard);
            AddAtIndex(returnValue, index);
            return returnValue;
        }

        public virtual void AddNewQuestionAreaOfStandardsCollection(
            QuestionAreaOfStandardsCollection questionAreaOfStandardCollection)
        {
            BeginUpdate();
            foreach (QuestionAreaOfStandard standard in questionAreaOfStandardCollection)
            {
                // Each source item is rebuilt through this collection's New method, so items from
                // another collection type become this collection's type and keep their ID and
                // description. Items whose ID is already present are skipped.
                AddNewQuestionAreaOfStandard(standard);
            }
            EndUpdate();
        }

        /// <summary>
        /// Removes only this exact instance; an item with the same ID but a different reference
        /// stays in the list.
        /// </summary>
        public void Remove(QuestionAreaOfStandard item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        public void Remove(int ID)
        {
            // An unknown ID leaves the list unchanged.
            QuestionAreaOfStandard item =
                List.Cast<QuestionAreaOfStandard>().FirstOrDefault(i => i.ID.Equals(ID));
            if (item == null)
                return;
            Remove(item);
        }

        /// <summary>
        /// Linear scan that returns the first item with the ID, or null.
        /// </summary>
        public QuestionAreaOfStandard QuestionAreaOfStandardByID(int ID)
        {
            foreach (QuestionAreaOfStandard item in List)
            {
                if (item.ID.Equals(ID))
                    return item;
            }
            return null;
        }

        public override void EndUpdate()
        {
            // Every call raises a Reset event, and a pending removal flag then raises a single
            // ItemRemoved notification and is cleared.
            mUpdates--;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            if (mItemRemoved)
            {
                OnItemRemoved(EventArgs.Empty);
                mItemRemoved = false;
            }
        }

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent e = evt as SimpleEvent;
            // Only events named EndUpdate get a response. The changed item arrives as e.Value, and
            // its index in the list places the ItemChanged event, which is -1 if the item is not
            // in this list.
            if (e.Name.Equals("EndUpdate"))
            {
                NotifyEvent("IsDirty", IsDirty);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf(e.Value)));
            }
        }

        #endregion

        #region Constructors

        protected QuestionAreaOfStandardsCollection()
        {
        }

        #endregion
    }
}
