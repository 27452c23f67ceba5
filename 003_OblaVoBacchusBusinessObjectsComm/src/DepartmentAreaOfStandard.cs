/*
 * Child link row between a department and an area of standard: ID holds the area-of-standard ID,
 * ParentID holds the department ID, and the description is read-only text. Objects come from the
 * factory methods, either new or filled from a reader row and marked old. Saves go through the
 * overridden insert and delete steps, and the insert first counts stored rows for the pair, so a
 * link that already exists is not inserted twice. GetHashCode derives from the department/area
 * pair through ToString.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using Csla.Validation;

using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Represents a DepartmentAreaOfStandard entity
    /// </summary>
    [Serializable()]
    public class DepartmentAreaOfStandard : BacchusBusinessBase, IRelationship
    {
        #region Business Fields
        /// <summary>
        /// Set only by a constructor or by Fetch, and exposed as AreaOfStandardDescription,
        /// FriendlyName and Description.
        /// </summary>
        private string mAreaOfStandardDescription = string.Empty;
        #endregion

        #region Construction
	
		/// <summary>
		/// Each instance is marked as a child, so it is saved through its parent collection rather
		/// than on its own.
		/// </summary>
		private DepartmentAreaOfStandard() 
		 { MarkAsChild(); }

        /// <summary>
        /// The object's ID is the area-of-standard ID itself; the department side of the link comes
        /// from ParentID.
        /// </summary>
        private DepartmentAreaOfStandard(int areaOfStandardID)
            : this()
        {
            SetID(areaOfStandardID);
        }

        private DepartmentAreaOfStandard(int areaOfStandardID, string description)
            : this(areaOfStandardID)
        {
            this.mAreaOfStandardDescription = description;
        }
        #endregion

        #region Properties
        public int DepartmentID
        {
            get
            {
                return this.ParentID;
            }
        }

        [VisibilityAttribute(VisibilityTargets.JSon)]
        public string AreaOfStandardDescription
        {
            get
            {
                return this.mAreaOfStandardDescription;
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Example: department 7 and area 12 give "DepartmentAreaOfStandard/7/12". GetHashCode
        /// hashes this string, so the hash depends only on that pair and changes if ID or ParentID
        /// changes.
        /// </summary>
        public override string ToString()
        {
            return "DepartmentAreaOfStandard/" + this.DepartmentID + "/" + this.ID;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        #endregion

        #region Factory Methods
        internal static DepartmentAreaOfStandard NewDepartmentAreaOfStandard()
        {
            return new DepartmentAreaOfStandard();
        }

        internal static DepartmentAreaOfStandard NewDepartmentAreaOfStandard(int areaOfStandardID)
        {
            return new DepartmentAreaOfStandard(areaOfStandardID);
        }

        internal static DepartmentAreaOfStandard NewDepartmentAreaOfStandard(int areaOfStandardID, string description)
        {
            return new DepartmentAreaOfStandard(areaOfStandardID, description);
        }

        internal static DepartmentAreaOfStandard GetDepartmentAreaOfStandard(SafeDataReader reader)
        {
            var child = new DepartmentAreaOfStandard();
            child.Fetch(reader);
            return child;
        }
        #endregion

        #region Data Access Methods
        /// <summary>
        /// The row must contain the columns AreaOfStandardID, AreaOfStandardDescription and
        /// DepartmentID. MarkOld makes a later save treat the row as already stored instead of
        /// inserting it.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32("AreaOfStandardID"));
            this.mAreaOfStandardDescription = reader.GetString("AreaOfStandardDescription");
            this.SetParentID(reader.GetInt32("DepartmentID"));
            this.MarkOld();
        }

        /// <summary>
        /// The count query runs inside the save transaction with (department, area). Only a result
        /// of 0 lets the base insert run, so adding a link that already exists writes nothing.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountDepartmentAreaOfStandards", this.ParentID, this.ID);
            if (count == 0) base.DoInsertUpdate(helper, args);
        }

        /// <summary>
        /// Deletes by the (department, area) pair and does not call the base delete step.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteDepartmentAreaOfStandardByPK",
                                                         this.ParentID,
                                                         this.ID);
        }

        /// <summary>
        /// Returns null when there is no parent. Otherwise it treats the parent as a Department and
        /// finds the item with the same area ID in its collection, which the property may load on
        /// demand.
        /// </summary>
        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as Department).DepartmentAreaOfStandardsCollection.ItemByID(this.ID);
            }
            return null;
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                return base.GetParametersCollection(updateType);
            }

            var list = new System.Collections.ArrayList
						    {        
						        ConnectionFactory.GetParameter("@DepartmentID", this.DepartmentID, -1, "Sql"),
                                ConnectionFactory.GetParameter("@AreaOfStandardID", this.ID, -1, "Sql")
						    };

            return (IDataParameter[]) list.ToArray(typeof(IDataParameter));

        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        /// <summary>
        /// Does nothing, so the fields keep their current values.
        /// </summary>
        protected override void ReFetch()
        { }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(DepartmentAreaOfStandard))
            { }
        }
        #endregion
        #region IRelationship Members
        public override string FriendlyName
        {
            get
            {
                return this.mAreaOfStandardDescription;
            }
        }

        public string Description
        {
            get { return this.AreaOfStandardDescription; }
        }

        /// <summary>
        /// TargetID is the area-of-standard ID and SourceID is the department ID, the two ends of
        /// the link.
        /// </summary>
        public int TargetID
        {
            get { return this.ID; }
        }

        public int SourceID
        {
            get { return this.DepartmentID; }
        }
        #endregion
    }
}
