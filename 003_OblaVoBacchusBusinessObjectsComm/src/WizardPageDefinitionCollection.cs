/*
 * Keeps a wizard's pages as a sortable, editable list and maintains each page's 1-based
 * PageNumber. Add numbers a page after the last one, and Remove closes the gap it leaves. MovePage
 * exchanges two page numbers, then re-sorts the list ascending on PageNumber through
 * IBindingList.ApplySort between BeginUpdate and EndUpdate. Temporary IDs come from a Counter that
 * increments before returning, as in the field collection. Binary serialization stores a count and
 * one entry per page; reading them back numbers the pages again in stored order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary; 

using Csla;
using Csla.Validation;

using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class WizardPageDefinitionCollection : BacchusBusinessCollectionBase, ISerializable
    {
        int mCounter = 0;

        /// <summary>
        /// Read once per ID: each read increments first, so a fresh collection yields 1, then 2.
        /// </summary>
        public int Counter
        {
            get { return ++mCounter; }
        }
        public WizardPageDefinitionCollection()
        {            
            AllowSort = true;
            AllowEdit = true;
        }

        public WizardPageDefinitionCollection(SerializationInfo info, StreamingContext context)
            : this()
        {
            int count = info.GetInt32("PageCount");

            for (int i = 0; i < count; i++)
            {
                WizardPageDefinition pageDefinition = (WizardPageDefinition)info.GetValue(String.Format("Page{0}", i), typeof(WizardPageDefinition));
                pageDefinition.SetTempID(i);
                Add(pageDefinition);
            }
            // Restored pages get IDs 0 to count-1 and, through Add, PageNumber 1 to count in
            // stored order. Setting mCounter to count keeps the next Counter ID above them.
            mCounter = this.Count;
        }

 
        /// <summary>
        /// Any PageNumber the page already carries is overwritten; for example, with two pages
        /// present the new page gets 3.
        /// </summary>
        public void Add(WizardPageDefinition page)
        {
            // Always add a new page at the end
            page.PageNumber = List.Count + 1;
            List.Add(page);
        }

        /// <summary>
        /// Adds the same page instances and renumbers them to follow the existing pages; the
        /// internal Add overload copies them instead.
        /// </summary>
        public virtual void AddRange(WizardPageDefinitionCollection coll)
        {
           foreach (WizardPageDefinition page in coll)
            {
                Add(page);
            }


        }

        /// <summary>
        /// Copies each page, fields included, and stamps each copy with the next Counter ID; Add
        /// then numbers it after the existing pages.
        /// </summary>
        internal void Add(WizardPageDefinitionCollection pageDefinitions)
        {
            foreach (WizardPageDefinition pageDefinition in pageDefinitions)
            {
               WizardPageDefinition newPageDefinition = new WizardPageDefinition(pageDefinition);
               newPageDefinition.SetTempID(this.Counter);
                Add(newPageDefinition);
            }
        }

        public void Remove(WizardPageDefinition value)
        {
            // Renumbering runs only if the page was in the list, so removing a page that is not
            // present changes nothing.
            bool wasContained = List.Contains(value);
            List.Remove(value);
            if (!wasContained)
                return;
            // Pages after the removed one move up a number: removing page 2 from pages 1, 2 and 3
            // turns page 3 into 2. The removed page keeps its own number.
            foreach (WizardPageDefinition page in List)
            {
                if (page.PageNumber > value.PageNumber)
                    page.PageNumber = page.PageNumber - 1;
            }
        }

        /// <summary>
        /// Unlike Add, Insert neither assigns nor shifts any PageNumber.
        /// </summary>
        public void Insert(int index, WizardPageDefinition value)
        {
            List.Insert(index, value);
        }

        public bool Contains(WizardPageDefinition value)
        {
            return (List.Contains(value));
        }

        public int IndexOf(WizardPageDefinition value)
        {
            return List.IndexOf(value);
        }

        // Typed indexer.

        public WizardPageDefinition this[int index]
        {
            get
            {
                return List[index] as WizardPageDefinition;
            }
        }

        /// <summary>
        /// origIndex + offset must be a valid index. The moved page's number shifts by offset and
        /// its neighbour's by one in the other direction. With offset 1 and pages numbered 2 and 3
        /// at indexes 1 and 2, they become 3 and 2, and the ascending sort then swaps their
        /// positions.
        /// </summary>
        public void MovePage(WizardPageDefinition page, int offset)
        {
            int origIndex = this.List.IndexOf(page);
            int negativOffset = offset < 0 ? 1 : -1;
            WizardPageDefinition pageUp = List[origIndex] as WizardPageDefinition;
            WizardPageDefinition pageDown = List[origIndex + offset] as WizardPageDefinition;
            pageUp.PageNumber = pageUp.PageNumber + offset;
            pageDown.PageNumber = pageDown.PageNumber + negativOffset;
            BeginUpdate();
            ApplySortOnPageNumber();
            EndUpdate();
        }

        private void ApplySortOnPageNumber()
        {
            // Finds the PageNumber property by its name, so the sort depends on that property
            // keeping that exact name.
            PropertyDescriptorCollection coll = System.ComponentModel.TypeDescriptor.GetProperties(typeof(WizardPageDefinition));
            
            PropertyDescriptor sortDescriptor = coll.Find("PageNumber", false);
            ((System.ComponentModel.IBindingList)this).ApplySort(sortDescriptor, System.ComponentModel.ListSortDirection.Ascending);
        }
        /// <summary>
        /// Removes the sort applied by MovePage, through the same IBindingList interface.
        /// </summary>
        public void RemoveSortOnPageNumber()
        {
            ((System.ComponentModel.IBindingList)this).RemoveSort();

        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys PageCount and Page0, Page1, ... must match those the serialization
            // constructor reads.
            info.AddValue("PageCount", Count);
            for (int i = 0; i < Count; i++)
            {
                info.AddValue(String.Format("Page{0}", i), this[i]);
            }
        }

        /// <summary>
        /// Builds a blank page, stamps it with the next Counter ID, then appends it with the next
        /// page number.
        /// </summary>
        public WizardPageDefinition AddNewWizardPage()
        {
            WizardPageDefinition wPage = WizardPageDefinition.NewWizardPageDefinition();
            wPage.SetTempID(this.Counter);
            Add(wPage);
            return wPage;
        }

        public bool ContainsFieldInGroup(string groupName)
        {
            bool contains = false;
            foreach (WizardPageDefinition pageDefinition in List)
            {
                // Stops at the first page that has a field in groupName.
                if (pageDefinition.ContainsFieldInGroup(groupName))
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }


        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent simpleEvent = evt as SimpleEvent;
            // Handles only a SimpleEvent named EndUpdate. It reports IsDirty, then raises
            // ItemChanged at the list index of the event's Value.
            if (simpleEvent.Name.Equals("EndUpdate"))
            {
                NotifyEvent("IsDirty", IsDirty);
                OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, List.IndexOf(simpleEvent.Value )));
            }

            
        }
    }
}
