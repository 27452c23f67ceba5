/*
 * Models the link between a process and a department as a child object identified by the process
 * ID and department ID together. New links come from the internal factories; stored links are read
 * row by row through GetProcessDepartment, which marks them as existing. Saving inserts only when
 * a count finds no row for the pair, and deletion and other non-insert commands pass both IDs.
 * Through IRelationship the process is the source and the department the target.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ProcessDepartment : BacchusBusinessBase, IRelationship
	{
		#region Member variables

		/// <summary>
		/// Department text, filled by the two-argument constructor or by Fetch and empty otherwise.
		/// </summary>
		string mDepartmentDescription = string.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// All constructors pass through here, so each instance is a child saved through its
		/// parent.
		/// </summary>
		ProcessDepartment()
		{
			MarkAsChild();
		}
		ProcessDepartment(int departmentID) : this()
		{
			SetID(departmentID);
		}
		ProcessDepartment(int departmentID, string description) : this(departmentID)
		{
			mDepartmentDescription = description;
		}
		#endregion

		public int ProcessID { get { return ParentID; } }

		#region Public Properties
		[VisibilityAttribute(VisibilityTargets.Server | VisibilityTargets.Client)] 
		public string DepartmentDescription { get { return mDepartmentDescription; } }
		#endregion
		
		#region Public Methods

		public override string ToString()
		{
			// Process 3 with department 8 yields ProcessDepartment/3/8, and GetHashCode hashes
			// that same string.
			return "ProcessDepartment/" + ProcessID.ToString() + "/" + ID.ToString();
		}
		public override int GetHashCode()
		{
			return ("ProcessDepartment/" + ProcessID.ToString() + "/" + ID.ToString()).GetHashCode();
		}
		#endregion

		#region Factory Methods

		internal static ProcessDepartment NewProcessDepartment()
		{
			return new ProcessDepartment();
		}

		internal static ProcessDepartment NewProcessDepartment(int departmentID)
		{
			return new ProcessDepartment(departmentID);
		}
		internal static ProcessDepartment NewProcessDepartment(int departmentID, string description)
		{
			return new ProcessDepartment(departmentID, description);
		}

		internal static ProcessDepartment GetProcessDepartment(SafeDataReader reader)
		{
			ProcessDepartment child = new ProcessDepartment();
			child.Fetch(reader);			
			return child;
		}
		
		void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("DepartmentID"));
			mDepartmentDescription = reader.GetString("DepartmentDescription");
			SetParentID(reader.GetInt32("ProcessID"));
			// Marks the loaded object as stored and unchanged so a later save does not insert it
			// again.
			MarkOld();
		}

		#endregion

		#region Client-Server Update Methods

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args) 
		{
			// A nonzero count means the pair is already stored, so the base insert is skipped and
			// re-saving adds no duplicate.
			int count = (int)helper.ExecuteScalar(args.Transaction, "CountProcessDepartments", ParentID, ID );
			if(count == 0) base.DoInsertUpdate(helper, args);	
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			helper.ExecuteNonQuery(args.Transaction, "DeleteProcessDepartmentByPK", ParentID, ID);
		}

		protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if(parentServerObject != null)
			{
				// Finds the same department by ID in the parent Process's collection; null when no
				// parent is given.
				return (parentServerObject as Process).ProcessDepartmentsCollection.ItemByID(ID);
			}
			return null;
		}

		#endregion

		#region Data Access Methods

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{ 
			// Only inserts use the base parameters; any other update type gets the process and
			// department keys.
			if(updateType == BusinessBaseUpdateType.Insert) return base.GetParametersCollection(updateType);
			ArrayList parameterList = new ArrayList();
			parameterList.Add(ConnectionFactory.GetParameter("@ProcessID", ProcessID, -1, "Sql"));
			parameterList.Add(ConnectionFactory.GetParameter("@DepartmentID", ID, -1, "Sql"));
			return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria();
		}
		/// <summary>
		/// Empty, so a refetch leaves the fields unchanged.
		/// </summary>
		protected override void ReFetch()
		{
		}

		#endregion

		public override string FriendlyName
		{
			get
			{
				return mDepartmentDescription;
			}
		}

		[Serializable()]
		private class Criteria : CriteriaBase
		{	
			public Criteria() : base(typeof(ProcessDepartment)) {}

		}

		#region IRelationship Members

		public string Description
		{
            get { return DepartmentDescription; }
		}

		public int TargetID
		{
			get { return ID; }
		}

		public int SourceID
		{
			get { return ProcessID; }
		}

		#endregion
	}
}
