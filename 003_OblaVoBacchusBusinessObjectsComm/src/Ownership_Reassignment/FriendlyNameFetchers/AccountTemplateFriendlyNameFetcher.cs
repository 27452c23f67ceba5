/*
 * Gives an account template a fixed explanatory label for ownership reassignment. The root filter
 * matches AccountTemplate.ID to the stored record id and asks for the full name of the catch-all
 * recipient user. The leaf filter and fields reuse the root ones. ReadResults sets both
 * identifiers to one fixed sentence and reads nothing from the reader, so every record gets the
 * same label.
 */
using System;
using System.Data;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class AccountTemplateFriendlyNameFetcher : FriendlyNameFetcher2
	{
		/// <summary>
		/// Id of the account template, set once by the constructor and used by both filters.
		/// </summary>
		private int mRecordID;

		#region Constructor

		public AccountTemplateFriendlyNameFetcher(int recordID)
		{
			mRecordID = recordID;
		}

		#endregion

		protected override string Context
		{
			get
			{
				return "AccountTemplate";
			}
		}

		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			mRootIdentifier = "You will receive all actions and messages for occurrences whose actions have not been targeted in the occurrence routes created.";
			mLeafIdentifier = "You will receive all actions and messages for occurrences whose actions have not been targeted in the occurrence routes created.";
		}

		protected override Condition CreateRootFilter()
		{
			return new SimpleCondition("AccountTemplate.ID", 
			                           Operator.Equal, 
			                           mRecordID);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "AccountTemplate.OccurrenceRoutingCatchAllRecipientUserID.FullName" }.ToArray();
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
