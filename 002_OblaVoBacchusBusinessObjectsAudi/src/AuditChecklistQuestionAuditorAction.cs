/*
 * Child business object for an auditor action on an audit checklist question, extending
 * AuditorAction with a checked flag. It is created empty, copied from an AuditorAction or
 * BankAuditorAction, or loaded from a reader row. The base Fetch reads the shared columns and this
 * class then adds IsChecked. When saved, the flag is appended to the base parameters for every
 * update type except delete.
 */
using System;
using System.Collections;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditChecklistQuestionAuditorAction : AuditorAction
    {
        /// <summary>
        /// Backing field for IsChecked; Fetch and CopyValuesTo write it directly, so no change
        /// notification is raised.
        /// </summary>
        protected bool mIsChecked;


        #region Constructors

        private AuditChecklistQuestionAuditorAction()
        {
            // Only the parameterless constructor sets mSuspendIEditable to false; the copy
            // constructors keep whatever the base constructor leaves.
            mSuspendIEditable = false;
            MarkAsChild();
        }

        private AuditChecklistQuestionAuditorAction(AuditorAction auditorAction) : base(auditorAction)
        {
            MarkAsChild();
        }

        private AuditChecklistQuestionAuditorAction(BankAuditorAction auditorAction) : base(auditorAction)
        {
            MarkAsChild();
        }

        #endregion

        [Visibility(VisibilityTargets.List)]
        public bool IsChecked
        {
            get => mIsChecked;
            set
            {
                // Assigning the current value again neither marks the object dirty nor raises a
                // notification.
                if (value != mIsChecked)
                {
                    mIsChecked = value;
                    MarkDirtyNotify("IsChecked", mIsChecked);
                }
            }
        }

        #region Factory Methods

        public static AuditChecklistQuestionAuditorAction NewAuditChecklistQuestionAuditorAction()
        {
            AuditChecklistQuestionAuditorAction returnValue = new AuditChecklistQuestionAuditorAction();
            // Each New factory applies client defaults after construction, while the reader-based
            // factory does not, because its values come from the row.
            returnValue.AssignClientDefaults();
            return returnValue;
        }

        internal static AuditChecklistQuestionAuditorAction NewAuditChecklistQuestionAuditorAction(
            AuditorAction auditorAction)
        {
            AuditChecklistQuestionAuditorAction returnValue = new AuditChecklistQuestionAuditorAction(auditorAction);
            returnValue.AssignClientDefaults();
            return returnValue;
        }

        internal static AuditChecklistQuestionAuditorAction NewAuditChecklistQuestionAuditorAction(
            BankAuditorAction auditorAction)
        {
            AuditChecklistQuestionAuditorAction returnValue = new AuditChecklistQuestionAuditorAction(auditorAction);
            returnValue.AssignClientDefaults();
            return returnValue;
        }

        internal static AuditChecklistQuestionAuditorAction GetAuditChecklistQuestionAuditorAction(SafeDataReader reader)
        {
            AuditChecklistQuestionAuditorAction returnValue = new AuditChecklistQuestionAuditorAction();
            returnValue.Fetch(reader);
            return returnValue;
        }

        #endregion

        #region Client-Server Transfer

        protected override void Fetch(SafeDataReader reader)
        {
            base.Fetch(reader);
            // The flag is read after the base columns, and MarkOld then flags the loaded object as
            // already stored.
            mIsChecked = reader.GetBoolean("IsChecked");
            MarkOld();
        }

        #endregion

        #region Data Portal Operations

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            return parentServerObject == null
                ? null
                : (parentServerObject as AuditChecklistQuestion).AuditorActionsCollection.ItemByID(ID);
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);

            // The flag is taken from dbObj only when dbObj is of this type; for any other type
            // this object's flag stays unchanged.
            AuditChecklistQuestionAuditorAction x = dbObj as AuditChecklistQuestionAuditorAction;
            if (x != null)
            {
                mIsChecked = x.IsChecked;
            }
        }

        /// <summary>
        /// Left empty, so no reload takes place here.
        /// </summary>
        protected override void ReFetch()
        {
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes send only the base parameters, while other updates append @IsChecked; for
            // example, if the base returns four parameters, an insert sends five.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList paramList = new ArrayList(base.GetParametersCollection(updateType));
            paramList.Add(ConnectionFactory.GetParameter("@IsChecked", mIsChecked, false, "Sql"));
            return (IDataParameter[]) paramList.ToArray(typeof(IDataParameter));
        }

        #endregion

        #region Data Access Operations

        [Serializable]
        private class Criteria : CSLA.CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID) : base(typeof(AuditChecklistQuestionAuditorAction))
            {
                mID = ID;
            }
        }

        #endregion
    }
}
