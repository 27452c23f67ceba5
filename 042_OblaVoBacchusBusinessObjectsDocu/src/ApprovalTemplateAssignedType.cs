/*
 * Represents the link between one document type, held in ID, and the approval template that owns
 * it, held in ParentID, together with a display description. New links come from the factory
 * methods. Loaded links are filled from a data reader and marked old, so saving them does not
 * insert again. On insert, the type is first checked on the server inside the same transaction: a
 * missing row or an existing assignment breaks a concurrency rule and raises an exception instead
 * of assigning. Deleting removes the assignment by type ID alone, and the description feeds both
 * FriendlyName and the IAssignedItem members.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="ApprovalTemplateAssignedType"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="ApprovalTemplateAssignedTypesCollection"/> collection.
	/// </remarks>
	
	[Serializable]
	public class ApprovalTemplateAssignedType : BacchusBusinessBase, IAssignedItem
	{
		#region Class member declarations

		#region Public members

		private string mTypeDescription = string.Empty;

		#endregion
			
		#endregion

		#region Constructors
		
		/// <summary>
		/// Every instance is a child object, so it is saved through its owning collection rather
		/// than on its own.
		/// </summary>
		private ApprovalTemplateAssignedType ()
		{ /* Require use of factory method */ 
			
			MarkAsChild();
		}
		
		/// <summary>
		/// The document type ID becomes the object's ID; the parent template ID is not set here.
		/// </summary>
		private ApprovalTemplateAssignedType(int documentTypeID) 
			: this ()
		{
			SetID(documentTypeID);
		}
		
		#endregion	

		#region Business Properties and Methods

		#region Type

		[Visibility(VisibilityTargets.All)]
		public string TypeDescription
		{
			get { return this.mTypeDescription; }
			set { this.mTypeDescription = value; }
		}

		/// <summary>
		/// Derived on each read from TypeDescription via PathUtilities.GetPathLeaf, so it follows
		/// any change to the description.
		/// </summary>
		public string TypeName
		{
			get { return OblaVo.Utilities.PathUtilities.GetPathLeaf(this.TypeDescription); }
		}

		#endregion

		#region Template
		
		public int ApprovalTemplateID
		{
			get { return this.ParentID; }
		}
		#endregion

		/// <summary>
		/// With ParentID 5 and ID 12 this yields "ApprovalTemplateAssignedType/5/12".
		/// </summary>
		public override string ToString() 
		{
		    return "ApprovalTemplateAssignedType" + "/" + this.ParentID.ToString() + "/" + this.ID.ToString();
		}

        /// <summary>
        /// Hashes the same string that ToString builds, so two items with the same template ID and
        /// type ID give equal hash codes.
        /// </summary>
        public override int GetHashCode()
		{
			return ("ApprovalTemplateAssignedType" + "/" + this.ParentID.ToString() + "/" + this.ID.ToString()).GetHashCode();
		}    
		
		#endregion

		#region Factory Methods
		
		internal static ApprovalTemplateAssignedType NewApprovalTemplateAssignedType()
        {
			return new ApprovalTemplateAssignedType();
		}
        
		internal static ApprovalTemplateAssignedType NewApprovalTemplateAssignedType(int documentTypeID)
        {						
			return new ApprovalTemplateAssignedType(documentTypeID);
		}		

		internal static ApprovalTemplateAssignedType GetApprovalTemplateAssignedType(SafeDataReader reader)
        {
			ApprovalTemplateAssignedType obj = new ApprovalTemplateAssignedType();
			obj.Fetch(reader);
			return obj;
		}
			
		#region Data Access

		private void Fetch(SafeDataReader reader)
		{
			
			SetParentID(reader.GetInt32("ApprovalTemplateID"));
			SetID(reader.GetInt32("ID"));
			this.mTypeDescription = reader.GetString("TypeDescription");
			// Marked old after loading so that the object counts as an existing record.
			MarkOld();
		}

		#region DataPortal_Insert

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			int numTemplates;
			
			// The first column of the first row is read as a count of templates already assigned
			// to this type, and the call runs inside the update transaction.
			using ( SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(args.Transaction, "CheckTypeForTemplateID", ID)) )
			{
				// int.MinValue stands for "no row returned", which is treated as the type having
				// been deleted.
				numTemplates = reader.Read() ? reader.GetInt32(0) : int.MinValue;
			}
			
			if (numTemplates == int.MinValue)
				this.BrokenRules.Assert(GetType().Name + "Deleted", string.Format("The item {0} has been deleted by another user", this.FriendlyName), "ObjectConcurrency", true);
			else if (numTemplates > 0)
				this.BrokenRules.Assert(GetType().Name + "Assigned", string.Format("The source {0} has already been assigned a template by another user", this.FriendlyName), "ObjectConcurrency", true);
			
			// IsValid also reflects any other broken rule, so any broken rule stops the assignment
			// and throws.
			if (this.IsValid)
				helper.ExecuteNonQuery(args.Transaction, "AssignTemplateToType", ID, this.ApprovalTemplateID);
			else
				throw new BacchusConcurrencyException();
		}

		#endregion

		#region DataPortal_DeleteSelf


		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Only the type ID is passed, so the assignment is removed regardless of which
			// template holds it.
			helper.ExecuteNonQuery(args.Transaction, "UnassignTemplateFromTypeByTypeID", ID);
		}
		#endregion

		#region Find BO
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				ApprovalTemplate parent = parentServerObject as ApprovalTemplate;
				return parent.ApprovalTemplateAssignedTypesCollection.ItemByID(ID);
			}
			return null;
		}
		#endregion
		#endregion
	
		#endregion  

		#region Criteria

		/// <summary>
		/// This is a method that returns the BO type
		/// </summary>
        protected override CriteriaBase NewCriteria()
        {
			return new Criteria();
        }

        [Serializable]
		private class Criteria : CriteriaBase
		{
            public Criteria() : base(typeof(ApprovalTemplateAssignedType))
            {
                
            }
		}
		#endregion

        #region Data update methods

        protected override void ReFetch()
        {
        }
        #endregion

		#region Name
		public override string FriendlyName
		{
			get
			{
				return this.TypeDescription;
			}
		}
		#endregion

		#region IAssignedItem Members

		public string Description
		{
			get { return this.TypeDescription; }
		}

		public string Name
		{
			get { return this.TypeName; }
		}

		#endregion
	}
}
