/*
 * Read-only list holding both observation and non-conformance findings of one incident stage. The
 * parent factory wraps the stage's ID in a ParentCriteria and asks the session for the list. The
 * overridden Fetch runs FetchSprocName with that ID as ParentID. It builds observation findings
 * from the first result set and non-conformance findings from the second, unlocking the list only
 * while adding. ItemByIDAndType finds an item by ID together with finding type.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Core;
    using Csla.Data;

    using OblaVo.Filters.Conditions;
    using OblaVo.Bacchus.Core.Components;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.Core;
    using OblaVo.Bacchus.DataAccess;
    using OblaVo.Bacchus.ServiceClient;
    using OblaVo.Bacchus;
    #endregion

    [Serializable()]
    public class ROOccurrenceIncidentFindingInfoList : BacchusReadOnlyListBase<ROOccurrenceIncidentFindingInfoList, ROOccurrenceIncidentFindingInfo>
    {
        #region Pseudo Factory Methods
        /// <summary />
        public static ROOccurrenceIncidentFindingInfoList NewROOccurrenceIncidentFindingInfoList()
        {
            return new ROOccurrenceIncidentFindingInfoList();
        }

        /// <summary />
        public static ROOccurrenceIncidentFindingInfoList GetROOccurrenceIncidentFindingInfoList(ROIncidentStageInfo parent)
        {
            // Only the parent's ID is used; the as-cast gives null rather than throwing if the
            // session returns a different list type.
            ParentCriteria c = new ParentCriteria(parent.ID, typeof(ROOccurrenceIncidentFindingInfoList));
            return Session.Instance().GetList(c) as ROOccurrenceIncidentFindingInfoList;
        }

        protected override void Fetch(ParentCriteria criteria)
        {
            // The using block disposes the reader even when mapping a row throws.
            using (SafeDataReader dr = new SafeDataReader(
                DatabaseHelper.ExecuteReader(
                FetchSprocName,
                ConnectionFactory.GetParameter("ParentID", criteria.ParentId, -1, "Sql"),
                ConnectionID)))
            {
                // The list is writable only while rows are added; the finally block restores
                // read-only even if a row fails to map.
                IsReadOnly = false;
                try
                {
                    while (dr.Read())
                    {
                        ROOccurrenceIncidentObservationFindingInfo item = ROOccurrenceIncidentObservationFindingInfo.GetROOccurrenceIncidentObvservationFindingInfo(dr);
                        this.Add(item);
                    }

                    // The procedure must return observation rows first and non-conformance rows
                    // second. Each loop maps its rows with one fixed subclass, so swapped result
                    // sets would be read with the wrong column names.
                    dr.NextResult();

                    while (dr.Read())
                    {
                        this.Add(ROOccurrenceIncidentNCFindingInfo.GetROOccurrenceIncidentNCFindingInfo(dr));
                    }

                }
                finally
                {
                    IsReadOnly = true;
                }
            } // Close DataReader
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Public constructor of ROOccurrenceIncidentFindingInfoList()
        /// </summary>
        public ROOccurrenceIncidentFindingInfoList() : base() { }

        #endregion // Constructors

        #region DataPortal Hooks
        protected override string FetchContext
        {
            get { return "OccurrenceIncidentStage"; }

        }

        /// <summary>
        /// Creates a new instance of the object
        /// </summary>
        protected override ROOccurrenceIncidentFindingInfoList CreateNewList() { return NewROOccurrenceIncidentFindingInfoList(); }

        protected override string FetchSprocName
        {
            get { return "SelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID"; }
        }
        #endregion

        #region Methods

        /// <summary>Method<br />
        /// Get an instance of the class in the collection with the given ID and FindingType
        /// </summary>
        /// <returns>The instance with the ID that matches the one supplied, otherwise, null</returns>
        public ROOccurrenceIncidentFindingInfo ItemByIDAndType(int id, FindingType type)
        {
            // Linear scan in list order, so observations are checked before non-conformance
            // findings and the first match wins. It returns null when nothing matches, including
            // on an empty list.
            foreach (ROOccurrenceIncidentFindingInfo item in this)
            {
                if (item.ID == id && item.FindingType == type)
                {
                    return item;
                }
            }
            return null;
        }

        #endregion

    }
}
