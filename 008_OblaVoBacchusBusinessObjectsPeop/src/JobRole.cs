/*
 * Implements the concrete job role on top of JobRoleBase. The factories create a role with a
 * session-issued ID, copy an existing role, fetch one by ID through Session2, or load one from a
 * reader row by column position. Saving adds an "Added" event for "JobRole" after the base insert
 * or update. Title uniqueness is checked against the database as a delayed rule. Delete
 * eligibility is checked either synchronously or through an asynchronous delegate that wraps
 * JobRoleDeleteStatusCheck.
 */
using System;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;

using DevExpress.Xpo;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable()]
    public class JobRole : JobRoleBase, IArchiveable, IArchived, ISupportDeleteStatusCheck
    {
        #region Constructors
        
        private JobRole()
        {
            // Every constructor chains to this one, so each instance calls RegisterToObjects
            // exactly once, however it is created.
            RegisterToObjects();
        }

        private JobRole(int ID) : this()
        {   
            SetID(ID); 
        }

        /// <summary>
        /// The chain runs this(Session2.NewID) and then this(), so the copy has a new ID and
        /// registration before any values are copied.
        /// </summary>
        private JobRole(JobRole role) : this(Session2.NewID)
        {
            // Only the description and competencies are copied. Title and Responsibilities keep
            // their empty defaults, so the copy starts with an empty title.
            CopyFromExisting(role);
        }
        #endregion
        
        #region Factory Methods

        public static JobRole NewJobRole()
        {
            return new JobRole(Session2.NewID);
        }

        public static JobRole NewJobRole(JobRole role)
        {
            return new JobRole(role);
        }

        public static JobRole GetJobRole(int ID)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(JobRole))) as JobRole;
        }

        internal static JobRole GetJobRole(SafeDataReader reader)
        {
            var role = new JobRole();
            // false selects FetchViaIndex. The reader's columns must therefore follow the
            // GetSelectProperties order: ID, Title, Description, Responsibilities, IsArchived,
            // Version.
            role.Fetch(reader, false);
            return role;
        }
        #endregion

        #region Security

        protected override void ApplySecurity()
        {
            // anyone can see job roles as they're used to tag courses with required 
            // skillsets. 
            mCanView = true;
        }

        #endregion

        #region Database Update Methods

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // we need to do the insert before we send the event
            base.DoInsertUpdate(helper, args);
            args.AddEvent("JobRole", "Added");
        }

        #endregion

        #region Broken Rules

        protected override void CheckDelayedRules()
        {
            // The TitleNotUnique rule is asserted on Title using the result of a database count,
            // so it reflects saved rows rather than unsaved roles in memory.
            BrokenRules.Assert("TitleNotUnique", Strings.GetResourceString("SJobRoleTitleUnique"),
                "Title", IsTitleDuplicate());
            base.CheckDelayedRules();
        }

        private bool IsTitleDuplicate()
        {
            // Counts JobRole rows with the same title but a different ID, so the role's own saved
            // row never counts against it. For example, renaming role 7 to a title held by role 9
            // gives a count of 1, and the rule is broken.
            RecordsCount count = RecordsCount.GetRecordsCount(new Conjunction(
                new SimpleCondition("JobRole.Title", Operator.EqualTo, mTitle),
                new SimpleCondition("JobRole.ID", Operator.NotEqualTo, ID)),
                "JobRole");

            return count.Count > 0;
        }

        #endregion

        #region CopyFromExisting

        private void CopyFromExisting(JobRole role)
        {
            mDescription = role.Description;
            // The whole source collection is passed to Add. Reading role.Competencies may trigger
            // that role's lazy load first.
            mCompetencies.Add(role.Competencies);
        }

        #endregion

        #region Delete Statys Check


        public IAsyncResult BeginStatusCheck(AsyncCallback callback, Object state)
        {
            // BeginInvoke runs StatusCheck on a thread-pool thread. The returned IAsyncResult must
            // later be passed to EndStatusCheck to collect the result.
            DeleteStatusCheckAsynDelegate del = new DeleteStatusCheckAsynDelegate(StatusCheck);
            return del.BeginInvoke(callback, state);
        }

        public IDeleteStatusCheckResult EndStatusCheck(IAsyncResult ar)
        {
            // The cast to AsyncResult recovers the delegate that started the call, so EndInvoke
            // can return the check result or rethrow its exception.
            System.Runtime.Remoting.Messaging.AsyncResult result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
            DeleteStatusCheckAsynDelegate block = (DeleteStatusCheckAsynDelegate)result.AsyncDelegate;
            return block.EndInvoke(ar);
        }

        public IDeleteStatusCheckResult StatusCheck()
        {
            // Loads the check for this role's current ID. It runs on whichever thread calls it,
            // including the worker thread started by BeginStatusCheck.
            return JobRoleDeleteStatusCheck.GetJobRoleDeleteStatusCheck(this);
        }

        #endregion

        #region Properties

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.JobRole; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Tags; }
        }

        #endregion
    }
}
