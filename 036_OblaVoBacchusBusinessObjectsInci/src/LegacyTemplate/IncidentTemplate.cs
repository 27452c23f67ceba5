using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.LegacyTemplate
{
	/// <summary>
	/// A legacy incident template, read only: its stages and their actions, which the wizard
	/// template migrator copies into the current IncidentTemplate with the same ID.
	/// "SelectLegacyIncidentTemplateByPK" returns the stages, then the actions (keyed by
	/// IncidentTemplateStageID), with the columns the current template's stages and actions read.
	/// </summary>
	[Serializable]
	public class IncidentTemplate : BacchusReadOnlyBase
	{
		/// <summary>
		/// Stages are kept in the order the rows arrive.
		/// </summary>
		private ArrayList mStages = new ArrayList();

		public IList Stages
		{
			get { return mStages; }
		}

		public static IncidentTemplate GetIncidentTemplate(int id)
		{
			return (IncidentTemplate)DataPortal.Fetch(new DefaultCriteria(id, typeof(IncidentTemplate)));
		}

		protected override string DBAlias
		{
			get { return "LegacyIncidentTemplate"; }
		}

		protected override void Fetch(int fetchID)
		{
			// The ID is set before reading, so a template with no stage rows still carries it.
			SetID(fetchID);
			using (IDbConnection connection = CreateConnection())
			{
				connection.Open();
				AdoHelper helper = AdoHelper.CreateHelper(Provider);
				using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, FetchSProcName, fetchID)))
				{
					// Stages are keyed by their ID so that the action rows in the second result
					// set can find their stage.
					Hashtable stages = new Hashtable();
					while (reader.Read())
					{
						IncidentTemplateStage stage = new IncidentTemplateStage(reader);
						// If a stage ID repeats, the later stage replaces the earlier one in the
						// map and takes all of its actions. Both stages stay in the list.
						stages[reader.GetInt32("ID")] = stage;
						mStages.Add(stage);
					}
					// Advances to the second result set, which holds the action rows.
					reader.NextResult();
					while (reader.Read())
					{
						IncidentTemplateStage stage = (IncidentTemplateStage)stages[reader.GetInt32("IncidentTemplateStageID")];
						// An action whose stage ID matches no stage is dropped without an error.
						if (stage != null)
							stage.Actions.Add(new IncidentTemplateStageAction(reader));
					}
				}
			}
		}
	}

	[Serializable]
	public class IncidentTemplateStage
	{
		private ArrayList mActions = new ArrayList();

		internal IncidentTemplateStage(SafeDataReader reader)
		{
			OwnerPersonID = reader.GetInt32("OwnerPersonID");
			TargetDuration = reader.GetInt32("TargetDuration");
			StageTypeID = reader.GetInt32("StageTypeID");
			ShowActionsWhenEmpty = reader.GetBoolean("ShowActionsWhenEmpty");
			Details = reader.GetString("Details");
			WorkflowOrder = reader.GetInt32("WorkflowOrder");
			SortOrder = reader.GetInt32("SortOrder");
		}

		public int OwnerPersonID { get; private set; }
		public int TargetDuration { get; private set; }
		public int StageTypeID { get; private set; }
		public bool ShowActionsWhenEmpty { get; private set; }
		public string Details { get; private set; }
		public int WorkflowOrder { get; private set; }
		public int SortOrder { get; private set; }

		public IList Actions
		{
			get { return mActions; }
		}
	}

	[Serializable]
	public class IncidentTemplateStageAction
	{
		internal IncidentTemplateStageAction(SafeDataReader reader)
		{
			Details = reader.GetString("Details");
			OwnerPersonID = reader.GetInt32("OwnerPersonID");
			SortOrder = reader.GetInt32("SortOrder");
			TargetDuration = reader.GetInt32("TargetDuration");
		}

		public string Details { get; private set; }
		public int OwnerPersonID { get; private set; }
		public int SortOrder { get; private set; }
		public int TargetDuration { get; private set; }
	}
}
