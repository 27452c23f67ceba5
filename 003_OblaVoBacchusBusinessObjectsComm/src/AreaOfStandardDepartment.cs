/*
 * Represents a link row that joins an area of standard, held in ParentID, to a department, held in
 * ID, together with a display description. Links are created through the internal factories or
 * read from reader rows, and are marked as children so they are saved through their parent
 * collection. Insert is skipped when the pair already exists, and delete removes the row by the
 * pair. The server copy is found through the department collection of the parent's server object.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// AreaOfStandardDepartment.<br />
	/// This is a generated <see cref="AreaOfStandardDepartment"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="AreaOfStandardDepartmentsCollection"/> collection.
	/// </remarks>
	[Serializable]
	public class AreaOfStandardDepartment : BacchusBusinessBase, IRelationship
	{
		/// <summary>
		/// Set only by the two-argument constructor or by Fetch. GetParametersCollection never
		/// sends it.
		/// </summary>
		private string mDepartmentDescription = string.Empty;

		#region Business Properties and Methods

		#region Properties

        [Visibility( VisibilityTargets.General)]
        public int AreaOfStandardID
		{
		    // This property has no setter. The area ID comes from SetParentID in Fetch or from
		    // whatever sets ParentID on a new link.
		    get { return ParentID; }
		}
        [Visibility(VisibilityTargets.General)]
        public string DepartmentDescription
		{
			get { return mDepartmentDescription; }
		}
		#endregion
		#region Overrides

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// Combines the area ID and the department ID. For example, area 12 and department 5
			// give "AreaOfStandardDepartment/12/5".
			return "AreaOfStandardDepartment/" + AreaOfStandardID.ToString() + "/" + ID.ToString();
		}

		public override int GetHashCode()
		{
			// Hashes the same text as ToString, so links with the same area and department hash
			// alike.
			return ("AreaOfStandardDepartment/" + AreaOfStandardID.ToString() + "/" + ID.ToString()).GetHashCode();
		}

		#endregion


		#endregion

		#region Constructors and Destructors
		/// <summary>
		/// MarkAsChild makes this link save as part of its parent collection rather than on its
		/// own.
		/// </summary>
		private AreaOfStandardDepartment()
		{
			// Prevent direct creation
            MarkAsChild();
		}

        /// <summary>
        /// The department ID becomes this object's ID. The area ID is not set here.
        /// </summary>
        private AreaOfStandardDepartment(int departmentID):this()
        {
            SetID(departmentID);
        }

        private AreaOfStandardDepartment(int departmentID, string description):this(departmentID)
        {
            mDepartmentDescription = description;
        }
		#endregion

		#region Factory Methods

        internal static AreaOfStandardDepartment NewAreaOfStandardDepartment()
        {
            return new AreaOfStandardDepartment();
        }

        internal static AreaOfStandardDepartment NewAreaOfStandardDepartment(int departmentID)
        {
            return new AreaOfStandardDepartment(departmentID);
        }

        internal static AreaOfStandardDepartment NewAreaOfStandardDepartment(int departmentID, string description)
        {
            return new AreaOfStandardDepartment(departmentID, description);
        }

		internal static AreaOfStandardDepartment GetAreaOfStandardDepartment(SafeDataReader reader)
		{
			AreaOfStandardDepartment areaOfStandardDepartment = new AreaOfStandardDepartment();
			areaOfStandardDepartment.Fetch(reader);
			return areaOfStandardDepartment;
		}

		#endregion

		#region Data Access

	    private void Fetch(SafeDataReader reader)
		{
            // Columns are read by name. The department ID becomes ID and the area ID becomes
            // ParentID.
            SetID(reader.GetInt32("DepartmentID"));
            mDepartmentDescription = reader.GetString("DepartmentDescription");
            SetParentID(reader.GetInt32("AreaOfStandardID"));

		    // MarkOld stops a fetched link from being treated as new and inserted again.
		    MarkOld();
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
            // Counts existing rows for the area and department pair. For example, a count of 1
            // means the link already exists, so no second row is inserted.
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountAreaOfStandardDepartments", this.ParentID, this.ID);
            if (count == 0)
            {
                base.DoInsertUpdate(helper, args);
            }
		}

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
            // Deletes by the area and department pair, passed as positional values.
            helper.ExecuteNonQuery(args.Transaction, "DeleteAreaOfStandardDepartmentByPK", this.ParentID, this.ID);
		}

        /// <summary>
        /// Looks up this department's ID in the parent server object's collection, which may load
        /// that collection lazily. Without a parent server object, there is no server copy.
        /// </summary>
        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return ((AreaOfStandard)parentServerObject).
                    AreaOfStandardDepartmentsCollection.ItemByID(ID);
            }
            else
            {
                return null;
            }

        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                // Insert and Modify send the same pair of area and department IDs.
                ArrayList parameters = new ArrayList();

                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@AreaOfStandardID", this.AreaOfStandardID, -1, "Sql"));
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@DepartmentID", this.ID, -1, "Sql"));

                return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
            }
        }

		#endregion

		#region Exists Methods

        /// <summary>
        /// Creates the criteria for this object
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            // The criteria carries only the type, in keeping with the remark below.
            return new Criteria();
        }

        /// <summary>
        /// Child objects will not be added to Criteria as they
        /// represent server state and we do not neccesarily have
        /// this because we are a client side object if we acquire
        /// our parent via a read only cursor
        /// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Criteria() : base(typeof(AreaOfStandardDepartment))
			{					
			}
		}

        #endregion

        #region Async Control Member Overrides
        /// <summary>
        /// Triggered when a save is in progress and an async member needs to
        /// reset itself.
        /// </summary>
        protected override void ReFetch()
        {
        }
        #endregion

        #region IRelationship Members

        public override string FriendlyName
        {
            get { return mDepartmentDescription; }
        }

        public string Description
        {
            get { return DepartmentDescription; }
        }

        public int TargetID
        {
            get { return ID; }
        }

        /// <summary>
        /// SourceID is the area ID and TargetID is the department ID.
        /// </summary>
        public int SourceID
        {
            get { return AreaOfStandardID; }
        }
        #endregion
    }
}
