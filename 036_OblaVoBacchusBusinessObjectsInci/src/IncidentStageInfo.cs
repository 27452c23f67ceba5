/*
 * Holds a read-only view of one incident stage, built from one row of a query whose columns
 * GetSelectProperties lists. Fetch reads that row by position, counts the stage's action records,
 * and runs stored procedures that decide whether the stage can be started, closed or reopened. It
 * hands over to the base fetch only after all of that. Closed, WorkflowStatus, CanCloseStage and
 * ReactionTime are derived from those loaded values. Actions are loaded lazily by LoadActions.
 * When an "Updated" notification arrives from the owning Incident, the fields are refreshed from
 * the in-memory stage instead of the database, and "EndUpdate" is raised.
 */
#region Using Directives

using System;
using System.Data;
using System.Text;
using CSLA;
using CSLA.Data;
using Observer;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;

using OblaVo.QueryBuilder;
#endregion

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable]
	public class IncidentStageInfo : BacchusReadOnlyBase
	{

		#region Constant data
		#endregion

		#region Attributes

		private SmartDate mIncidentStageTargetDate = new SmartDate(true);
		private SmartDate mIncidentStageClosedDate = new SmartDate(true);
		private SmartDate mIncidentTargetDate = new SmartDate(true);
		/// <summary>
		/// -1 marks "no person"; Closed depends on mClosedByPersonID differing from it.
		/// </summary>
		private int mOwnerPersonID = -1;
		private string mOwnerPersonName = String.Empty;
		private int mClosedByPersonID = -1;
		private string mClosedByPersonName = String.Empty;
		private decimal mCostOfStage = 0;
		/// <summary>
		/// Stays int.MinValue until Fetch, ApplyValues or a channel refresh assigns it.
		/// </summary>
		private int mTimeForStage = int.MinValue;
		//Count of loaded actions for this stage
		public int mActionsCount = 0;
		/// <summary>
		/// Set from the first result set of CalculateCanCloseStage and from channel updates; it is
		/// consulted only when the stage has no loaded actions to inspect.
		/// </summary>
		private bool mCanCloseStage = false;
		/// <summary>
		/// Set from the second result set of CalculateCanCloseStage; it gates CanCloseStage and
		/// chooses Open over Pending in WorkflowStatus.
		/// </summary>
		private bool mCanStartStage = false;
		#endregion
		
		#region Properties
	
		/// <summary>
		/// Starts as the empty list made in the constructor; LoadActions replaces it once with the
		/// stage's real actions.
		/// </summary>
		public IncidentStageChildActionInfoList IncidentStageChildActions
		{
			get;
			private set;
		}

		public int OwnerPersonID
		{
			get
			{
				return mOwnerPersonID;
			}
		}

		public string OwnerPersonName
		{
			get
			{
				return mOwnerPersonName;
			}
		}

		public int ClosedByPersonID
		{
			get
			{
				return mClosedByPersonID;
			}
		}


		public string ClosedByPersonName
		{
			get
			{
				return mClosedByPersonName;
			}
		}

		public decimal CostOfStage
		{
			get
			{
				return mCostOfStage;
			}
		}

		public int TimeForStage
		{
			get
			{
				return mTimeForStage;
			}
		}

		public string IncidentSourceTypeName
		{
			get;
			private set;
		}

		public int IncidentSourceTypeID
		{
			get;
			private set;
		}

		public int IncidentID
		{
			get;
			private set;
		}

		public string IncidentStageTypeName
		{
			get;
			private set;
		}

		public int IncidentStageTypeID
		{
			get;
			private set;
		}

		public string Summary
		{
			get;
			private set;
		}

		public bool ActionsLoaded
		{
			get;
			private set;
		}

		public int StageActionsCount
		{
			get
			{
				return this.mActionsCount;
			}
		}

		public string IncidentStageNCNumber
		{
			get;
			private set;
		}

		public bool CanReOpenStage
		{
			get;
			private set;
		}
		
		public string IncidentStatusName
		{
			get;
			private set;
		}

		public string IncidentSeverityName
		{
			get;
			private set;
		}

		/// <summary>
		/// A stage that has not started can never close. Once started, loaded actions decide: with
		/// 3 loaded actions and one still open the result is false. With no loaded actions, or a
		/// count of 0, the stored procedure answer is used, provided the stage is not already
		/// Closed.
		/// </summary>
		public bool CanCloseStage
		{
			get
			{
				if (mCanStartStage)
				{
					return ActionsLoaded && mActionsCount > 0 ? CanCloseStageWithActions : mCanCloseStage && !Closed;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Both a closed date and a closing person are needed; a date with person ID -1 still
		/// counts as open.
		/// </summary>
		public bool Closed
		{
			get
			{
				return !mIncidentStageClosedDate.IsEmpty && mClosedByPersonID != -1;
			}
		}

		/// <summary>
		/// True only when every action is closed, and trivially true for an empty list.
		/// </summary>
		private bool CanCloseStageWithActions
		{
			get
			{
				foreach(IncidentStageChildActionInfo action in IncidentStageChildActions )
				{
					if (!action.Closed)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Gives 0 while the stage is open; otherwise it gives the whole days from target to
		/// closing, never less than 1. For example, target on the 10th and closed on the 13th gives
		/// 3, while closed on the 8th gives -2 days, which returns 1.
		/// </summary>
		public int ReactionTime
		{
			get
			{
				if (mIncidentStageClosedDate.IsEmpty)
				{
					return 0;
				}
				else
				{
					TimeSpan span=mIncidentStageClosedDate.Subtract(mIncidentStageTargetDate.Date);
					if (span.Days <= 0)
					{
						return 1;
					}
					else
					{
						return span.Days;
					}
				}
			}
		}

		public string TargetDate
		{
			get
			{
				CommonTypes.DateFormat.ApplyFormat(mIncidentStageTargetDate);
				return mIncidentStageTargetDate.Text;
			}
		}

		public string ClosedDate
		{
			get
			{
				CommonTypes.DateFormat.ApplyFormat(mIncidentStageClosedDate);
				return mIncidentStageClosedDate.Text;
			}
		}

		public DateTime ClosedDateTime
		{
			get
			{
				return mIncidentStageClosedDate.Date;
			}
		}
		public DateTime TargetDateTime
		{
			get
			{
				return mIncidentStageTargetDate.Date;
			}
		}
		public DateTime IncidentTargetDateTime
		{
			get
			{
				return mIncidentTargetDate.Date;
			}
		}
		public string IncidentTargetDate
		{
			get
			{
				CommonTypes.DateFormat.ApplyFormat(mIncidentTargetDate);
				return mIncidentTargetDate.Text;
			}
		}

		/// <summary>
		/// Closed takes precedence; an open stage is Open when it may be started and Pending
		/// otherwise.
		/// </summary>
		public OblaVo.Bacchus.BusinessObjects.CommonTypes.WorkflowStatus WorkflowStatus
		{
			get
			{
				if (Closed)
				{
					return OblaVo.Bacchus.BusinessObjects.CommonTypes.WorkflowStatus.Closed;
				}
				else
				{
					if (mCanStartStage)
					{
						return OblaVo.Bacchus.BusinessObjects.CommonTypes.WorkflowStatus.Open;
					}
					else
					{
						return OblaVo.Bacchus.BusinessObjects.CommonTypes.WorkflowStatus.Pending;
					}

				}
			}
		}

		#endregion

		#region Access Methods

		#endregion

		#region BusinessMethods
		#endregion

		/// <summary>
		/// The -1 and empty-string defaults are the same "not set" markers the properties test. The
		/// empty action list keeps CanCloseStageWithActions from ever iterating null.
		/// </summary>
		protected IncidentStageInfo() 
		{
			RegisterToChannel("Incident");
			RegisterToChannel("Updated");

			IncidentSourceTypeID = -1;
			IncidentSourceTypeName = String.Empty;
			IncidentStageNCNumber = String.Empty;
			Summary = String.Empty;
			IncidentStageTypeID = -1;
			IncidentStageTypeName = String.Empty;
			IncidentID = -1;
			IncidentStageChildActions = IncidentStageChildActionInfoList.NewIncidentStageActionInfoList();
		}

		#region Factory Methods

		/// <summary>
		/// Build an item from the reader's current row; this is the path the list uses for each
		/// fetched row.
		/// </summary>
		internal static IncidentStageInfo GetIncidentStageInfo(SafeDataReader reader)
		{
			IncidentStageInfo child = new IncidentStageInfo();
			child.Fetch(reader,false);
			return child;
		}
		/// <summary>
		/// The order here is the contract with Fetch, which reads columns by index. Adding,
		/// removing or reordering a field requires the same change at the matching position in
		/// Fetch.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			FieldCollection selProperties = new FieldCollection();
			selProperties.Add(new Field("IncidentStage.ID"));
			selProperties.Add(new Field("IncidentStage.IncidentID"));
			selProperties.Add(new Field("IncidentStage.IncidentStageTypeID.ID"));
			selProperties.Add(new Field("IncidentStage.IncidentStageTypeID.Name"));
			selProperties.Add(new Field("IncidentStage.Summary"));
			selProperties.Add(new Field("IncidentStage.IncidentID.Number"));
			selProperties.Add(new Field("IncidentStage.TargetDate"));
			selProperties.Add(new Field("IncidentStage.IncidentID.IncidentSourceTypeID.ID"));
			selProperties.Add(new Field("IncidentStage.IncidentID.IncidentSourceTypeID.CalculatedPath"));
			selProperties.Add(new Field("IncidentStage.ClosedDate"));
			selProperties.Add(new Field("IncidentStage.OwnerPersonID"));
			selProperties.Add(new Field("IncidentStage.OwnerPersonID.FullName"));
			selProperties.Add(new Field("IncidentStage.ClosedByPersonID.ID"));
			selProperties.Add(new Field("IncidentStage.ClosedByPersonID.FullName"));
			selProperties.Add(new Field("IncidentStage.CostOfStage"));
			selProperties.Add(new Field("IncidentStage.TimeForStage"));
			selProperties.Add(new Field("IncidentStage.IncidentID.TargetDate"));
			selProperties.Add(new Field("IncidentStage.IncidentID.StatusID.Name"));
			selProperties.Add(new Field("IncidentStage.IncidentID.SeverityID.Name"));

			return selProperties;
		}

		#endregion
		#region Data Access
		/// <summary>
		/// The ID and IncidentID must be read before CalculateActionsCount and CalculateCommands,
		/// because both query the database with them. Every fetched row therefore costs a count
		/// query plus one or two stored procedure calls.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			int i = 0;
			//Read only reader is not sequential
			base.SetID(reader.GetInt32(i)); i++; 
			IncidentID = reader.GetInt32(i); i++;
			IncidentStageTypeID = reader.GetInt32(i); i++;
			IncidentStageTypeName = reader.GetString(i); i++;
			Summary = reader.GetString(i); i++;
			// Column 5 is IncidentID.Number, the incident's number, not a stage column.
			IncidentStageNCNumber = reader.GetString(i); i++;
			// Passing EmptyIsMin keeps the empty-date setting chosen in the field initializer.
			mIncidentStageTargetDate = reader.GetSmartDate(i,mIncidentStageTargetDate.EmptyIsMin); i++;
			IncidentSourceTypeID = reader.GetInt32(i); i++;
			// Column 8 is the source type's CalculatedPath, stored as the name.
			IncidentSourceTypeName = reader.GetString(i); i++;
			mIncidentStageClosedDate = reader.GetSmartDate(i,mIncidentStageClosedDate.EmptyIsMin); i++;
			mOwnerPersonID = reader.GetInt32(i); i++;
			mOwnerPersonName = reader.GetString(i); i++;
			mClosedByPersonID = reader.GetInt32(i); i++;
			mClosedByPersonName = reader.GetString(i); i++;
			mCostOfStage = reader.GetDecimal(i); i++;
			mTimeForStage = reader.GetInt32(i); i++;
			mIncidentTargetDate = reader.GetSmartDate(i);i++;
			IncidentStatusName = reader.GetString(i); i++;
			IncidentSeverityName = reader.GetString(i); i++;

			CalculateActionsCount();
			CalculateCommands();
			//Call Base Method At the end Due we need to valid subobject ids fetched in this upper level
			base.Fetch(reader, textBased);
		}

		/// <summary>
		/// Loads only once; later calls do not refresh the list.
		/// </summary>
		public void LoadActions()
		{
			if (!ActionsLoaded)
			{
				IncidentStageChildActions = IncidentStageChildActionInfoList.GetIncidentStageActionInfoList(this);
				ActionsLoaded = true;
			}
		}

		/// <summary>
		/// Counts action rows whose IncidentStageID equals this stage's ID.
		/// </summary>
		private void CalculateActionsCount()
		{
			Filters.Conditions.Conjunction cond = new Filters.Conditions.Conjunction();
			cond.Add("Incident.IncidentStage.IncidentStageAction.IncidentStageID",Filters.Conditions.Operator.Equal,ID);
			RecordsCount r = RecordsCount.GetRecordsCount(cond,"Incident.IncidentStage.IncidentStageAction");
			mActionsCount = r.Count;
		}

		/// <summary>
		/// The first result set's integer means "can close" when it is 0. The second result set's
		/// integer means "can start" when it is above 0. If a result set has no row, the flag keeps
		/// its current value, which is false after construction.
		/// </summary>
		private void CalculateCanClose()
		{
			using (IDbConnection cnn = CreateConnection())
			{
				cnn.Open();
				try
				{
					AdoHelper data = AdoHelper.CreateHelper( this.Provider );

					IDataReader dataReader = data.ExecuteReader(cnn, "CalculateCanCloseStage", 
                                                        ID,IncidentID);

					using (SafeDataReader reader = new SafeDataReader(dataReader))
					{
						if (reader.Read())
						{
							mCanCloseStage = reader.GetInt32(0) == 0;
						}

						if (reader.NextResult() && reader.Read())
						{
							mCanStartStage = reader.GetInt32(0) > 0;
						}
					}
				}
				finally
				{
					cnn.Close();
				}
			}
		}
		/// <summary>
		/// Only a scalar equal to 1 enables reopening; null or any other value disables it. The
		/// scalar has to be a boxed int for the cast to succeed.
		/// </summary>
		private void CalculateCanReOpen()
		{
			using (IDbConnection cnn = CreateConnection())
			{
				cnn.Open();
				try
				{
					AdoHelper data = AdoHelper.CreateHelper( this.Provider );

					object o = data.ExecuteScalar(cnn, "CalculateCanReOpenStage", ID);
					if (o != null && (int)o == 1)
					{
						CanReOpenStage = true;
					}
					else
					{
						CanReOpenStage = false;
					}
				}
				finally
				{
					cnn.Close();
				}
			}
		}
		/// <summary>
		/// Reopen is only checked for closed stages; open stages keep CanReOpenStage at its default
		/// false.
		/// </summary>
		private void CalculateCommands()
		{
			CalculateCanClose();
			if (Closed)
			{
				CalculateCanReOpen();
			}

		}
		#endregion
		#region Security
		/// <summary>
		/// Loads this instance's stage permissions for the current user. It then sets mCanView from
		/// the stage inbox view command.
		/// </summary>
		protected override void ApplySecurity()
		{
			SecurityClient securityClient = SecurityClient.GetInstance();
			ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID(),
				OblaVo.Bacchus.Security.Common.SecurableObjectType.IncidentStage,
				IdentityUtils.GetCurrentUserID(),
				ID,
				IdentityUtils.GetCurrentUserConnectionID());
			this.mCanView = securityClient.CanView(IdentityUtils.GetCurrentUserSessionID(), this,
				SecurableCommandID.Incident_STAGE_InBox_View);
		}
		#endregion

		#region Service Agent Methods
		#endregion

		#region Channel.Net
		/// <summary>
		/// Copies the data fields of another instance, which must be an IncidentStageInfo, since a
		/// failed cast leaves data null. The ID, ActionsLoaded, the action list, the action count
		/// and the close/start/reopen flags are not copied.
		/// </summary>
		public override void ApplyValues(BacchusReadOnlyBase roObject)
		{
			IncidentStageInfo data = roObject as IncidentStageInfo;
			IncidentID = data.IncidentID;
			IncidentStageTypeID = data.IncidentStageTypeID;
			IncidentStageTypeName = data.IncidentStageTypeName;
			Summary = data.Summary;
			IncidentStageNCNumber = data.IncidentStageNCNumber;
			mIncidentStageTargetDate = data.mIncidentStageTargetDate;
			IncidentSourceTypeID = data.IncidentSourceTypeID;
			IncidentSourceTypeName = data.IncidentSourceTypeName;
			mIncidentStageClosedDate = data.mIncidentStageClosedDate;
			mOwnerPersonID = data.mOwnerPersonID;
			mOwnerPersonName = data.mOwnerPersonName;
			mClosedByPersonID = data.mClosedByPersonID;
			mClosedByPersonName = data.ClosedByPersonName;
			mCostOfStage = data.mCostOfStage;
			mTimeForStage = data.mTimeForStage;
			mIncidentTargetDate = data.mIncidentTargetDate;
			IncidentStatusName = data.IncidentStatusName;
			IncidentSeverityName = data.IncidentSeverityName;
		}
		
		/// <summary>
		/// Only an "Updated" event from the Incident this stage belongs to is handled, and only
		/// when that incident's stage collection is loaded. mCanStartStage is left unchanged here.
		/// Every event, handled or not, is still passed to the base class.
		/// </summary>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent channelEvent=evt as ChannelEvent;
			if (channelEvent.Name.Equals("Updated"))
			{
				Incident parentIncident=evt.Source as Incident;
				if (parentIncident!=null)
				{
					if (parentIncident.ID == this.IncidentID && parentIncident.IncidentStagesCollectionLoaded)
					{
						IncidentStage istge= parentIncident.IncidentStagesCollection.ItemByID(ID) as IncidentStage;
						if (istge!=null)
						{
							mCanCloseStage=istge.CanClose;
							// Reopening is offered whenever the updated stage is in the Complete
							// status; the stored procedure check is not run again here.
							this.CanReOpenStage=istge.WorkflowStatus==OblaVo.Bacchus.BusinessObjects.CommonTypes.WorkflowStatus.Complete;
							
							CopyValuesFromIncident(parentIncident);

							if (ActionsLoaded)
							{
								// Each loaded action takes CanClose from the matching in-memory
								// action's CanComplete. Actions not found there keep their
								// previous value.
								foreach(IncidentStageChildActionInfo that in IncidentStageChildActions)
								{
									IncidentStageAction incidentStageAction=istge.IncidentStageActionsCollection.IncidentStageActionByID(that.ID);
									if (incidentStageAction!=null)
										that.CanClose=incidentStageAction.CanComplete;
								}
							}						
						}
					}
				}
			}
			base.OnChannelNotification(evt);
		}

		/// <summary>
		/// Assumes the stage is present in the incident's collection, which the caller has already
		/// checked. "EndUpdate" is raised only after every field is assigned, so listeners see a
		/// complete set of values.
		/// </summary>
		private void CopyValuesFromIncident(Incident parentIncident)
		{
			IncidentStage parentStage=parentIncident.IncidentStagesCollection.ItemByID(ID) as IncidentStage;
			IncidentID = parentStage.IncidentID;
			IncidentStageTypeID = parentStage.IncidentStageTypeID;
			IncidentStageTypeName = parentStage.IncidentStageTypeName;
			Summary = parentStage.Summary;
			IncidentStageNCNumber = parentIncident.Number;
			mIncidentStageTargetDate.Date = parentStage.TargetDateTime;
			IncidentSourceTypeID = parentIncident.IncidentSourceTypeID;
			IncidentSourceTypeName = parentIncident.IncidentSourceTypePath;
			mIncidentStageClosedDate.Date = parentStage.ClosedDateTime;
			mOwnerPersonID = parentStage.OwnerPersonID;
			mOwnerPersonName = parentStage.OwnerPersonName;
			mClosedByPersonID = parentStage.ClosedByPersonID;
			mClosedByPersonName = parentStage.ClosedByPersonName;
			mCostOfStage = parentStage.CostOfStage;
			mTimeForStage = parentStage.TimeForStage;
			mIncidentTargetDate.Date = parentIncident.TargetDateTime;
			IncidentStatusName = parentIncident.StatusName;
			IncidentSeverityName = parentIncident.SeverityName;

			//Notify to all fetch in stages notice to refresh
			base.NotifyEvent("EndUpdate", this);

		}

		#endregion

	}
}
