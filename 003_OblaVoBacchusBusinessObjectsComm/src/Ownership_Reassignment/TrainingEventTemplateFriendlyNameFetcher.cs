/*
 * Labels a training event template by its Title, filtering TrainingEventTemplate.ID on the stored
 * id. Root and leaf share the filter and field. The leaf branch copies the root label instead of
 * reading its own row.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class TrainingEventTemplateFriendlyNameFetcher : FriendlyNameFetcher2
	{
		protected int mTrainingEventId;
		
		#region Constructor
		
		public TrainingEventTemplateFriendlyNameFetcher(int trainingEventId)
		{
			mTrainingEventId = trainingEventId;
		}
		
		#endregion

		protected override string Context
		{
			get
			{
				return "TrainingEventTemplate";
			}
		}

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				mRootIdentifier = reader.GetString(0);
				return;
			}
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				// If the root label is still null, the leaf stays null, so the empty check lets a
				// later leaf call copy it again. Once the root is set, the leaf matches it.
				mLeafIdentifier = mRootIdentifier;
				return;
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateRootFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("TrainingEventTemplate.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mTrainingEventId);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "TrainingEventTemplate.Title" }.ToArray();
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
