/*
 * Labels a group by its name. Root and leaf lookups share one filter on Group.ID and one field,
 * Group.Name, so both identifiers come from column 0 of their row. ReadResults always overwrites
 * the root label, but writes the leaf label only while it is null or empty, so a repeated leaf
 * call keeps the first value.
 */
using System;
using System.Data;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class GroupFriendlyNameFetcher : FriendlyNameFetcher2
	{
		private int mID;

		#region Constructor
		
		public GroupFriendlyNameFetcher(int groupID)
		{
			mID = groupID;
		}
		
		#endregion

		protected override string Context
		{
			get
			{
				return "Group";
			}
		}

		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				mRootIdentifier = reader.GetString(0);
				return;
			}
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier))
			{
				mLeafIdentifier = reader.GetString(0);
				return;
			}
		}

		protected override Condition CreateRootFilter()
		{
			return new SimpleCondition("Group.ID", 
			                           Operator.Equals, 
			                           mID);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "Group.Name" }.ToArray();
		}

		protected override Condition CreateLeafFilter()
		{
			return CreateRootFilter();
		}

		protected override string[] CreateLeafFields()
		{
			return CreateRootFields();
		}
	}
}
