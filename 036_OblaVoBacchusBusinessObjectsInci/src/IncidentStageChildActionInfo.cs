/*
 * Holds a read-only view of one incident stage action, read through the
 * Incident.IncidentStage.IncidentStageAction path, with its number, details, dates, owner and
 * response. GetIncidentStageActionInfo builds one instance per reader row by calling Fetch. Fetch
 * reads columns in GetSelectProperties order, then asks the CalculateCanCompleteAction procedure
 * whether the action may be completed. Closed and CanClose derive from the completed date and that
 * answer.
 */
using System;
using System.Data;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using CSLA.Data;
using UserPermission = OblaVo.Bacchus.Security.Common.SecurableCommandID;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// IncidentStageChildActionInfo (read only object).
	/// </summary>
	[Serializable()]
	public class IncidentStageChildActionInfo : BacchusReadOnlyBase
	{
        #region Business Methods
		
		/// <summary>
		/// Has no initializer, so it is 0 until Fetch reads column 1. mDetails is likewise null
		/// until column 2 is read.
		/// </summary>
		private int mNumber;
		public int Number
		{
			get { return mNumber; }
        }

        public int IncidentID
        {
            get
            {
                return mIncidentID;
            }
        }

        /// <summary>
        /// Set only by Fetch, from column 9. ApplyValues does not copy it.
        /// </summary>
        public int StageID
        {
            get;
            private set;
        }

		private string mDetails;
		public string Details
		{
			get { return mDetails; }
		}
		/// <summary>
		/// Uses empty-is-min, and Fetch passes EmptyIsMin back so an absent date stays empty. On
		/// every read, the text form goes through DateFormat.ApplyFormat first.
		/// </summary>
		private SmartDate mTargetDate = new SmartDate(true);
		public string TargetDate
		{
			get
			{
				DateFormat.ApplyFormat(mTargetDate );
				return mTargetDate.Text;
			}
		}
		public DateTime TargetDateTime
		{
			get { return mTargetDate.Date; }
		}

		private SmartDate mCompletedDate = new SmartDate(true);
		public string CompletedDate
		{
			get
			{
				DateFormat.ApplyFormat(mCompletedDate );
				return mCompletedDate.Text;
			}
		}
		public DateTime CompletedDateTime
		{
			get { return mCompletedDate.Date; }
		}

		/// <summary>
		/// Stays -1 until Fetch reads column 5.
		/// </summary>
		private int mOwnerPersonID = -1;
		public int OwnerPersonID
		{
			get { return mOwnerPersonID; }
        }

		private string mOwnerPersonName = string.Empty;
		public string OwnerPersonName
		{
			get { return mOwnerPersonName; }
		}

		private string mResponse = string.Empty;
		public string ResponseDetails
		{
			get { return mResponse; }
		}

        /// <summary>
        /// Holds the raw answer from CalculateCanCompleteAction. It is read only through CanClose,
        /// which also requires the action to be open.
        /// </summary>
        private bool mCanClose = false;
		private int mIncidentID = -1;

		/// <summary>
		/// An action counts as closed as soon as it has any completed date.
		/// </summary>
		public bool Closed
		{
			get { return !mCompletedDate.IsEmpty; }
		}
		/// <summary>
		/// For example, a procedure result of 2 with no completed date gives true. Once a completed
		/// date is set, Closed is true and this is false whatever mCanClose holds. The internal
		/// setter lets code in the same assembly replace the stored answer without a database call.
		/// </summary>
		public bool CanClose
		{
			get { return !Closed && mCanClose; }
			internal set { mCanClose = value; }
		}
		#endregion

        protected IncidentStageChildActionInfo()
        {
            /* force use of factory methods */
        }


		/// <summary>
		/// The reader must already be on the row. The protected constructor makes this method the
		/// route from data to an instance.
		/// </summary>
		internal static IncidentStageChildActionInfo GetIncidentStageActionInfo(SafeDataReader reader)
		{
			IncidentStageChildActionInfo incidentStageActionInfo = new IncidentStageChildActionInfo();
			incidentStageActionInfo.Fetch(reader, false);
			return incidentStageActionInfo;
        }

        /// <summary>
        /// Entry order fixes the column index Fetch reads: 0 is the ID, 4 the completed date, 8 the
        /// incident ID and 9 the stage ID. Any change here needs the same change in Fetch.
        /// </summary>
        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            return new QueryBuilder.FieldCollection()
               {
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.ID"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.Number"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.Details"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.TargetDate"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.CompletedDate"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.OwnerPersonID"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.OwnerPersonID.FullName"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.ResponseDetails"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.IncidentStageID.IncidentID"),
                    new QueryBuilder.Field("Incident.IncidentStage.IncidentStageAction.IncidentStageID")
                  };

        }

        /// <summary>
        /// CalculateCanClose must run after the reads because it passes the ID, StageID and
        /// mIncidentID set here. It opens its own connection, so each row costs one database call.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.SetID(reader.GetInt32(0));
            mNumber = reader.GetInt32(1);
            mDetails = reader.GetString(2);
            mTargetDate = reader.GetSmartDate(3, mTargetDate.EmptyIsMin);
            mCompletedDate = reader.GetSmartDate(4, mCompletedDate.EmptyIsMin);
            mOwnerPersonID = reader.GetInt32(5);
            mOwnerPersonName = reader.GetString(6);
            mResponse = reader.GetString(7);
            mIncidentID = reader.GetInt32(8);
            this.StageID = reader.GetInt32(9);
            CalculateCanClose();
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Requests instance permissions for the Incident object type, keyed by this object's ID
        /// and the current session, user and connection. It then sets mCanView from CanView with
        /// ViewIncident.
        /// </summary>
        protected override void ApplySecurity()
        {
            var client = ServiceClient.SecurityClient.GetInstance();
            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(
                                                BusinessObjects.Common.IdentityUtils.GetCurrentUserSessionID(),
                                                OblaVo.Bacchus.Security.Common.SecurableObjectType.Incident,
                                                BusinessObjects.Common.IdentityUtils.GetCurrentUserID(),
                                                this.ID,
                                                BusinessObjects.Common.IdentityUtils.GetCurrentUserConnectionID());

            mCanView = client.CanView(
                                                BusinessObjects.Common.IdentityUtils.GetCurrentUserSessionID(), this,
                                                UserPermission.ViewIncident);

        }

        /// <summary>
        /// Copies the fetched fields and the stored close answer from another instance, which must
        /// be an IncidentStageChildActionInfo. StageID and the ID are not copied.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            IncidentStageChildActionInfo objectFromWhichValuesToBeApplied = roObject as IncidentStageChildActionInfo;
            mNumber = objectFromWhichValuesToBeApplied.mNumber;
            mDetails = objectFromWhichValuesToBeApplied.mDetails;
            mTargetDate = objectFromWhichValuesToBeApplied.mTargetDate;
            mCompletedDate = objectFromWhichValuesToBeApplied.mCompletedDate;
            mOwnerPersonID = objectFromWhichValuesToBeApplied.mOwnerPersonID;
            mOwnerPersonName = objectFromWhichValuesToBeApplied.mOwnerPersonName;
            mResponse = objectFromWhichValuesToBeApplied.mResponse;
            mIncidentID = objectFromWhichValuesToBeApplied.mIncidentID;
            mCanClose = objectFromWhichValuesToBeApplied.mCanClose;

        }

        #region Non-public methods

        /// <summary>
        /// Passes the action ID, StageID and incident ID. Only a non-null, non-DBNull, positive
        /// integer result sets mCanClose, and anything else clears it. The finally block closes the
        /// connection even when the call throws.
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
                    if (result != null && result != DBNull.Value && (int)result > 0)
                    {
                        mCanClose = true;
                    }
                    else
                    {
                        mCanClose = false;
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        #endregion

    }
}
