/*
 * Holds the approvers attached to an approval template as a child collection, where each entry
 * names either a single person or a group. Every AddNewApproverTemplate overload ends in
 * Add(ApproverTemplate), which skips a person or group already listed. Loading builds a Criteria
 * from the parent's ID and an expand flag. DataPortal_Fetch unpacks it and reads the rows; with
 * expansion on, each group row becomes one template per member, and sort orders are renumbered
 * within each workflow step. After loading, a checksum is recorded, and CheckConcurrency later
 * compares it with the server copy's checksum.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class ApproverTemplatesCollection : WorkflowItemsCollection
	{
		#region Collection

		public ApproverTemplate this[int index]
		{
			get
			{ return List[index] as ApproverTemplate; }
		}

		/// <summary>
		/// Recreates each template from the other collection as a new template with the same
		/// approver, workflow order, sort order and archived flag, instead of sharing the original
		/// objects.
		/// </summary>
		public void Add(ApproverTemplatesCollection existingTemplates)
		{
			foreach (ApproverTemplate template in existingTemplates)
			{
				ApproverTemplate newTemplate = null;
				if (template.IsGroup)
				{
					newTemplate = AddNewApproverTemplate(template.ApproverGroupID, template.ApproverGroupName, true);
				}
				else
				{
					newTemplate = AddNewApproverTemplate(template.ApproverPersonID,  template.ApproverPersonName);
				}
				newTemplate.WorkflowOrder = template.WorkflowOrder;
				newTemplate.SortOrder = template.SortOrder;
				newTemplate.ApproverIsArchived = template.ApproverIsArchived;
			}
		}

		/// <summary>
		/// A group counts as a duplicate when its ApproverGroupID is already listed, and a person
		/// when its ApproverPersonID is. A duplicate is dropped silently: adding person 7 when
		/// person 7 is present leaves the count unchanged.
		/// </summary>
		public void Add(ApproverTemplate template)
		{
			// check for duplicates
			bool dupe = false;
			foreach (ApproverTemplate existing in List)
			{
				if (template.IsGroup && template.ApproverGroupID == existing.ApproverGroupID)
				{
					dupe = true;
					break;
				}
				else if (!template.IsGroup && template.ApproverPersonID == existing.ApproverPersonID)
				{
					dupe = true;
					break;
				}
			}
			if (!dupe)
			{
				base.Add(template);
			}
		}

		/// <summary>
		/// Creates a person entry with approver ID -1 and an empty name.
		/// </summary>
		public ApproverTemplate AddNewApproverTemplate()
		{
			return AddNewApproverTemplate(-1, string.Empty);
		}

		public ApproverTemplate AddNewApproverTemplate(int approverID)
		{
			return AddNewApproverTemplate(approverID, string.Empty);
		}

		public ApproverTemplate AddNewApproverTemplate(int approverID, string approverName)
		{
			return AddNewApproverTemplate(approverID, approverName, false);
		}

		/// <summary>
		/// The name is stored as the group name or the person name, according to isGroup.
		/// </summary>
		public ApproverTemplate AddNewApproverTemplate(int approverID, string approverName, bool isGroup)
		{
			ApproverTemplate template = ApproverTemplate.NewApproverTemplate(approverID, isGroup);
			if (isGroup)
			{
				template.ApproverGroupName = approverName;
			}
			else
			{
				template.ApproverPersonName = approverName;
			}
			Add(template);
			return template;
		}

		public ApproverTemplate AddNewApproverTemplate(ROPerson person)
		{
			ApproverTemplate template = ApproverTemplate.NewApproverTemplate(person.ID, false);
			template.ApproverPersonName = person.FullName;
			Add(template);
			return template;
		}

		/// <summary>
		/// Matching uses ApproverTemplate.Equals, not the person and group ID checks that Add uses.
		/// </summary>
		public bool Contains(ApproverTemplate item)
		{
			foreach (ApproverTemplate template in List)
			{
				if (template.Equals(item))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same search, but over deletedList, the removed items the collection keeps.
		/// </summary>
		public bool ContainsDeleted(ApproverTemplate item)
		{
			foreach (ApproverTemplate template in deletedList)
			{
				if (template.Equals(item))
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Private, so instances come only from the factory methods. It is marked as a child so
		/// that it is handled as part of its parent.
		/// </summary>
		private ApproverTemplatesCollection()
		{
			// limit availability to the DataPortal
			this.AllowSort = true;
			this.AllowEdit = true;
			MarkAsChild();
		}
		#endregion

		#region business methods

		/// <summary>
		/// The ID comparison stops a template from matching itself. Only another entry with the
		/// same ApproverPersonID counts as a duplicate.
		/// </summary>
		internal bool IsApproverDuplicate(ApproverTemplate approverToCheck)
		{
			foreach (ApproverTemplate template in List)
			{
				if (template.ID != approverToCheck.ID)
				{
					if (template.ApproverPersonID == approverToCheck.ApproverPersonID)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same as IsApproverDuplicate, but compares ApproverGroupID.
		/// </summary>
		internal bool IsGroupDuplicate(ApproverTemplate groupToCheck)
		{
			foreach (ApproverTemplate template in List)
			{
				if (template.ID != groupToCheck.ID)
				{
					if (template.ApproverGroupID == groupToCheck.ApproverGroupID)
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion

		#region factory methods

		internal static ApproverTemplatesCollection NewApproverTemplatesCollection()
		{
			return new ApproverTemplatesCollection();
		}

		/// <summary>
		/// expandGroups decides whether group rows are replaced by their members during the fetch.
		/// </summary>
		internal static ApproverTemplatesCollection GetApproverTemplatesCollection(ApprovalTemplate parent, bool expandGroups)
		{
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new Criteria(parent.ID, expandGroups)) as ApproverTemplatesCollection;
		}

		#endregion

		#region DataPortal connections

		#region fetch

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;
			public bool mExpandGroups;
			public Criteria(int parentID, bool expandGroups) : base(typeof(ApproverTemplatesCollection))
			{
				mParentID = parentID;
				mExpandGroups = expandGroups;
			}
		}

		protected override void DataPortal_Fetch(Object criteria)
		{
			Criteria taskCriteria = criteria as Criteria;
			Fetch(taskCriteria.mParentID, taskCriteria.mExpandGroups);
		}

		private void Fetch(ApprovalTemplate parent, bool expandGroups)
		{
			Fetch(parent.ID, expandGroups);
		}

		private void Fetch(int parentID, bool expandGroups)
		{
			using (IDbConnection connection = CreateConnection())
			{
				// open connection
				connection.Open();
				try
				{
					// create command object
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					// fill the business child collection
					using (SafeDataReader reader = new SafeDataReader
						(helper.ExecuteReader
						(connection,
						"SelectApproverTemplatesByApprovalTemplateIDOnApprovalTemplateID",
						new object[] { parentID })))
					{
						// After all rows are read, the checksum is recorded for use by
						// CheckConcurrency.
						try
						{
							int currWorkflow = 0;
							int currSort = 0;
							// iterate through the data
							while (reader.Read())
							{
								// Without expansion, rows are added exactly as stored. With it,
								// currWorkflow and currSort keep sort orders unique within a step.
								// Trace for person (W1,S1), a two-member group (W1), then person
								// (W1,S2): the first person sets currSort to 1, the group members
								// get 2 and 3, and the last person becomes 4.
								if (expandGroups)
								{
									// check the the ApproverTemplate is a group or a person
									if (reader.GetInt32("ApproverGroupID") != -1)
									{
										// add the members of this group as ApproverTemplates
										AddGroup(reader, ref currWorkflow, ref currSort);
									}
									else
									{
										ApproverTemplate child = ApproverTemplate.GetApproverTemplate(reader);
										// A person who opens a later workflow step keeps its
										// stored SortOrder, and that value seeds the counter.
										// Otherwise the person is numbered after the entries
										// already placed in the current step.
										if (child.WorkflowOrder > currWorkflow)
										{
											currWorkflow = child.WorkflowOrder;
											// incrementing currWorkflow gives us a new Work Flow Order - reset SortOrder
											currSort = child.SortOrder;
										}
										else
										{
											// increment the SortOrder to provide uniqueness
											child.SortOrder = ++currSort;
										}

										List.Add(child);
									}
								}
								else
									List.Add(ApproverTemplate.GetApproverTemplate(reader));
							}
							 
							// if a data source is being tracked, record its check sum
							CalculateChecksum();
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					connection.Close();
				}
			}
		}

		/// <summary>
		/// When the group's WorkflowOrder opens a new step, currSort restarts at 0, so the members
		/// are numbered from 1. A group with no members adds nothing, but it can still advance
		/// currWorkflow.
		/// </summary>
		private void AddGroup(SafeDataReader reader, ref int currWorkflow, ref int currSort)
		{
			Group group = Group.GetGroup(reader.GetInt32("ApproverGroupID"));
			// return to the last Work flow order
			int workflow = reader.GetInt32("WorkflowOrder");
			if (currWorkflow < workflow)
			{
				// incrementing currWorkflow gives us a new Work Flow Order
				currWorkflow = workflow;
				// reset SortOrder
				currSort = 0;
			}

			foreach (GroupMember member in group.GroupMembersCollection)
			{
				List.Add(ApproverTemplate.NewApproverTemplate(member, currWorkflow, ++currSort));
			}
		}

		#endregion

		#endregion

		#region validation
		/// <summary>
		/// If the server copy is missing or is not this type, nothing is checked. A checksum
		/// mismatch records a concurrency error on the parent ApprovalTemplate.
		/// </summary>
		protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
		{
			ApproverTemplatesCollection coll = serverCollection as ApproverTemplatesCollection;
			if (coll != null)
			{
				if (coll.mChecksum != this.mChecksum)
				{
					((ApprovalTemplate)parentObject).SetApproversConcurrencyError();
				}
			}
		}

		/// <summary>
		/// Returns null when there is no server-side parent.
		/// </summary>
		protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
				return ((ApprovalTemplate)parentServerObject).ApproverTemplatesCollection;
			else
				return null;
		}

		#endregion
	}
}
