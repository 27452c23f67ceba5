/*
 * Describes one approver slot of an approval template: either a person or a group, plus its
 * workflow order, sort order and creator. The person and group IDs exclude each other through
 * their setters, each of which resets the other to -1. IsGroup and DisplayName are derived from
 * whether a group ID is set. Instances are created new with an ID from Session2.NewID, built from
 * a GroupMember, or loaded from a reader and marked old. On save, CheckSimpleRules rejects a
 * person or group already in the parent collection, AssignServerDefaults fills in the creator, and
 * GetParametersCollection supplies the SQL parameters for insert or modify.
 */
using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="ApproverTemplate"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="ApproverTemplatesCollection"/> collection.
	/// </remarks>
	
	[Serializable]
	public class ApproverTemplate : WorkflowItem
	{
		#region Class member declarations

		int mWorkflowOrder = 0;
		int mSortOrder = 0;
		bool mApproverIsArchived = false;
		/// <summary>
		/// -1 marks "no person" and is the value the duplicate rule tests against; -1 in
		/// mApproverGroupID likewise marks "no group" for IsGroup, DisplayName and the group rule.
		/// </summary>
		int mApproverPersonID = -1;
		string mApproverPersonName = string.Empty;
		int mApproverGroupID = -1;
		string mApproverGroupName = string.Empty;
		int mCreatedByPersonID = -1;
		#endregion		

		#region Constructors
		
		/// <summary>
		/// Each instance is a child, saved through its owning collection.
		/// </summary>
		private ApproverTemplate()
		{ /* Require use of factory method */ 
			
			MarkAsChild();
		}
		
		
        private ApproverTemplate(int ID) 
			: this()
		{
			SetID(ID);
		}
		#endregion	

		#region Business Properties and Methods

		#region Template

		public int ApprovalTemplateID
		{
			get { return this.ParentID; }
		}
		#endregion

		/// <summary>
		/// Gets and sets the ApproverPerson value.
		/// </summary>
		public int ApproverPersonID
		{
			get { return mApproverPersonID; }
			// Choosing a person clears any group, and the change is reported only when the value
			// actually differs.
			set
			{
				if (mApproverPersonID != value)
				{
					mApproverPersonID = value;
					mApproverGroupID = -1;
					MarkDirtyNotify("ApproverPersonID", mApproverPersonID, string.Empty);
				}
			}
		}
		

		/// <summary>
		/// Gets and sets the ApproverPerson value.
		/// </summary>
		[Visibility(VisibilityTargets.All)]
		[SystemKeyField("ApproverPersonID")]
		public string ApproverPersonName
		{
			get { return mApproverPersonName; }
			set { mApproverPersonName = value; }
		}

		/// <summary>
		/// Gets and sets whether the approver is archived.
		/// </summary>
		public bool ApproverIsArchived
		{
			get { return mApproverIsArchived; }
			set { mApproverIsArchived = value; }
		}

		/// <summary>
		/// extension
		/// </summary>
		public int ApproverGroupID
		{
			get { return mApproverGroupID; }
			// Choosing a group clears any person; with group 4 set, IsGroup is true and
			// DisplayName returns the group name.
			set
			{
				if (mApproverGroupID != value)
				{
					mApproverGroupID = value;
					mApproverPersonID = -1;
					MarkDirtyNotify("ApproverGroupID", mApproverGroupID, string.Empty);
				}
			}
		}


		/// <summary>
		/// extension
		/// </summary>
		[Visibility(VisibilityTargets.All)]
		[SystemKeyField("ApproverGroupID")]
		public string ApproverGroupName
		{
			get { return mApproverGroupName; }
			set	{ mApproverGroupName = value; }
		}
		
		/// <summary>
		/// extension
		/// </summary>
		public bool IsGroup
		{
			// True exactly when a group ID other than -1 is set; the person ID plays no part.
			get	{ return !(mApproverGroupID == -1); }
		}

		[Visibility(VisibilityTargets.All)]
		public int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
		}

		/// <summary>
		/// Returns false when there is no parent or the parent is not an
		/// ApproverTemplatesCollection, so the rule cannot fire outside such a collection.
		/// </summary>
		private bool IsDuplicateApprover()
		{
			if (Parent != null)
			{
				ApproverTemplatesCollection parent = Parent as ApproverTemplatesCollection;
				if (parent != null)
					return parent.IsApproverDuplicate(this);
			}
			return false;
		}

		private bool IsDuplicateGroup()
		{
			if (Parent != null)
			{
				ApproverTemplatesCollection parent = Parent as ApproverTemplatesCollection;
				if (parent != null)
					return parent.IsGroupDuplicate(this);
			}
			return false;
		}

		public override string DisplayName
		{
			get
			{
				// A set group takes precedence over any person name.
				if (mApproverGroupID != -1)
					return this.mApproverGroupName;
				
				
				return mApproverPersonName;
			}
		}


		[Visibility(VisibilityTargets.All, Internal=true, Category="SortOrder")]
		public override int WorkflowOrder
		{
			get { return mWorkflowOrder; }
			set
			{
				if (mWorkflowOrder != value)
				{
					mWorkflowOrder = value;
					MarkDirtyNotify("WorkflowOrder", mWorkflowOrder, string.Empty);
				}
			}
		}
		
		/// <summary>
		/// extension
		/// </summary>
		[Visibility(VisibilityTargets.All, Internal=true, Category="SortOrder")]
		public override int SortOrder
		{
			get { return mSortOrder; }
			set
			{
				if (mSortOrder != value)
				{ 
					mSortOrder = value;
					MarkDirtyNotify("SortOrder", mSortOrder, string.Empty);
				}
			}
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// For a person, the ID goes through ApproverPersonID, which clears the group and raises a
		/// dirty notification. For a group, the field is written directly, so no notification is
		/// raised and the person ID keeps its initial -1. For example, approverID 7 with isGroup
		/// false gives person 7, group -1 and IsGroup false.
		/// </summary>
		internal static ApproverTemplate NewApproverTemplate(int approverID, bool isGroup)
        {
			ApproverTemplate tmp = new ApproverTemplate(Session2.NewID);
			if (isGroup)
				tmp.mApproverGroupID = approverID;
			else
				tmp.ApproverPersonID = approverID;
			return tmp;
		}
        
		/// <summary>
		/// Fields are written directly, so no dirty notification is raised, and the group ID stays
		/// -1, so the result is always a person entry.
		/// </summary>
		internal static ApproverTemplate NewApproverTemplate(GroupMember member, int workflowOrder, int sortOrder)
        {						
			ApproverTemplate approverTemplate = new ApproverTemplate(Session2.NewID);
			approverTemplate.mApproverPersonID = member.ID;
			approverTemplate.mApproverPersonName = member.GroupMemberName;
			approverTemplate.mWorkflowOrder = workflowOrder;
			approverTemplate.mSortOrder = sortOrder;
			approverTemplate.ApproverIsArchived = member.GroupMemberIsArchived;
			return approverTemplate;
		}		

		internal static ApproverTemplate GetApproverTemplate(SafeDataReader reader)
        {
			ApproverTemplate obj = new ApproverTemplate();
			obj.Fetch(reader);
			return obj;
		}
		
		#region Data Access

		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("ApprovalTemplateID"));
			mApproverPersonID = reader.GetInt32("ApproverPersonID");
			mApproverPersonName = reader.GetString("ApproverPersonName");
			mApproverIsArchived = reader.GetBoolean("ApproverPersonIsArchived");
			mApproverGroupID = reader.GetInt32("ApproverGroupID");
			mApproverGroupName = reader.GetString("ApproverGroupName");
			mWorkflowOrder = reader.GetInt32("WorkflowOrder");
			mSortOrder = reader.GetInt32("SortOrder");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // Copies 8 bytes of the Version column into VersionString, starting at offset 0.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
			MarkOld();
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				ApprovalTemplate parent = parentServerObject as ApprovalTemplate;
                return parent.ApproverTemplatesCollection.ItemByID(ID);
                
			}
			return null;
		}

		/// <summary>
		/// Copies the client-editable values from dbObj into this object and leaves the archived
		/// flag, creator and version as they are. Fields are set directly, bypassing the setters,
		/// so person and group are copied as stored and are not reset against each other.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// update specifics in DB because of possible server-side updates
			ApproverTemplate dbObject = dbObj as ApproverTemplate;
			if (dbObject != null)
			{
				// client-side updateable fields, others are server-side changes not yet known on client
				mApproverPersonID = dbObject.ApproverPersonID;
				mApproverPersonName = dbObject.ApproverPersonName;
				mApproverGroupID = dbObject.ApproverGroupID;
				mApproverGroupName = dbObject.ApproverGroupName;
				mWorkflowOrder = dbObject.WorkflowOrder;
				mSortOrder = dbObject.SortOrder;
			}		
		}
		#endregion
	
		#region DataPortal_Insert/Update

		protected override void CheckSimpleRules()
		{
			// The rule names start with the item's ID so that each approver in the collection has
			// its own rule. A rule is broken only when its ID is set and the parent reports a
			// duplicate.
			this.BrokenRules.Assert(string.Format("{0}ApproverNotUnique", ID), "The specified approver has already been added to this approval template", "ApproverPersonID", (mApproverPersonID != -1 && IsDuplicateApprover()));
			this.BrokenRules.Assert(string.Format("{0}GroupNotUnique", ID), "The specified group has already been added to this approval template", "ApproverGroupID", (mApproverGroupID != -1 && IsDuplicateGroup()));
			base.CheckSimpleRules();
		}

		protected override void AssignServerDefaults()
		{
			// Only a still-unset creator is filled, so loaded records keep the creator they were
			// saved with.
			if (mCreatedByPersonID == -1)
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
		}


		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// A delete uses the base class parameters unchanged.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);
            
			ArrayList parameters = new ArrayList();
			// Modify adds @ID first and insert adds @CreatedByPersonID last, so both send six
			// parameters. A modify sends @ID, @ApprovalTemplateID, @ApproverPersonID,
			// @ApproverGroupID, @WorkflowOrder and @SortOrder.
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
			}
			// The template ID sent here is taken from ParentID.
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ApprovalTemplateID", ApprovalTemplateID, -1, "Sql"));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ApproverPersonID", mApproverPersonID, -1, "Sql"));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ApproverGroupID", mApproverGroupID, -1, "Sql"));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@WorkflowOrder", mWorkflowOrder, -1, "Sql"));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql"));
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
			}
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}
		#endregion
	
		#endregion

		#region Workflow properties

		public override string FriendlyName
		{
			get
			{
				return "Approver Template";
			}
		}
		#endregion

		#region Data update methods

		protected override void ReFetch()
        {
        }
        #endregion

		#region Criteria

		/// <summary>
		/// Resolve the criteria object here.
		/// </summary>
        protected override CriteriaBase NewCriteria()
        {
			return null;
        }
		#endregion
	}
}
