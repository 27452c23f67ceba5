/*
 * Creates and loads the collection of department/area-of-standard links. New collections start
 * empty. GetDepartmentAreaOfStandardsCollection sends a Criteria holding the department ID through
 * Session2, and DataPortal_Fetch reads that department's rows and builds one child per row.
 */
using System;
using CSLA;
using CSLA.Data;
using Csla.Validation;
using GotDotNet.ApplicationBlocks.Data;

using Observer;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public partial class DepartmentAreaOfStandardsCollection
    {

        #region  Constructor

        /// <summary>
        /// Sort and find are enabled, and the collection is marked as a child because it is saved
        /// through its Department.
        /// </summary>
        private DepartmentAreaOfStandardsCollection() {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #region  Factory Methods

        internal static DepartmentAreaOfStandardsCollection NewDepartmentAreaOfStandardsCollection()
        {
            return new DepartmentAreaOfStandardsCollection();
        }

        /// <summary>
        /// The as cast returns null if Session2 hands back any other type.
        /// </summary>
        internal static DepartmentAreaOfStandardsCollection GetDepartmentAreaOfStandardsCollection(Department parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as DepartmentAreaOfStandardsCollection;
        }
        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Holds -1 until the constructor stores the parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID) : base(typeof(DepartmentAreaOfStandardsCollection))
            {
                this.mParentID = parentID;
            }
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria info = criteria as Criteria;
            this.Fetch(info.mParentID);
        }

        /// <summary>
        /// Each row becomes a child that is already marked old, and it is added to List directly,
        /// so Add's duplicate check does not run. An empty result leaves the collection empty.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (var conn = this.CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper adoHelper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader reader = new SafeDataReader(adoHelper.ExecuteReader(conn,
                                                                                       "SelectDepartmentAreaOfStandardsByDepartmentIDOnDepartmentID",
                                                                                       parentID)))
                    {
                        while (reader.Read())
                        {
                            List.Add(DepartmentAreaOfStandard.GetDepartmentAreaOfStandard(reader));
                        }
                    }
                }
                finally
                {
                    // Runs even if the reader throws, and the using block then disposes the
                    // connection as well.
                    conn.Close();
                }
            }
        }
        #endregion
    }
}
