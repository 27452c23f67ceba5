/*
 * A child link between an OtherSubject, held as ParentID, and an area of standard, held as ID,
 * with the area description kept for display. Instances come from the factories or from a reader
 * row; reading a row sets both IDs and the description and marks the object old. Insert and update
 * first count matching links and skip the base write when one already exists. Delete removes the
 * link by parent ID and ID. IRelationship exposes the OtherSubject as the source and the area of
 * standard as the target.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using OblaVo.Bacchus.DataAccess;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for OtherSubjectAreaOfStandard.cs
	/// </summary>
	[Serializable()]
	public class OtherSubjectAreaOfStandard : BacchusBusinessBase, IRelationship
	{		
		#region Attributes

		/// <summary>
		/// Only set from a reader row or the three-argument factory, otherwise empty.
		/// </summary>
		private string mAreaOfStandardDescription = string.Empty;
		#endregion

		#region Public Properties
		
		/// <summary>
		/// The owning OtherSubject's ID is stored as ParentID.
		/// </summary>
		public int OtherSubjectID
		{
			get { return ParentID; }
		}
		
		[Visibility(VisibilityTargets.ReadOnly)]
		public string AreaOfStandardDescription
		{
			get { return mAreaOfStandardDescription; }
		}


		#endregion

		#region Private Constructors

		/// <summary>
		/// Every construction path runs this, so every instance is marked as a child.
		/// </summary>
		private OtherSubjectAreaOfStandard()
		{ 
			MarkAsChild();
		}

		private OtherSubjectAreaOfStandard(int areaOfStandardID)
			: this()
		{
			SetID(areaOfStandardID);
		}

		private OtherSubjectAreaOfStandard(int areaOfStandardID, string description)
			: this(areaOfStandardID)
		{
			mAreaOfStandardDescription = description;
		}
		#endregion

		#region String, Equals and GetHashCode Methods

		/// <summary>
		/// For example, parent 12 and ID 7 give "OtherSubjectAreaOfStandard/12/7".
		/// </summary>
		public override string ToString()
		{				
			return "OtherSubjectAreaOfStandard/" + OtherSubjectID.ToString() + "/" + ID.ToString();
		}

		/// <summary>
		/// Hashes the ToString text, so two links with the same parent and area give the same hash.
		/// </summary>
		public override int GetHashCode()
		{			
			return ("OtherSubjectAreaOfStandard/" + OtherSubjectID.ToString() + "/" + ID.ToString()).GetHashCode();
		}

		#endregion

		#region Factory Methods

		internal static OtherSubjectAreaOfStandard NewOtherSubjectAreaOfStandard()
		{
			return new OtherSubjectAreaOfStandard();
		}

		internal static OtherSubjectAreaOfStandard NewOtherSubjectAreaOfStandard(int areaOfStandardID)
		{
			return new OtherSubjectAreaOfStandard(areaOfStandardID);
		}

		internal static OtherSubjectAreaOfStandard NewOtherSubjectAreaOfStandard(int areaOfStandardID, string description)
		{
			return new OtherSubjectAreaOfStandard(areaOfStandardID, description);
		}

		internal static OtherSubjectAreaOfStandard GetOtherSubjectAreaOfStandard(SafeDataReader reader)
		{
			OtherSubjectAreaOfStandard tmp = new OtherSubjectAreaOfStandard();
			tmp.Fetch(reader);

			return tmp;
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Column values set both IDs; MarkOld flags the object as already stored.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("AreaOfStandardID"));
						
			mAreaOfStandardDescription = reader.GetString("AreaOfStandardDescription");

			SetParentID(reader.GetInt32("OtherSubjectID"));

			MarkOld();
		}

		/// <summary>
		/// Guards against duplicates: if CountOtherSubjectAreaOfStandards finds a row for this
		/// parent and area, the write is skipped. The count runs in the same transaction.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			int existingAreaOfStandards = ((int) helper.ExecuteScalar(args.Transaction, "CountOtherSubjectAreaOfStandards",
				ParentID, ID));

			if(existingAreaOfStandards == 0)
			{
				base.DoInsertUpdate (helper, args);
			}
		}

		/// <summary>
		/// The parent ID is taken from args.Parent, not from ParentID.
		/// </summary>
		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			helper.ExecuteNonQuery(args.Transaction, "DeleteOtherSubjectAreaOfStandardByPK", 
				args.Parent.ID, ID);
		}
		
		/// <summary>
		/// Finds the matching link in the parent's collection by ID; reading that property may
		/// lazy-load the collection first.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if(parentServerObject != null)
			{
				return (parentServerObject as OtherSubject).OtherSubjectAreaOfStandardsCollection.ItemByID(ID);
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region Data Persisting Method over-rides

		/// <summary>
		/// Delete keeps the base parameters; insert and update send only the two link IDs.
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if(updateType == BusinessBaseUpdateType.Delete)
			{
				//use the default parameters
				return base.GetParametersCollection(updateType);
			}
				
			ArrayList parValues = new ArrayList();

			//add custom parameters
			parValues.Add(ConnectionFactory.GetParameter("@OtherSubjectID", 
				OtherSubjectID, -1, "Sql"));

			parValues.Add(ConnectionFactory.GetParameter("@AreaOfStandardID", 
				ID, -1, "Sql"));

			return (IDataParameter[]) parValues.ToArray(typeof(IDataParameter));
		}

		#endregion

		#region Criteria Implementation
		
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria();
		}

		[Serializable()]
		class Criteria : CriteriaBase
		{
			public Criteria() : base(typeof(OtherSubjectAreaOfStandard))
			{}
		}

		#endregion

		protected override void ReFetch()
		{}

		#region IBacchusItem Members

		/// <summary>
		/// The display name is just the area description.
		/// </summary>
		public override string FriendlyName
		{
			get
			{
				return mAreaOfStandardDescription;
			}
		}

		#endregion

		#region IRelationship Members

		public string Description
		{
			get
			{
				return AreaOfStandardDescription;
			}
		}

		/// <summary>
		/// For IRelationship the target is the area of standard and the source is the OtherSubject.
		/// </summary>
		public int TargetID
		{
			get
			{
				return ID;
			}
		}

		public int SourceID
		{
			get
			{
				return OtherSubjectID;
			}
		}

		#endregion
	}
}
