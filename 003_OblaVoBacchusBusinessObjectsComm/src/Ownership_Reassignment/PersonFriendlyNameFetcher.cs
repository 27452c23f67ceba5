/*
 * Labels a person by full name. Root and leaf share one filter on Person.ID and the single field
 * Person.FullName, so each label is column 0 of its row, and the leaf label is kept once set.
 * PersonReviewFriendlyNameFetcher and PersonDirectReportsFriendlyNameFetcher derive from it, pass
 * a person id to its constructor and override the leaf handling.
 */
using System;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class PersonFriendlyNameFetcher : FriendlyNameFetcher2
	{
		/// <summary>
		/// Person id used by both filters.
		/// </summary>
		protected int mPersonId;

		#region Constructor
		
		public PersonFriendlyNameFetcher(int personId)
		{
			mPersonId = personId;
		}
		
		#endregion
		
		protected override string Context
		{
			get
			{
				return "Person";
			}
		}

		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				mRootIdentifier = reader.GetString(0);
				return;
			}
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				mLeafIdentifier = reader.GetString(0);
				return;
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateRootFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("Person.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mPersonId);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "Person.FullName" }.ToArray();
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return CreateRootFilter();
		}

		protected override string[] CreateLeafFields()
		{
			return CreateRootFields();
		}
	}
}
