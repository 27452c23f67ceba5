/*
 * Provides two lists of incident stage types: an editable managed list of IncidentStageType items
 * and a read-only lookup list of ROIncidentStageType items. Both are fetched through Session2 with
 * criteria naming their own type, and every factory method registers the new list to the
 * "IncidentStageType" channel before returning it. The protected overrides supply what the base
 * classes need to load rows: the field set, a factory for one item per reader row, the fetch
 * context and, for the lookup, the stored procedure name. The lookup list also turns a saved
 * IncidentStageType into a read-only entry.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using CSLA;
using System.Collections;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// A collection of IncidentStageType objects
    /// </summary>
    [Serializable()]
    public class IncidentStageTypeList : ManagedListBase
    {
        #region  Business Methods

        private IncidentStageTypeList()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Gets a IncidentStageType item from the collection.
        /// </summary>
        public IncidentStageType this[int index]
        {
            // The as cast yields null rather than throwing when the item at that index is not an
            // IncidentStageType.
            get { return List[index] as IncidentStageType; }
        }

        /// <summary>
        /// Adds an IncidentStageType to the collection
        /// </summary>
        /// <param name="incidentStageType"></param>
        public void Add(IncidentStageType incidentStageType)
        {
            base.Add(incidentStageType);
        }

        /// <summary>
        /// Removes an IncidentStageType from the collection.
        /// </summary>
        /// <param name="incidentStageType"></param>
        public void Remove(IncidentStageType incidentStageType)
        {
            base.Remove(incidentStageType);
        }

        public bool Contains(IncidentStageType item)
        {
            return base.Contains(item);
        }

        #endregion

        #region Static Factory Methods

        public static IncidentStageTypeList NewIncidentStageTypeList()
        {
            IncidentStageTypeList returnObj = new IncidentStageTypeList();
            // Lists built here and lists fetched below register to the same channel name, so both
            // kinds take part in the same updates.
            returnObj.RegisterToChannel("IncidentStageType");
            return returnObj;
        }

        public static IncidentStageTypeList GetIncidentStageTypeList()
        {
            // A null condition is passed on, so the list is fetched with no search condition.
            return GetIncidentStageTypeList(null);
        }

        public static IncidentStageTypeList GetIncidentStageTypeList(Condition searchCondition)
        {
            // The direct cast throws if Session2 returns a list of another type; RegisterToChannel
            // then runs on the fetched list.
            IncidentStageTypeList returnObj = (IncidentStageTypeList)Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(IncidentStageTypeList)));
            returnObj.RegisterToChannel("IncidentStageType");
            return returnObj;
        }

        #endregion

        /// <summary>
        /// Only creates a new stage type with a fresh ID; it does not add it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return IncidentStageType.NewIncidentStageType();
        }

        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return IncidentStageType.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return IncidentStageType.GetIncidentStageType(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewIncidentStageTypeList();
        }

        protected override string GetFetchContext()
        {
            return "IncidentStageType";
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Both DoFetchChildren overloads ignore the parent and return the whole stage type
            // list, since stage types have no parent level.
            return GetIncidentStageTypeList();
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            return GetIncidentStageTypeList();
        }
    }

    /// <summary>
    /// A collection of ROIncidentStageType objects
    /// </summary>
    [Serializable()]
    public class IncidentStageTypeLookupList : BacchusLookupCollectionBase
    {

        #region Public Properties

        /// <summary>
        /// Gets a ROIncidentStageType item from the collection.
        /// </summary>
        public new ROIncidentStageType this[int index]
        {
            get { return List[index] as ROIncidentStageType; }
        }

        public ROIncidentStageType ROIncidentStageTypeByID(int ID)
        {
            // Linear search that returns the first entry with a matching ID, or null when none
            // matches or the list is empty.
            foreach (ROIncidentStageType IncidentStageType in List)
            {
                if (IncidentStageType.ID == ID)
                {
                    return IncidentStageType;
                }
            }
            return null;
        }

        #endregion

        #region Constructor
        private IncidentStageTypeLookupList()
        { /* Require use of factory methods */ }
        #endregion

        #region Static Factory Methods

        public static IncidentStageTypeLookupList NewIncidentStageTypeLookupList()
        {
            IncidentStageTypeLookupList returnObj = new IncidentStageTypeLookupList();
            returnObj.RegisterToChannel("IncidentStageType");
            return returnObj;
        }

        public static IncidentStageTypeLookupList GetIncidentStageTypeLookupList()
        {
            // Without a condition only the type goes into DefaultCriteria; the overload below uses
            // DynamicCriteria to carry the condition instead.
            IncidentStageTypeLookupList returnObj = Session2.Instance().GetList(new DefaultCriteria(typeof(IncidentStageTypeLookupList))) as IncidentStageTypeLookupList;
            returnObj.RegisterToChannel("IncidentStageType");
            return returnObj;
        }

        public static IncidentStageTypeLookupList GetIncidentStageTypeLookupList(Condition searchCondition)
        {
            IncidentStageTypeLookupList returnObj = (IncidentStageTypeLookupList)Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(IncidentStageTypeLookupList)));
            returnObj.RegisterToChannel("IncidentStageType");
            return returnObj;
        }

        #endregion

        /// <summary>
        /// Returns false, so the lookup is treated as a flat list.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }


        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROIncidentStageType.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROIncidentStageType.GetROIncidentStageType(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "IncidentStageType"; }
        }

        protected override string FetchSprocName
        {
            // Stored procedure the base lookup class runs to load rows when fetching.
            get { return "SelectIncidentStageTypes"; }
        }

        protected override IReferenceItem NewROFromRootObject (OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase updatedObject)
        { 
            // Only an IncidentStageType is turned into a read-only entry; any other object gives
            // null.
            if (updatedObject is IncidentStageType)
                return ROIncidentStageType.NewROIncidentStageType(updatedObject as IncidentStageType);
            return null;
        }

    }
}
