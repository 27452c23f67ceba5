/*
 * Keeps a template's wizard pages as a child list whose page numbers set the display order. A new
 * collection starts with the hidden page at number 0. Add gives every later page the next number,
 * and unsaved pages distinct negative temporary ids. A fetch replaces the contents with one
 * template's stored rows and keeps their stored numbers. MovePage exchanges numbers between
 * neighbours and re-sorts the list by PageNumber; Insert and Remove leave numbers untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

using CSLA;
using CSLA.Data;
using System.ComponentModel;
using Observer;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards
{
    [Serializable]
    public class WizardPageDefinitionCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// Next temporary id for an unsaved page: -1, then -2, and so on for the life of this
        /// instance.
        /// </summary>
        private int _newPageTempId = -1;

        private WizardPageDefinitionCollection()
        {
            AllowSort = true;
            AllowEdit = true;
            MarkAsChild();
            RegisterToObjects();

            // Added while the list is empty, so the hidden page gets PageNumber 0.
            Add(WizardPageDefinition.NewHiddenPageDefinition());
        }

        /// <summary>
        /// Chains to the private constructor, so the new collection holds just a fresh hidden page;
        /// info is not read here.
        /// </summary>
        public WizardPageDefinitionCollection(SerializationInfo info, StreamingContext context)
            : this()
        {
            
        }

        internal static WizardPageDefinitionCollection GetWizardPageDefinitionCollection(WizardTemplate wizardTemplate)
        {
            // Loads through Session2 with the template's id as ParentID; the as cast yields null
            // if the session returns another type.
            return Session2.Instance().GetList(new Criteria(wizardTemplate.ID)) as WizardPageDefinitionCollection;
        }

        public static WizardPageDefinitionCollection NewWizardPageDefinitionCollection()
        {
            return new WizardPageDefinitionCollection();
        }

        #region Method Overrides
        protected override void DataPortal_Fetch(object criteria)
        {
            // Clears the hidden page the constructor added, so the list holds only the fetched
            // rows.
            List.Clear();
            Criteria crit = (Criteria)criteria;
            Fetch(crit);
        }

        private void Fetch(Criteria criteria)
        {
            using (IDbConnection conn = CreateConnection())
            {
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectWizardPageDefinitionsByTemplateID", criteria.ParentID)))
                    {
                        try
                        {
                            // List.Add bypasses this class's Add, so stored PageNumber and ID
                            // values are kept as read.
                            while (reader.Read())
                                List.Add(WizardPageDefinition.GetWizardPageDefinition(reader));
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                 }
                finally
                {
                    conn.Close();
                }
            }
        }

        public bool FieldsCollectionsHaveArchivedDefaultValues()
        {
            // False for an empty list; stops at the first page that reports archived defaults.
            return List.Cast<WizardPageDefinition>().Any(child => child.FieldsCollectionHasArchivedDefaultValues());
        }
		#endregion

        public void Add(WizardPageDefinition page)
        {
            // Numbers each page one past the highest number present: with only the hidden page
            // present, the first added page gets 1, the next 2.
            page.PageNumber = List.Count == 0 ? 0 : List.Cast<WizardPageDefinition>().Max(p => p.PageNumber) + 1;
            // Any negative id is replaced by this collection's next temporary id; for example, two
            // new pages get -1 and -2.
            if (page.ID < 0)
            {
                page.SetTempID(_newPageTempId);
                _newPageTempId--;
            }
            List.Add(page);
        }

        public virtual void AddRange(WizardPageDefinitionCollection coll)
        {
            // The pages themselves are added, not copied, including coll's hidden page, and Add
            // overwrites each one's PageNumber.
            foreach (WizardPageDefinition page in coll)
            {
                Add(page);
            }
        }

        /// <summary>
        /// Used when copying a template.
        /// Makes a deep copy of WizardPageDefinitionCollection
        /// </summary>
        /// <param name="pageDefinitions"></param>
        internal void Add(WizardPageDefinitionCollection pageDefinitions)
        {
            foreach (WizardPageDefinition page in pageDefinitions)
            {
                // The hidden page (PageNumber 0) is already added by this collection's constructor.
                if (page.PageNumber == 0)
                    continue;
                // Copying keeps the new template from sharing page objects with the source; Add
                // then renumbers the copy.
                WizardPageDefinition newPage = new WizardPageDefinition(page);
                Add(newPage);
            }
        }

        public void Remove(WizardPageDefinition value)
        {
            // Other pages keep their numbers, so a gap remains; a later Add still uses the highest
            // number plus one.
            List.Remove(value);
        }

        public void Insert(int index, WizardPageDefinition value)
        {
            // Sets neither PageNumber nor a temporary id, unlike Add.
            List.Insert(index, value);
        }

        public bool Contains(WizardPageDefinition value)
        {
            return List.Contains(value);
        }

        public int IndexOf(WizardPageDefinition value)
        {
            return List.IndexOf(value);
        }

        public WizardPageDefinition this[int index]
        {
            get { return List[index] as WizardPageDefinition; }
        }

        /// <summary>
        /// Change the page numbering to get the page to move between two other pages.
        /// offset represents the change of the PageNumber property of the page;
        /// the neighbouring page at that offset is shifted one step the other way.
        /// This method does not do any bounds checking.
        /// </summary>
        public void MovePage(WizardPageDefinition page, int offset)
        {
            // The neighbour is picked by list position, so this assumes the list is sorted with
            // consecutive numbers. For example, with pages 1, 2, 3, moving page 2 by +1 makes it 3
            // and the next page 2.
            int pageIndex = List.IndexOf(page);
            int offsetOfPageAfter = offset < 0 ? +1 : -1;
            WizardPageDefinition pageMoved = List[pageIndex] as WizardPageDefinition;
            pageMoved.PageNumber += offset;
            WizardPageDefinition pageAfter = List[pageIndex + offset] as WizardPageDefinition;
            pageAfter.PageNumber += offsetOfPageAfter;
            
            BeginUpdate();
            ApplySortOnPageNumber();
            EndUpdate();
        }

        private void ApplySortOnPageNumber()
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(WizardPageDefinition));
            PropertyDescriptor property = props["PageNumber"];
            ((IBindingList)this).ApplySort(property, ListSortDirection.Ascending);
        }

        public void RemoveSortOnPageNumber()
        {
            ((IBindingList)this).RemoveSort();
        }

        #region Serializable

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes PageCount, then Page0, Page1 and so on in list order, hidden page included.
            info.AddValue("PageCount", this.Count);
            for (int i = 0; i < this.Count; i++)
                info.AddValue(String.Format("Page{0}", i), this[i]);
        }

        #endregion Serializable

        #region Factory Methods

        public WizardPageDefinition AddNewWizardPage()
        {
            // Goes through Add, so the new page receives the next number and, if its ID is
            // negative, a temporary id.
            WizardPageDefinition newChild = WizardPageDefinition.NewWizardPageDefinition();
            this.Add(newChild);
            return newChild;
        }
        #endregion Factory Methods

        #region Event Handling

        public bool ContainsFieldInGroup(string groupName)
        {
            bool isInGroup = false;
            foreach (WizardPageDefinition page in List)
            {
                if (page.ContainsFieldInGroup(groupName))
                {
                    isInGroup = true;
                    break;
                }
            }
            return isInGroup;
        }

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent simpleEvt = evt as SimpleEvent;
            if (simpleEvt != null)
            {
                if (simpleEvt.Name.Equals("EndUpdate"))
                {
                    NotifyEvent("IsDirty", IsDirty);
                    // IndexOf gives -1 when the event value is not a page in this list.
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf(simpleEvt.Value)) );
                }
            }
        }
        #endregion Event Handling

        public WizardPageDefinition GetPage(int pageNumber)
        {
            // Returns null when no page has the number; SingleOrDefault throws if two pages share
            // it, which can happen after Insert.
            return List.Cast<WizardPageDefinition>().SingleOrDefault(p => p.PageNumber == pageNumber);
        }
        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The template id, passed to SelectWizardPageDefinitionsByTemplateID as its parameter.
            /// </summary>
            public Int32 ParentID;

            public Criteria(Int32 id) : base(typeof(WizardPageDefinitionCollection))
            {
                ParentID = id;
            }
        }
        #endregion
    }
}
