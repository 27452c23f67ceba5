/*
 * Represents one auditor action attached to an audit checklist template question, built on the
 * shared AuditorAction type. New instances come from the static factories, which construct the
 * object as a child and then call AssignClientDefaults. Rows from the database come through
 * GetAuditChecklistTemplateQuestionAuditorAction, which skips those defaults. GetServerObject
 * finds the matching action in the parent template question's collection by ID, and NewCriteria
 * supplies the ID-based Criteria the base class asks for.
 */
using System;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

//This file represents the business logic regarding AuditChecklistTemplateQuestionAuditorAction

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public partial class AuditChecklistTemplateQuestionAuditorAction : AuditorAction
    {
        #region Constructors

        #region Create

        /// <summary>
        /// Only this constructor sets mSuspendIEditable to false; the copy constructors keep
        /// whatever the base constructor set.
        /// </summary>
        private AuditChecklistTemplateQuestionAuditorAction()
            : base()
        {
            this.mSuspendIEditable = false;
            this.MarkAsChild();
        }

        /// <summary>
        /// Takes its field values from the given action through the base constructor, and the copy
        /// is still a child of its collection.
        /// </summary>
        private AuditChecklistTemplateQuestionAuditorAction(AuditorAction auditorAction)
            : base(auditorAction)
        {
            this.MarkAsChild();
        }

        private AuditChecklistTemplateQuestionAuditorAction(BankAuditorAction auditorAction)
            : base(auditorAction)
        {
            this.MarkAsChild();
        }

        public static AuditChecklistTemplateQuestionAuditorAction NewAuditChecklistTemplateQuestionAuditorAction()
        {
            AuditChecklistTemplateQuestionAuditorAction action = new AuditChecklistTemplateQuestionAuditorAction();
            // AssignClientDefaults runs only after the object is fully constructed and marked as a
            // child.
            action.AssignClientDefaults();
            return action;
        }

        internal static AuditChecklistTemplateQuestionAuditorAction NewAuditChecklistTemplateQuestionAuditorAction(AuditorAction auditorAction)
        {
            AuditChecklistTemplateQuestionAuditorAction action = new AuditChecklistTemplateQuestionAuditorAction(auditorAction);
            action.AssignClientDefaults();
            return action;
        }

        internal static AuditChecklistTemplateQuestionAuditorAction NewAuditChecklistTemplateQuestionAuditorAction(BankAuditorAction auditorAction)
        {
            AuditChecklistTemplateQuestionAuditorAction action = new AuditChecklistTemplateQuestionAuditorAction(auditorAction);
            action.AssignClientDefaults();
            return action;
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Uses the plain constructor and fills the fields from the reader's current row; no client
        /// defaults are assigned because the values come from storage.
        /// </summary>
        internal static AuditChecklistTemplateQuestionAuditorAction GetAuditChecklistTemplateQuestionAuditorAction(SafeDataReader reader)
        {
            AuditChecklistTemplateQuestionAuditorAction action = new AuditChecklistTemplateQuestionAuditorAction();
            action.Fetch(reader);

            return action;
        }

        #endregion

        #endregion

        #region ServerSide Objects

        /// <summary>
        /// Returns null when there is no parent. Otherwise it casts the parent to
        /// AuditChecklistTemplateQuestion and looks up this action's ID in that question's
        /// AuditorActionsCollection.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as AuditChecklistTemplateQuestion).AuditorActionsCollection.ItemByID(this.ID);
            }

            return null;
        }

        #endregion

        #region Server Requests

        /// <summary>
        /// Overridden with an empty body, so a refetch request leaves the object's fields as they
        /// are.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region Data Access

        #region Fetch

        #region Criteria

        /// <summary>
        /// Holds only the action ID, which starts at -1 until the constructor sets it.
        /// </summary>
        [Serializable]
        private class Criteria : CSLA.CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(AuditChecklistTemplateQuestionAuditorAction))
            {
                this.mID = ID;
            }
        }

        #endregion

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        #endregion

        #endregion
    }
}
