/*
 * A server-side incident action that lives as a child of an actions collection under an incident
 * stage. A new action can carry a temporary number, which Number and ShortNumber report until
 * AssignServerDefaults swaps it for a permanent number issued by the owning collection. On save,
 * the server rule NumberUniqueRule checks the number against the database and bumps its last
 * dash-separated part until it is free. Completion state is derived from the closed date and the
 * owning stage's workflow status, and security loads instance-specific permissions for the current
 * user.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Threading;
using System.Collections.ObjectModel;
using OblaVo.Utilities;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// The server instance of <see cref="OccurrenceIncidentActionBase"/>
    /// </summary>
    [Serializable()]
    [ChildOf("OccurrenceIncidentStage")]
    public class OccurrenceIncidentAction : OccurrenceIncidentActionBase<OccurrenceIncidentAction>
    {
        public const string ClassName = "OccurrenceIncidentAction";
        /// <summary>
        /// Temporary number, where -1 or 0 means none; any positive value overrides the stored
        /// number in Number and ShortNumber.
        /// </summary>
        private int mTempNumber = -1;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OccurrenceIncidentAction"/> class.
        /// </summary>
        protected OccurrenceIncidentAction()
        {
            // Every action gets a fresh ID and is marked as a CSLA child, so it is saved through
            // its parent rather than on its own.
            SetID(NewID);
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentAction NewOccurrenceIncidentAction()
        {
            return new OccurrenceIncidentAction();
        }
        #endregion

        #region Internal Factory Methods

        /// <summary>
        /// Creates a new <see cref="OccurrenceIncidentAction"/> object from a <see cref="SafeDataReader"/>.
        /// </summary>
        /// <param name="reader" type="SafeDataReader"></param>
        /// <returns></returns>
        internal static OccurrenceIncidentAction GetOccurrenceIncidentAction(SafeDataReader reader)
        {
            OccurrenceIncidentAction obj = new OccurrenceIncidentAction();
            obj.Fetch(reader, true);
            return obj;
        }
        #endregion

        #region IOccurrenceIncidentAction members
        [ReferenceTypeName("OccurrenceIncidentStage")]
        public virtual int StageID
        {
            get
            {
                // The stage is the action's parent, so the stage ID is the action's ParentID.
                return ParentID;
            }
        }

        public bool Closed
        {
            get { return !mClosedDate.IsEmpty; }
        }

        public bool CanComplete
        {
            get
            {
                // An open action can be completed only while its owning stage is still in Draft.
                return !Closed && OwningStageCanStart;
            }
        }

        /// <summary>
        /// Is the parent stage, with the parent incident, able to start, ie. first stage and in draft state
        /// </summary>
        public bool OwningStageCanStart
        {
            get
            {
                // Walks from the action to its actions collection and then to the stage; if either
                // link is missing or of another type, the result is false.
                OccurrenceIncidentActionsCollection parentCollection = Parent as OccurrenceIncidentActionsCollection;
                if (parentCollection != null)
                {
                    OccurrenceIncidentStage parentStage = parentCollection.Parent as OccurrenceIncidentStage;
                    if (parentStage != null)
                    {
                        return parentStage.WorkflowStatus == WorkflowStatus.Draft;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The number with the prefixed section of identity number for the parent stage and incident removed.
        /// </summary>
        public string ShortNumber
        {
            get
            {
                // A positive temp number wins, so an unsaved action shows e.g. "4" before it has a
                // full number.
                if (mTempNumber > 0)
                {
                    return mTempNumber.ToString();
                }
                return GetShortNumber();
            }
        }

        #endregion

        #region Number stuff

        /// <summary>
        /// The full identity number of the action
        /// </summary>
        public override string Number
        {
            get
            {
                if (mTempNumber > 0)
                {
                    return mTempNumber.ToString();
                }
                else
                {
                    return base.Number;
                }
            }
            set
            {
                base.Number = value;
            }
        }

        internal int TempNumber
        {
            get 
            { 
                return mTempNumber;
            }
            set
            {
                mTempNumber = value;
            }
        }
        
        public void UpdateTempNumber(int tempNumber)
        {
            // Has the same effect as the TempNumber setter, but is public.
            mTempNumber = tempNumber;
        }

        private string GetShortNumber()
        {
            // Returns the text after the last dash. For "12-3-4" the dash is at index 4, giving
            // "4"; with no dash LastIndexOf is -1 and the whole number is returned.
            int lastDashIndex = mNumber.LastIndexOf('-');
            return mNumber.Substring(lastDashIndex + 1, mNumber.Length - (lastDashIndex + 1));
        }

        /// <summary>
        /// When the number is already used, increment it and try again
        /// </summary>
        private void IncrementNumber()
        {
            if (!String.IsNullOrEmpty(mNumber))
            {
                // Splits the number into prefix and counter and rewrites the counter one higher,
                // so "12-3-4" becomes "12-3-5". The last part must parse as an integer.
                string header = mNumber.Substring(0, mNumber.LastIndexOf('-'));
                string currentNumberAsString = GetShortNumber();
                if (!String.IsNullOrEmpty(mNumber))
                {
                    int currentNumberAsInt = int.Parse(currentNumberAsString);
                    mNumber = String.Format("{0}-{1}", header, ++currentNumberAsInt);
                }
            }
        }

        #endregion

        public OccurrenceIncidentStage GetParentStage()
        {
            if (Parent != null && Parent is OccurrenceIncidentActionsCollection)
            {
                return ((OccurrenceIncidentActionsCollection)Parent).GetParentStage();
            }
            return null;
        }

        internal void MarkActionDirty()
        {
            // Exposes CSLA's protected MarkDirty so code in this assembly can force the action to
            // be saved.
            MarkDirty();
        }

        #region IOccurrenceIncidentAction Members

        internal bool IsOverdue
        {
            get
            {
                // Overdue requires an open action with a target date set; the date comparison
                // itself is done by DateUtilities.
                return !Closed && !mTargetDate.IsEmpty && DateUtilities.DateIsOverdue(mTargetDate.Date);
            }
        }
        #endregion

        #region IListedBusinessObject Members

        public override string FriendlyName
        {
            get 
            {
                OccurrenceIncidentStage parent = GetParentStage();
                // Produces "StageTypeName - ShortNumber", or " - 4" when the action has no parent
                // stage.
                return String.Format("{0} - {1}", parent != null ? parent.StageTypeName : "", ShortNumber);
            }
        }
        #endregion


        protected override OccurrenceIncidentAction GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Finds the matching action in the server-side stage's Actions by this action's
                // ID; parentServerObject is expected to be an OccurrenceIncidentStage.
                return (parentServerObject as OccurrenceIncidentStage).Actions.ItemByID(this.ID);
            }
            return null;
        }

        #region IBacchusActionable Members

        [ActionSubType((int)OccurrenceActionSubTypes.OccurrenceIncidentStageActionClosed)]
        [Visibility(VisibilityTargets.Status)]
        public override DateTime ClosedDateTime
        {
            get { return mClosedDate.Date; }
        }

        #endregion

        #region Saving overrides

        protected override void AssignServerDefaults()
        {
            // This runs before the base defaults. A temporary number is exchanged for the
            // permanent one issued by the owning collection, and the temp number is cleared to 0,
            // so Number falls back to the stored value from then on.
            if (mTempNumber > 0)
            {
                mNumber = (ParentCollection as OccurrenceIncidentActionsCollection).GetPermanentActionNumber(mTempNumber);
                mTempNumber = 0;
            }

            // -1 marks an unset creator, which becomes the current user.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            // The can-start date is stamped once, on the first save at which the action is closed
            // or completable; a date that is already set is not overwritten here.
            if(mCanStartDate.IsEmpty)
            {
                if(Closed || CanComplete)
                {
                    mCanStartDate.Date = DateTime.Now;
                }
            }

            base.AssignServerDefaults();
        }
        #endregion

        #region Validation stuff

        protected override void AddServerSideRules()
        {
            base.AddServerSideRules();
            // Both Number rules are server-only, where the database is reachable for the
            // uniqueness check.
            ValidationRules.AddServerRule(CommonRules.StringRequired, "Number");
            ValidationRules.AddServerRule(NumberUniqueRule, "Number");
        }

        protected override void AddClientSideRules()
        {
            base.AddClientSideRules();
            // Description is required through an ordinary rule rather than a server-only one.
            ValidationRules.AddRule(CommonRules.StringRequired, "Description");
        }
        /// <summary>
        /// This rule never fails; instead of reporting a duplicate, it changes the number. The
        /// stored procedure receives Number and this ID and returns a positive value when the
        /// number is taken by another record. The number is then incremented and checked again
        /// until a free one is found: if "12-3-4" is taken and "12-3-5" is free, the result is
        /// "12-3-5".
        /// </summary>
        public static bool NumberUniqueRule(object target, RuleArgs e)
        {
            OccurrenceIncidentAction obj = (OccurrenceIncidentAction)target;
            int returnValue = 0;
            do
            {
                Collection<IDataParameter> parameters = new Collection<IDataParameter>();
                parameters.Add(ConnectionFactory.GetParameter("Number", obj.Number, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("ID", obj.ID, string.Empty, "Sql"));
                returnValue = (int)DatabaseHelper.ExecuteScalar("CheckOccurrenceIncidentActionNumberUnique", parameters, IdentityUtils.GetCurrentUserConnectionID());
                if (returnValue > 0)
                {
                    obj.IncrementNumber();
                }
            } while (returnValue > 0);
            return true;
        }

        #endregion

        #region ISecurableBacchusObject Members

        protected override void ApplySecurity()
        {
            SecurityClient client = SecurityClient.GetInstance();
            // The thread principal's identity must be a BacchusIdentity. Its session and user IDs
            // are used to fetch permissions specific to this action's ID, and viewing is always
            // allowed.
            BacchusIdentity currentIdentity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(currentIdentity.SessionID, this, SecurableObjectType.OccurrenceIncidentAction, currentIdentity.UserID, this.ID);
            mCanView = true;
        }
        #endregion


    }
}
