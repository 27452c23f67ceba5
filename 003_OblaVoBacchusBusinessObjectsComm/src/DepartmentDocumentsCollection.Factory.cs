/*
 * Creates and loads the collection of department/document links. GetDepartmentDocumentsCollection
 * sends a Criteria with the department ID through Session2. DataPortal_Fetch hands that ID to
 * Fetch, which adds each document streamed by the GetDepartmentDocuments iterator between
 * BeginUpdate and EndUpdate.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using Csla.Validation;
using GotDotNet.ApplicationBlocks.Data;

using Observer;
using OblaVo.CSLAUtils.Session;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public partial class DepartmentDocumentsCollection
    {

        #region  Constructor

        /// <summary>
        /// Sort and find are enabled, and the collection is marked as a child because it is saved
        /// with its Department.
        /// </summary>
        private DepartmentDocumentsCollection() {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #region  Factory Methods

        internal static DepartmentDocumentsCollection NewDepartmentDocumentsCollection()
        {
            return new DepartmentDocumentsCollection();
        }

        internal static DepartmentDocumentsCollection GetDepartmentDocumentsCollection(Department parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as DepartmentDocumentsCollection;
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

            public Criteria(int parentID) : base(typeof(DepartmentDocumentsCollection))
            {
                this.mParentID = parentID;
            }
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Data Access - Fetch
        /// </summary>
        /// <param name="criteria">The Criteria</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria info = criteria as Criteria;
            Fetch(info.mParentID);
        }
        /// <summary>
        /// Data Access - Fetch
        /// </summary>
        /// <param name="parentID">int</param>
        private void Fetch(int parentID)
        {
            // Items are added straight to List, so Add's duplicate check does not run. If reading
            // throws, the exception leaves Fetch before EndUpdate is reached.
            BeginUpdate();
            foreach (var d in GetDepartmentDocuments(parentID))
            {
                List.Add(d);
            }
            EndUpdate();
        }

        /// <summary>
        /// Because of yield return, the connection is opened only when the foreach in Fetch starts,
        /// and it stays open while the items are added. Each row is built from the reader's current
        /// position before the next Read. The finally and using blocks run when enumeration ends or
        /// the enumerator is disposed.
        /// </summary>
        private IEnumerable<DepartmentDocument> GetDepartmentDocuments(int departmentId)
        {
            using (var conn = this.CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper adoHelper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader reader = new SafeDataReader(adoHelper.ExecuteReader(conn,
                                                                               @"SelectDepartmentDocumentsByDepartmentIDOnDepartmentID", departmentId)))
                    {
                        while (reader.Read())
                        {
                            yield return DepartmentDocument.GetDepartmentDocument(reader);
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion
    }
}
