/*
 * Labels a training event as its title and scheduled date. TrainingEventFriendlyNameFetcher
 * filters TrainingEvent.ID and reads Title and ScheduledDate for both root and leaf, joining them
 * with ' - '. PersonTrainingEventFriendlyNameFetcher reuses all of that. It only passes the base
 * the value GenerateIdSql builds from PersonTrainingEvent, its TrainingEventID path and its ID
 * path, so the event lookup runs on that value rather than on an event id given directly.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class PersonTrainingEventFriendlyNameFetcher : TrainingEventFriendlyNameFetcher
	{
		#region Constructors

		public 	PersonTrainingEventFriendlyNameFetcher(int personTrainingEventId) : 
			base( FriendlyNameFetcher2.GenerateIdSql("PersonTrainingEvent", 
			                                         "PersonTrainingEvent.TrainingEventID", 
			                                         "PersonTrainingEvent.ID", 
			                                         personTrainingEventId)  )
		{
		}			
		#endregion
	}
	
	public class TrainingEventFriendlyNameFetcher : FriendlyNameFetcher2
	{
		protected int mTrainingEventId;
		
		#region Constructors

		public TrainingEventFriendlyNameFetcher(int trainingEventId)
		{
			mTrainingEventId = trainingEventId;
		}
		
		#endregion


		protected override string Context
		{
			get
			{
				return "TrainingEvent";
			}
		}

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				string title = reader.GetString(0);
				System.DateTime scheduledDate = reader.GetDateTime(1);
				// The date is written in the current culture's default DateTime format.
				mRootIdentifier = string.Format("{0} - {1}", title, scheduledDate);
				return;
			}
			// The leaf label is set only while empty, so later leaf rows keep the first value.
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				string title = reader.GetString(0);
				System.DateTime scheduledDate = reader.GetDateTime(1);
				mLeafIdentifier = string.Format("{0} - {1}", title, scheduledDate);
				return;
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateRootFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("TrainingEvent.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mTrainingEventId);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "TrainingEvent.Title", "TrainingEvent.ScheduledDate" }.ToArray();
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
