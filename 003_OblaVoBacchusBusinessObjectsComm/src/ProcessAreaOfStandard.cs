/*
 * Models the link between one process and one area of standard as a child object keyed by the pair
 * of process ID and area ID. Links are built by the internal factories or loaded row by row
 * through GetProcessAreaOfStandard, which marks them as stored. On save an insert runs only when a
 * count finds no row for the pair, while deletes and other non-insert commands use both IDs. The
 * IRelationship members expose the process as source and the area as target.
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
	public class ProcessAreaOfStandard : BacchusBusinessBase, IRelationship
	{
		#region Member variables

		string mAreaOfStandardDescription = string.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// Each other constructor chains here, so every instance is marked as a child that is saved
		/// through its parent.
		/// </summary>
		ProcessAreaOfStandard()
		{
			MarkAsChild();
		}
		ProcessAreaOfStandard(int areaOfStandardID) : this()
		{
			SetID(areaOfStandardID);
		}
		ProcessAreaOfStandard(int areaOfStandardID, string description) : this(areaOfStandardID)
		{
			mAreaOfStandardDescription = description;
		}
		#endregion

		public int ProcessID { get { return ParentID; } }

		#region Public Properties
		[VisibilityAttribute(VisibilityTargets.Server | VisibilityTargets.Client)] 
		public string AreaOfStandardDescription { get { return mAreaOfStandardDescription; } }
		#endregion
		
		#region Public Methods

		public override string ToString()
		{
			// For process 5 and area 12 this gives ProcessAreaOfStandard/5/12, and GetHashCode
			// hashes the same string.
			return "ProcessAreaOfStandard/" + ProcessID.ToString() + "/" + ID.ToString();
		}
		public override int GetHashCode()
		{
			return ("ProcessAreaOfStandard/" + ProcessID.ToString() + "/" + ID.ToString()).GetHashCode();
		}
		#endregion

		#region Factory Methods

		internal static ProcessAreaOfStandard NewProcessAreaOfStandard()
		{
			return new ProcessAreaOfStandard();
		}

		internal static ProcessAreaOfStandard NewProcessAreaOfStandard(int areaOfStandardID)
		{
			return new ProcessAreaOfStandard(areaOfStandardID);
		}
		internal static ProcessAreaOfStandard NewProcessAreaOfStandard(int areaOfStandardID, string description)
		{
			return new ProcessAreaOfStandard(areaOfStandardID, description);
		}

		internal static ProcessAreaOfStandard GetProcessAreaOfStandard(SafeDataReader reader)
		{
			ProcessAreaOfStandard child = new ProcessAreaOfStandard();
			child.Fetch(reader);			
			return child;
		}
		
		/// <summary>
		/// MarkOld after reading the row flags the object as already stored, so the next save does
		/// not treat it as new.
		/// </summary>
		void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("AreaOfStandardID"));
			mAreaOfStandardDescription = reader.GetString("AreaOfStandardDescription");
			SetParentID(reader.GetInt32("ProcessID"));
			MarkOld();
		}

		#endregion

		#region Client-Server Update Methods

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args) 
		{
			// If process 5 is already linked to area 12 the count is 1 and no insert runs, so
			// saving twice adds no second row.
			int count = (int)helper.ExecuteScalar(args.Transaction, "CountProcessAreaOfStandards", ParentID, ID );
			if(count == 0) base.DoInsertUpdate(helper, args);	
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			helper.ExecuteNonQuery(args.Transaction, "DeleteProcessAreaOfStandardByPK", ParentID, ID);
		}

		/// <summary>
		/// Looks up the counterpart by ID in the parent's area collection; the parent is cast to
		/// Process, and with no parent the result is null.
		/// </summary>
		protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if(parentServerObject != null)
			{
				return (parentServerObject as Process).ProcessAreaOfStandardsCollection.ItemByID(ID);
			}
			return null;
		}

		#endregion

		#region Data Access Methods

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{ 
			// Inserts keep the base parameters; every other update type gets only the two key
			// parameters built below.
			if(updateType == BusinessBaseUpdateType.Insert) return base.GetParametersCollection(updateType);
			ArrayList parameterList = new ArrayList();
			parameterList.Add(ConnectionFactory.GetParameter("@ProcessID", ProcessID, -1, "Sql"));
			parameterList.Add(ConnectionFactory.GetParameter("@AreaOfStandardID", ID, -1, "Sql"));
			return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria();
		}
		protected override void ReFetch()
		{
		}

		#endregion

		public override string FriendlyName
		{
			get
			{
				return mAreaOfStandardDescription;
			}
		}

		[Serializable()]
		private class Criteria : CriteriaBase
		{	
			public Criteria() : base(typeof(ProcessAreaOfStandard)) {}

		}

		#region IRelationship Members

		public string Description
		{
			get { return AreaOfStandardDescription; }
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
