/*
 * Holds one flattened, read-only row that describes an incident stage action together with its
 * stage and its incident. The list class passes each reader row to GetIncidentStageActionInfo,
 * which calls Fetch. Fetch reads columns in the order GetSelectProperties lists them, then makes
 * three stored-procedure calls, each on its own connection, to set the complete, delete and
 * edit/reopen flags. After loading, an "Updated" event from the matching Incident recomputes those
 * flags from the in-memory stage action instead of the database. It then refreshes the display
 * fields through CopyValuesFromIncident, which raises "EndUpdate".
 */
using System;
using UserPermission = OblaVo.Bacchus.Security.Common.SecurableCommandID;
using CSLA;
using CSLA.Core;
using Observer;
using System.Data;
using System.Data.Common;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// IncidentStageActionInfo (read only object).
	/// </summary>
	[Serializable()]
	public class IncidentStageActionInfo : BacchusReadOnlyBase
	{
        #region Business Methods
      /// <summary>
      /// Stays -1 until Fetch reads column 1. It is passed to the complete and delete procedures,
      /// and OnChannelNotification compares it with an updated Incident's ID.
      /// </summary>
      private int mIncidentID = -1;
		public int IncidentID
		{
			get { return mIncidentID; }
		}
		/// <summary>
		/// Stays -1 until Fetch reads column 2. It locates this row's stage inside an updated
		/// Incident and is passed to all three flag procedures.
		/// </summary>
		private int mStageID = -1;
		public int StageID
		{
			get { return mStageID; }
		}
		private string mIncidentSourceTypeName = string.Empty;
		public string IncidentSourceTypeName
		{
			get { return mIncidentSourceTypeName; }
		}
        
		private string mIncidentNumber = string.Empty;
		public string IncidentNumber
		{
			get { return mIncidentNumber; }
		}
		/// <summary>
		/// Created with empty-is-min set. Fetch passes EmptyIsMin back to GetSmartDate, so a
		/// missing database date stays empty under the same convention.
		/// </summary>
		private SmartDate mIncidentTargetDate = new SmartDate(true);
		/// <summary>
		/// Returns the underlying Date, so an empty date comes back as the SmartDate's empty value,
		/// not as null.
		/// </summary>
		public DateTime IncidentTargetDateTime
		{
			get { return mIncidentTargetDate.Date; }
		}
		/// <summary>
		/// On every read, DateFormat.ApplyFormat is given the date before Text is returned, so the
		/// display follows that helper. The other text date properties work the same way.
		/// </summary>
		public string IncidentTargetDate
		{
			get
			{
				DateFormat.ApplyFormat(mIncidentTargetDate );
				return mIncidentTargetDate.Text;
			}
		}
		private string mIncidentStatus = string.Empty;
		public string IncidentStatus
		{
			get { return mIncidentStatus; }
		}
		private string mIncidentSeverity = string.Empty;
		public string IncidentSeverity
		{
			get { return mIncidentSeverity; }
		}
        
		private string mStageOwnerPersonName = string.Empty;
		public string StageOwnerPersonName
		{
			get { return mStageOwnerPersonName; }
		}
		
		private string mStageDetails = string.Empty;
		public string StageDetails
		{
			get { return mStageDetails; }
		}
		private SmartDate mStageTargetDate = new SmartDate(true);
		public DateTime StageTargetDateTime
		{
			get { return mStageTargetDate.Date; }
		}
		public string StageTargetDate
		{
			get
			{
				DateFormat.ApplyFormat(mStageTargetDate );
				return mStageTargetDate.Text;
			}
		}
		private SmartDate mStageClosedDate = new SmartDate(true);
		public DateTime StageClosedDateTime
		{
			get { return mStageClosedDate.Date; }
		}
		public string StageClosedDate
		{
			get
			{
				DateFormat.ApplyFormat(mStageClosedDate );
				return mStageClosedDate.Text;
			}
		}
        /// <summary>
        /// Comes from CalculateCanDeleteAction at fetch time. On an Incident update it comes from
        /// whether the incident and the owning stage are closed.
        /// </summary>
        private bool mCanDelete = false;
		public bool CanDelete
		{
			get { return this.mCanDelete; }
		}
 /// <summary>
 /// Backs CanComplete, not a property of the same name. It is true only when the database says the
 /// action can be completed and the action has no completed date yet.
 /// </summary>
 private bool mCanClose = false;
		public bool CanComplete
		{
			get { return this.mCanClose; }
		}
        

		/// <summary>
		/// Never true without edit permission. Both CalculateCanEdit and the update handler also
		/// require the action to have a completed date.
		/// </summary>
		private bool mCanReopen = false;
		public bool CanReopen
		{
			get { return this.mCanReopen; }
		}

		private bool mCanEdit = false;
		public bool CanEdit
		{
			get { return this.mCanEdit; }
		}
		
		private string mStageTypeName = string.Empty;
		public string StageTypeName
		{
			get { return mStageTypeName; }
		}
		
		private int mActionNumber = -1;
		public int ActionNumber
		{
			get { return mActionNumber; }
		}
		
		private string mActionOwnerPersonName = string.Empty;
		public string ActionOwnerPersonName
		{
			get { return mActionOwnerPersonName; }
		}
		
		private string mActionDetails = string.Empty;
		public string ActionDetails
		{
			get { return mActionDetails; }
		}
		private SmartDate mActionTargetDate = new SmartDate(true);
		public DateTime ActionTargetDateTime
		{
			get { return mActionTargetDate.Date; }
		}
		public string ActionTargetDate
		{
			get
			{
				DateFormat.ApplyFormat(mActionTargetDate );
				return mActionTargetDate.Text;
			}
		}
		
		private string mResponse = string.Empty;
		public string Response
		{
			get { return mResponse; }
		}
		/// <summary>
		/// Empty means the action is still open. This emptiness gates both mCanClose and
		/// mCanReopen.
		/// </summary>
		private SmartDate mActionCompletedDate = new SmartDate(true);
		public DateTime ActionCompletedDateTime
		{
			get { return mActionCompletedDate.Date; }
		}
		public string ActionCompletedDate
		{
			get
			{
				DateFormat.ApplyFormat(mActionCompletedDate );
				return mActionCompletedDate.Text;
			}
		}
         
		#endregion

		#region Factory Methods

		/// <summary>
		/// Registers on both channels before any data is loaded, so a later "Updated" event from an
		/// Incident reaches OnChannelNotification.
		/// </summary>
		protected IncidentStageActionInfo()
        {
            /* force use of factory methods */
            RegisterToChannel("Incident");
            RegisterToChannel("Updated");
        }

        /// <summary>
        /// Fetch reads columns by their position in this collection. For example, index 4 is read
        /// as the incident number and index 18 as the action's completed date. Adding, removing or
        /// reordering entries needs the same change in Fetch. The list class returns this
        /// collection as its select fields.
        /// </summary>
        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            return new QueryBuilder.FieldCollection()
            {
                    new QueryBuilder.Field("IncidentStageAction.ID"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.IncidentID"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.IncidentID.IncidentSourceTypeID.CalculatedPath"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.IncidentID.Number"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.IncidentID.TargetDate"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.IncidentID.StatusID.Name"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.IncidentID.SeverityID.Name"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.IncidentStageTypeID.Name"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.OwnerPersonID.FullName"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.Summary"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.TargetDate"),
                    new QueryBuilder.Field("IncidentStageAction.IncidentStageID.ClosedDate"),
                    new QueryBuilder.Field("IncidentStageAction.Number"),
                    new QueryBuilder.Field("IncidentStageAction.OwnerPersonID.FullName"),
                    new QueryBuilder.Field("IncidentStageAction.Details"),
                    new QueryBuilder.Field("IncidentStageAction.TargetDate"),
                    new QueryBuilder.Field("IncidentStageAction.ResponseDetails"),
                    new QueryBuilder.Field("IncidentStageAction.CompletedDate"),
             };

        }
        
        /// <summary>
        /// Reads columns strictly by position, then runs the flag calculations. Those calls must
        /// come after the reads because they pass the ID, StageID and mIncidentID set here. Each
        /// calculation opens its own connection, so every fetched row costs three database calls
        /// before base.Fetch runs.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.SetID(reader.GetInt32(0));
			mIncidentID = reader.GetInt32(1);
			mStageID = reader.GetInt32(2);
			mIncidentSourceTypeName = reader.GetString(3);
			mIncidentNumber = reader.GetString(4);
			mIncidentTargetDate = reader.GetSmartDate(5,mIncidentTargetDate.EmptyIsMin);
			mIncidentStatus = reader.GetString(6);
			mIncidentSeverity = reader.GetString(7);
			mStageTypeName = reader.GetString(8);
			mStageOwnerPersonName = reader.GetString(9);
			mStageDetails = reader.GetString(10);
			mStageTargetDate = reader.GetSmartDate(11,mStageTargetDate.EmptyIsMin);
			mStageClosedDate = reader.GetSmartDate(12,mStageClosedDate.EmptyIsMin);
			mActionNumber = reader.GetInt32(13);
			mActionOwnerPersonName = reader.GetString(14);
			mActionDetails = reader.GetString(15);
			mActionTargetDate = reader.GetSmartDate(16,mActionTargetDate.EmptyIsMin);
			mResponse = reader.GetString(17);
			mActionCompletedDate = reader.GetSmartDate(18,mActionCompletedDate.EmptyIsMin);
            // The order of these three calls does not matter, because none of them reads a flag
            // that another one sets.
            CalculateCanClose();
            CalculateCanDelete();
            CalculateCanEdit();
            base.Fetch(reader, textBased);
		}
		#endregion

        #region Override methods

        /// <summary>
        /// Copies only the display fields from another instance, which must be an
        /// IncidentStageActionInfo because of the as cast. IncidentID, StageID, the ID and the four
        /// permission flags keep their current values.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
		{
            IncidentStageActionInfo objectFromWhichValuesToBeApplied = roObject as IncidentStageActionInfo;
			mIncidentSourceTypeName = objectFromWhichValuesToBeApplied.mIncidentSourceTypeName;
			mIncidentNumber = objectFromWhichValuesToBeApplied.mIncidentNumber;
			mIncidentTargetDate = objectFromWhichValuesToBeApplied.mIncidentTargetDate;
			mIncidentStatus = objectFromWhichValuesToBeApplied.mIncidentStatus;
			mIncidentSeverity = objectFromWhichValuesToBeApplied.mIncidentSeverity;
			mStageTypeName = objectFromWhichValuesToBeApplied.mStageTypeName;
			mStageOwnerPersonName = objectFromWhichValuesToBeApplied.mStageOwnerPersonName;
			mStageTargetDate = objectFromWhichValuesToBeApplied.mStageTargetDate;
			mStageClosedDate = objectFromWhichValuesToBeApplied.mStageClosedDate;
			mStageDetails = objectFromWhichValuesToBeApplied.mStageDetails;
			mActionNumber = objectFromWhichValuesToBeApplied.mActionNumber;
			mActionOwnerPersonName = objectFromWhichValuesToBeApplied.mActionOwnerPersonName;
			mActionDetails = objectFromWhichValuesToBeApplied.mActionDetails;
			mActionTargetDate = objectFromWhichValuesToBeApplied.mActionTargetDate;
			mResponse = objectFromWhichValuesToBeApplied.mResponse;
			mActionCompletedDate = objectFromWhichValuesToBeApplied.mActionCompletedDate;
			
		}

        #endregion

        #region Non-public methods

        /// <summary>
        /// Calls CalculateCanCompleteAction with the action ID, StageID and IncidentID. A result of
        /// 1 with no completed date gives true. A result of 1 with a completed date gives false, as
        /// do 0, null and DBNull. The finally block closes the connection even when the call
        /// throws, before using disposes it.
        /// </summary>
        private void CalculateCanClose()
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    object result = helper.ExecuteScalar(cn
                                                        , "CalculateCanCompleteAction"
                                                        , new object[]{base.ID
                                                                      ,StageID
                                                                      ,mIncidentID});
                    mCanClose = result != null && result != DBNull.Value && (int)result > 0 && mActionCompletedDate.IsEmpty ;
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        
        /// <summary>
        /// Passes only StageID and IncidentID, so the answer depends on the stage and the incident,
        /// not on this particular action. A positive integer result allows deletion.
        /// </summary>
        private void CalculateCanDelete()
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    object result = helper.ExecuteScalar(cn
                                                        , "CalculateCanDeleteAction"
                                                        , new object[]{ StageID
                                                                      ,IncidentID});
                    mCanDelete = result != null && (int)result > 0;
                }
                finally
                {
                    cn.Close();
                }
            }
        }
        /// <summary>
        /// One call, keyed only by StageID, sets two flags. For example, a result of 1 with a
        /// completed date makes edit and reopen true. A result of 1 with no completed date makes
        /// edit true and reopen false. A result of 0 makes both false.
        /// </summary>
        private void CalculateCanEdit()
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    object result = helper.ExecuteScalar(cn
                                                        , "CalculateCanEditAction"
                                                        , new object[]{StageID});
                    mCanEdit = mCanReopen = result != null && (int)result > 0;
                    mCanReopen = mCanEdit && !mActionCompletedDate.IsEmpty;

                }
                finally
                {
                    cn.Close();
                }
            }
        }

		/// <summary>
		/// The list's PopulateROObject calls this once per row, with the reader already positioned
		/// by the caller. The protected constructor makes this the route from data to an instance.
		/// </summary>
		internal static IncidentStageActionInfo GetIncidentStageActionInfo(SafeDataReader reader)
		{
			IncidentStageActionInfo incidentStageActionInfo = new IncidentStageActionInfo();
			incidentStageActionInfo.Fetch(reader, false);
			return incidentStageActionInfo;
		}

        #endregion

        #region Observer

        /// <summary>
        /// Only an "Updated" event whose source is this row's Incident, with its stages loaded,
        /// changes anything. The flags are then recomputed from the in-memory action: complete
        /// follows the action, edit needs an open stage, and delete and reopen also need an open
        /// incident. The base handler runs for every event.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent channel = evt as ChannelEvent;
            if (channel.Name.Equals("Updated"))
            {
                Incident inc = evt.Source as Incident;
                if (inc != null && inc.ID == mIncidentID && inc.IncidentStagesCollectionLoaded)
                {
                    IncidentStage stg = inc.IncidentStagesCollection.ItemByID(this.mStageID) as IncidentStage;
                    // If the stage is gone or no longer holds this action, the row keeps its
                    // current values here.
                    if (stg != null && stg.IncidentStageActionsCollection.IncidentStageActionByID(this.ID) != null)
                    {
                        IncidentStageAction act = stg.IncidentStageActionsCollection.IncidentStageActionByID(this.ID);
                        this.mCanClose = act.CanComplete;
                        this.mCanEdit = !act.OwningStageClosed;
                        this.mCanDelete = !inc.Closed  && (!act.OwningStageClosed) ;
                        // Reopening also needs a completed date, read from the in-memory action
                        // because the values are copied below.
                        SmartDate completed = new SmartDate(true);
                        completed.Date = act.CompletedDateTime;
                        this.mCanReopen = !inc.Closed && (!act.OwningStageClosed) && (!completed.IsEmpty) ;
                        CopyValuesFromIncident(inc);
                    }
                }
            }
            base.OnChannelNotification(evt);
        }

        /// <summary>
        /// Overwrites the display fields from the Incident and from the stage and action found by
        /// mStageID and this.ID. Both must be present because their members are read directly.
        /// Dates are updated by setting Date on the existing SmartDates, and IDs and flags are left
        /// alone. The list calls this on matching rows.
        /// </summary>
        public void CopyValuesFromIncident(Incident inc)
        {
            this.mIncidentSourceTypeName = inc.IncidentSourceTypePath;
            this.mIncidentNumber = inc.Number;
            this.mIncidentTargetDate.Date = inc.TargetDateTime;
            this.mIncidentStatus = inc.StatusName;
            this.mIncidentSeverity = inc.SeverityName;
            IncidentStage stg = inc.IncidentStagesCollection.ItemByID(this.mStageID) as IncidentStage;
            // The stage owner name is taken from the stage's owner, as the fetch reads it.
            this.mStageOwnerPersonName = stg.OwnerPersonName;
            this.mStageDetails = stg.Summary;
            this.mStageTargetDate.Date = stg.TargetDateTime;
            this.mStageClosedDate.Date = stg.ClosedDateTime;
            this.mStageTypeName = stg.IncidentStageTypeName;
            IncidentStageAction act= stg.IncidentStageActionsCollection.IncidentStageActionByID(this.ID);
            this.mActionNumber = act.Number;
            this.mActionOwnerPersonName = act.OwnerPersonName;
            this.mActionDetails = act.Details;
            this.mActionTargetDate.Date = act.TargetDateTime;
            this.mResponse = act.ResponseDetails;
            this.mActionCompletedDate.Date = act.CompletedDateTime;
            
            NotifyEvent("EndUpdate", this);            
        }

        /// <summary>
        /// Asks the security client for instance-specific permissions for the Incident object type,
        /// keyed by this object's ID and the current session, user and connection. It then sets
        /// mCanView from CanView with the ViewIncident command.
        /// </summary>
        protected override void ApplySecurity()
        {
            var client = ServiceClient.SecurityClient.GetInstance();
            base.ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(
												BusinessObjects.Common.IdentityUtils.GetCurrentUserSessionID(),
                                                OblaVo.Bacchus.Security.Common.SecurableObjectType.Incident,
                                                BusinessObjects.Common.IdentityUtils.GetCurrentUserID(),
                                                this.ID,
                                                BusinessObjects.Common.IdentityUtils.GetCurrentUserConnectionID() );

            mCanView = client.CanView(BusinessObjects.Common.IdentityUtils.GetCurrentUserSessionID(), this, UserPermission.ViewIncident);

        }
        #endregion
    }
}
