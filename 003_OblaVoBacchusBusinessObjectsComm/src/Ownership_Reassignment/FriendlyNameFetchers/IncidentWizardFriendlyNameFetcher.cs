/*
 * Builds a label for an incident wizard from the wizard field definition default value, matching
 * WizardTemplate.ID to the stored id. Context is Incident. Root and leaf share that filter and
 * field, so both labels are column 0 of their rows.
 */
using System.Collections.Generic;
using System.Data;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class IncidentWizardFriendlyNameFetcher : FriendlyNameFetcher2
	{
		/// <summary>
		/// Wizard template id used by both filters.
		/// </summary>
		protected int mWizardTemplateId;

		public IncidentWizardFriendlyNameFetcher(int incidentWizardTemplateId)
		{
			mWizardTemplateId = incidentWizardTemplateId;
		}

		protected override string Context
		{
			get
			{
				return "Incident";
			}
		}

		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			if (identifierType == IdentifierType.Root)
			{
				mRootIdentifier = reader.GetString(0);
				return;
			}
			// The leaf label is written once; a later leaf row leaves a non-empty label in place.
			if (identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier))
			{
				mLeafIdentifier = reader.GetString(0);
				return;
			}
		}

		protected override Condition CreateRootFilter()
		{
			return new SimpleCondition("WizardTemplate.ID",
				Operator.Equals,
				mWizardTemplateId);
		}

		protected override string[] CreateRootFields()
		{
			return new List<string> { "WizardFieldDefinition.DefaultValue" }.ToArray();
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
