/*
 * Provides the read-only lookup list of ROIncidentStatus entries. It is fetched through Session2,
 * with DefaultCriteria when no condition is given and DynamicCriteria when one is, and each
 * factory registers the list to the "IncidentStatus" channel. The overrides give the base lookup
 * class the field set, a factory for one read-only entry per reader row, the fetch context and the
 * stored procedure name. NewROFromRootObject turns a saved IncidentStatus into a read-only entry.
 */
using System;
using System.Collections.Generic;


using System.Xml.Serialization;
using CSLA;

using System.Xml.Schema;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentStatusLookupList : BacchusLookupCollectionBase
    {
                #region  Business Methods

        private IncidentStatusLookupList()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Gets a child ROIncidentStatus item from the collection.
        /// </summary>
        public ROIncidentStatus this[int index]
        {
            // The as cast yields null when the item at that index is not an ROIncidentStatus.
            get { return List[index] as ROIncidentStatus; }
        }
        #endregion
        #region Factory Methods

        public static IncidentStatusLookupList NewIncidentStatusLookupList()
        {
            IncidentStatusLookupList returnObj = new IncidentStatusLookupList();
            returnObj.RegisterToChannel("IncidentStatus");
            return returnObj;
        }

        /// <summary>
        /// Gets a ReadOnlyList of IncidentStatuss
        /// </summary>
        /// <returns></returns>
        public static IncidentStatusLookupList GetIncidentStatusLookupList()
        {
            // Only the type goes into DefaultCriteria; RegisterToChannel then runs on the fetched
            // list.
            IncidentStatusLookupList returnObj = Session2.Instance().GetList(new DefaultCriteria(typeof(IncidentStatusLookupList))) as IncidentStatusLookupList;
            returnObj.RegisterToChannel("IncidentStatus");
            return returnObj;
        }

        public static IncidentStatusLookupList GetIncidentStatusLookupList(Condition searchCondition)
        {
            // The condition travels in DynamicCriteria, unlike IncidentStatusList, which passes
            // its condition in DefaultCriteria.
            IncidentStatusLookupList returnObj = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(IncidentStatusLookupList))) as IncidentStatusLookupList;
            returnObj.RegisterToChannel("IncidentStatus");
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
            return ROIncidentStatus.GetSelectProperties();
        }
        /// <summary>
        /// The textBased flag is passed through unchanged to ROIncidentStatus.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROIncidentStatus.GetROIncidentStatus(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "IncidentStatus"; }
        }

        protected override string FetchSprocName
        {
            // Stored procedure the base lookup class runs to load rows when fetching.
            get { return "SelectIncidentStatuses"; }
        }

        protected override IReferenceItem NewROFromRootObject (OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase updatedObject)
        {
            // Only an IncidentStatus is turned into a read-only entry; any other object gives
            // null.
            if (updatedObject is IncidentStatus)
                return ROIncidentStatus.NewROIncidentStatus(updatedObject as IncidentStatus);
            return null;
        }
    }

}
