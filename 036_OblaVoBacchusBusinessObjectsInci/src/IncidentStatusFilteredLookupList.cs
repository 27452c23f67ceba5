/*
 * Offers two incident status collections: a filtered view over an IncidentStatusLookupList and the
 * editable IncidentStatusList. The filtered view wraps the lookup list, hides entries through a
 * filter on their ID, and reports the ROIncidentStatus properties to data binding through
 * ITypedList. IncidentStatusList is fetched through Session2, registers to the "IncidentStatus"
 * channel in each factory, and supplies the field set, row factory and fetch context its base
 * class uses to load IncidentStatus items.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentStatusFilteredLookupList : FilterableCollectionBase, ITypedList
    {
        
        #region Constructors

        public IncidentStatusFilteredLookupList(IncidentStatusLookupList incidentStatusList)
            : base(incidentStatusList)
        {
            // Filters are set up in the constructor, so the view is filtered from the moment it
            // exists.
            SetupFilters();
        }

        #endregion

        void SetupFilters()
        {
            // Hides the entry whose ID property equals 2; every other status passes.
            Filters.Add(new LongNotEqualToComparer("ID", 2));

        }


        #region ITypedList Members

        /// <summary>
        /// An empty list name is returned for every accessor.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        public PropertyDescriptorCollection  GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Data binding sees the columns of ROIncidentStatus, the item type of the wrapped
            // lookup list, rather than the columns of this wrapper.
            return TypeDescriptor.GetProperties(typeof(ROIncidentStatus));
        }

        #endregion
    }


    /// <summary>
    /// A collection of IncidentStatus objects
    /// </summary>
    [Serializable()]
    public class IncidentStatusList : ManagedListBase
    {
        #region  Business Methods

        private IncidentStatusList()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Gets a IncidentStatus item from the collection.
        /// </summary>
        public IncidentStatus this[int index]
        {
            // The as cast yields null when the item at that index is not an IncidentStatus.
            get { return List[index] as IncidentStatus; }
        }

        /// <summary>
        /// Adds an IncidentStatus to the the collection
        /// </summary>
        /// <param name="status"></param>
        public void Add(IncidentStatus status)
        {
            base.Add(status);
        }

        /// <summary>
        /// Removes an IncidentStatus from the collection.
        /// </summary>
        /// <param name="status"></param>
        public void Remove(IncidentStatus status)
        {
            base.Remove(status);
        }

        public bool Contains(IncidentStatus item)
        {
            return base.Contains(item);
        }

        #endregion

        #region Static Factory Methods

        public static IncidentStatusList NewIncidentStatusList()
        {
            IncidentStatusList returnObj = new IncidentStatusList();
            // Lists built here and lists fetched below register to the same "IncidentStatus"
            // channel.
            returnObj.RegisterToChannel("IncidentStatus");
            return returnObj;
        }

        public static IncidentStatusList GetIncidentStatusList()
        {
            // A null condition means the list is fetched with no search condition.
            return GetIncidentStatusList(null);
        }

        public static IncidentStatusList GetIncidentStatusList(Condition searchCondition)
        {
            // RegisterToChannel runs on the fetched list.
            IncidentStatusList returnObj = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(IncidentStatusList))) as IncidentStatusList;
            returnObj.RegisterToChannel("IncidentStatus");
            return returnObj;
        }
        #endregion


        /// <summary>
        /// Only creates a new status with a fresh ID; it does not add it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return IncidentStatus.NewIncidentStatus();
        }



        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return IncidentStatus.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return IncidentStatus.GetIncidentStatus(reader);
        }



        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewIncidentStatusList();
        }

        protected override string GetFetchContext()
        {
            return "IncidentStatus";
        }

        /// <summary>
        /// Both DoFetchChildren overloads ignore the parent and return the whole status list.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetIncidentStatusList();
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            return GetIncidentStatusList();
        }
    }
}
