/*
 * Holds a sortable, searchable read-only list of audit categories that have no numbering
 * definition, each wrapped as an ROAuditCalendar. GetROAuditCalendarList passes a criteria object
 * to the session's GetList. DataPortal_Fetch opens a connection, and Fetch adds one item per
 * matching row, unlocking the list while it fills. Add appends items built from number sequence
 * assignments and skips IDs already present.
 */
using System;
using System.Collections.Generic;
using CSLA;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    [System.Serializable()]
    public class ROAuditCalendarList : BacchusReadOnlyCollectionBase
    {
        #region Properties

        public ROAuditCalendar this[int index]
        {
            get
            {
                // The as cast yields null instead of throwing if the stored element is not an
                // ROAuditCalendar.
                return List[index] as ROAuditCalendar;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Scans every element with ROAuditCalendar.Equals and returns false on an empty list.
        /// </summary>
        public bool Contains(ROAuditCalendar item)
        {
            foreach (ROAuditCalendar inItem in this.List)
            {
                if (inItem.Equals(item))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Scans comparing only the ID; Add uses it to reject duplicates.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (ROAuditCalendar inItem in this.List)
            {
                if (inItem.ID.Equals(ID))
                    return true;
            }

            return false;
        }

        #endregion

        #region Data Methods

        private ROAuditCalendarList()
        {
            AllowSort = true;
            AllowFind = true;
        }

        /// <summary>
        /// Gets the list of audit categories without a numbering definition
        /// </summary>        
        public static ROAuditCalendarList GetROAuditCalendarList()
        {
            CriteriaBase crit = new ROAuditCalendarList.Criteria();
            object list = Session2.Instance().GetList(crit);
            // Yields null if GetList returns anything other than an ROAuditCalendarList.
            return list as ROAuditCalendarList;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            ROAuditCalendarList.Criteria crit = (ROAuditCalendarList.Criteria)criteria;

            using (IDbConnection cnn = CreateConnection())
            {
                // The finally closes the connection even if Fetch throws.
                cnn.Open();
                try
                {
                    Fetch(cnn, crit);
                }
                finally
                {
                    cnn.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn, ROAuditCalendarList.Criteria crit)
        {
            // The list must be unlocked to add to it; the finally below relocks it whether or not
            // reading succeeds.
            Locked = false;

            AdoHelper adoHelper = AdoHelper.CreateHelper(Provider);

            using (SafeDataReader reader = new SafeDataReader(adoHelper.ExecuteReader(conn, System.Data.CommandType.Text,
                "SELECT ID, Name, " +
                "CalculatedPath,IsVisible " +
                "from yAuditCategory " +
                "WHERE AuditNumberDefinitionID IS NULL")))
            {
                try
                {
                    while (reader.Read())
                    {
                        List.Add(ROAuditCalendar.GetROAuditCalendar(reader, false));
                    }
                }
                finally
                {
                    reader.Close();
                    Locked = true;
                }
            }
        }

        public void Add(NumberSequenceAssignedItem item)
        {
            // Unlocks the list so List.Add is allowed; the list is still unlocked when the call
            // returns.
            Locked = false;

            ROAuditCalendar calendar = ROAuditCalendar.NewAuditCalendar(item);
            // An assignment whose ID is already in the list is skipped without error.
            if (!Contains(calendar.ID))
                this.List.Add(calendar);
        }

        #endregion

        #region Nested Classes
        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            /// <summary>
            /// Carries no filter values; it only names the list type to load.
            /// </summary>
            public Criteria()
                : base(typeof(ROAuditCalendarList))
            {
            }

        }
        #endregion
    }
}
