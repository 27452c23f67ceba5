/*
 * Labels an occurrence incident template by its Name, filtering OccurrenceIncidentTemplate.ID.
 * Leaf lookups reuse the root filter and field. Several fetchers derive from it: the
 * location-based owner, stage, action and risk assessment fetchers, plus the template action and
 * risk assessment owners. Each passes a template id to its constructor and inherits this root
 * lookup.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class OccurrenceIncidentTemplateFriendlyNameFetcher : FriendlyNameFetcher2
	{
		private int mTemplateID = -1;

		#region Constructor

		public OccurrenceIncidentTemplateFriendlyNameFetcher(int templateID)
		{
			mTemplateID = templateID;
		}			
		#endregion
		
		protected override string Context
		{
			get
			{
				return "OccurrenceIncidentTemplate";
			}
		}

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				mRootIdentifier = reader.GetString(0);
				return;
			}

			// Only the first leaf value is kept; once the label is non-empty, later leaf rows are
			// ignored.
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				mLeafIdentifier = reader.GetString(0);
				return;
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateRootFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("OccurrenceIncidentTemplate.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mTemplateID);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "OccurrenceIncidentTemplate.Name"}.ToArray();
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
