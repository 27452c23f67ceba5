/*
 * Labels an incident template by its Name, filtering IncidentTemplate.ID on the stored id. Leaf
 * lookups reuse the root filter and field. The template stage and template action fetchers derive
 * from it, pass the template id they obtain to its constructor, and inherit this root lookup.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class IncidentTemplateFriendlyNameFetcher : FriendlyNameFetcher2
	{
		/// <summary>
		/// The -1 initializer is always replaced, since the only constructor assigns templateID.
		/// </summary>
		private readonly int mTemplateID = -1;

		#region Constructors

		public IncidentTemplateFriendlyNameFetcher(int templateID)
		{
			mTemplateID = templateID;
		}			
		#endregion

		protected override string Context
		{
			get
			{
				return "IncidentTemplate";
			}
		}

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				mRootIdentifier = reader.GetString(0);
				return;
			}

			// The leaf label is set only while empty; once it is filled, later leaf rows leave it
			// unchanged.
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				mLeafIdentifier = reader.GetString(0);
				return;
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateRootFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("IncidentTemplate.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mTemplateID);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "IncidentTemplate.Name"}.ToArray();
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
