/*
 * Defines the child requirement that belongs to a job role competency, and the collection that
 * holds those requirements. A requirement is created with a temporary session ID, either through
 * the static factories or through the collection's Add methods. It can also be built row by row
 * from a data reader when the collection fetches with its stored procedure. A duplicate check runs
 * twice: CheckSimpleRules tests against the in-memory parent collection, and CheckDelayedRules
 * tests against the server copy of a saved parent competency. On insert and modify, the parent ID
 * is appended as the competency parameter, and Contains matches on ID, template or title through
 * IsSameRequirement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.DataAccess;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class JobRoleRequirement : RequirementBase
    {

        #region Constructors

        /// <summary>
        /// Every other constructor chains here, so each instance is marked as a child and
        /// registered before any ID is set.
        /// </summary>
        private JobRoleRequirement()
        {
            MarkAsChild();
            RegisterToObjects();
        }

        /// <summary>
        /// The chain to the parameterless constructor runs child marking and registration before
        /// SetID assigns the ID.
        /// </summary>
        private JobRoleRequirement(int ID)
            : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// Takes a fresh session ID and copies the template's ID and title. The stored template ID
        /// is one of the values IsSameRequirement compares.
        /// </summary>
        private JobRoleRequirement(TrainingEventTemplate template)
            : this(Session2.NewID)
        {
            this.mEventTemplateID = template.ID;
            this.mTitle = template.Title;
        }

        #endregion

        #region Creators

        internal static JobRoleRequirement NewJobRoleRequirement()
        {
            // Session2.NewID supplies the ID that an unsaved requirement carries until it is
            // stored.
            return new JobRoleRequirement(Session2.NewID);
        }

        /// <summary>
        /// CreateNewRequirement in the collection calls this overload to build a job role
        /// requirement from an existing requirement of any RequirementBase type.
        /// </summary>
        internal static JobRoleRequirement NewJobRoleRequirement(RequirementBase existing)
        {
            JobRoleRequirement lNewReqt = new JobRoleRequirement(Session2.NewID);

            lNewReqt.CopyValuesTo(existing);

            return lNewReqt;
        }

        public static JobRoleRequirement NewJobRoleRequirement(string reqTitle)
        {
            JobRoleRequirement lNewReqt = new JobRoleRequirement(Session2.NewID);

            // Only the title is set here. Two requirements made this way with the same title
            // therefore count as the same in IsSameRequirement, even though their IDs differ.
            lNewReqt.mTitle = reqTitle;

            return lNewReqt;
        }

        internal static JobRoleRequirement NewJobRoleRequirement(TrainingEventTemplate template)
        {
            return new JobRoleRequirement(template);
        }

        internal static JobRoleRequirement GetJobRoleRequirement(SafeDataReader reader)
        {
            // Uses the parameterless constructor because Fetch supplies the ID from the current
            // reader row.
            JobRoleRequirement lReqt = new JobRoleRequirement();
            lReqt.Fetch(reader, true);
            return lReqt;
        }

        #endregion

        #region Rule Checking

        /// <summary>
        /// Rule checking to ensure uniquness of a requirement.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            base.CheckSimpleRules();
            // Checks against the collection this requirement currently sits in, so a duplicate is
            // caught before anything is saved.
            this.CheckUniqueRequirementRule(this.Parent as JobRoleRequirementsCollection);
        }

        protected override void CheckDelayedRules(BacchusBusinessBase serverState, BacchusBusinessBase parentServerState)
        {
            base.CheckDelayedRules(serverState, parentServerState);

            // If the parentServerState has an ID of "-1" then it is not yet saved, and this 
            // check is already done when the validation of the list occurs (also on the client)
            if (parentServerState != null && parentServerState.ID > -1)
            {
                // For a saved parent, the check runs against the requirement list held by the
                // server-side parent, which is cast to JobRoleCompetency.
                this.CheckUniqueRequirementRule((parentServerState as JobRoleCompetency).Requirements);
            }
        }

        private void CheckUniqueRequirementRule(JobRoleRequirementsCollection collection)
        {
            // A duplicate breaks a rule tied to the Title property, so the resource message is
            // shown against the title.
            if (collection.IsDuplicateRequirement(this))
            {
                this.BrokenRules.Assert("RequirmentNotUnique", Strings.GetResourceString("SJobRoleRequirementNotUnique"), "Title", true);
            }
        }

        #endregion

        #region DB Functions

        /// <summary>
        /// provide any custom parameters
        /// </summary>
        /// <param name="updateType"></param>
        /// <returns></returns>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            IDataParameter[] ret = base.GetParametersCollection(updateType);

            // Only inserts and modifies get the extra parameter; every other update type returns
            // the base parameters unchanged.
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {
                // The base array is copied into an ArrayList so one more parameter can be
                // appended, then converted back to an IDataParameter array.
                System.Collections.ArrayList arrParams =
                    new System.Collections.ArrayList(ret);
                // ParentID is sent as @CompetencyID, which writes the row under its owning
                // competency.
                arrParams.Add(ConnectionFactory.GetParameter("@CompetencyID", this.ParentID, -1, "Sql"));
                return arrParams.ToArray(typeof(IDataParameter)) as IDataParameter[];
            }
            else
            {
                return ret;
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds this requirement's counterpart among the server parent's requirements by
            // matching ID. With no server parent, null is returned.
            if (parentServerObject != null)
            {
                return (parentServerObject as JobRoleCompetency).Requirements.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region DB overrides

        protected override string FetchSProcName
        {
            get 
            {
                // The same procedure name is returned by the collection's FetchSprocName.
                return "SelectJobRoleRequirementByCompetencyIDOnCompetencyID";
            }
        }

        internal bool IsSameRequirement(JobRoleRequirement reqt)
        {
            // Three tests, any one of which makes two requirements match: equal IDs; the
            // argument's template ID is not -1 and equals this one's; or equal titles. Example:
            // IDs 5 and 9, both with template -1 and both titled "First Aid", match on title. If
            // the titles differ, they do not match.
            return (reqt.ID == this.ID ||
                ((reqt.EventTemplateID != -1 && 
                reqt.EventTemplateID == this.mEventTemplateID)
                || reqt.Title == this.mTitle));
        }

        #endregion

    }

    [Serializable]
    public class JobRoleRequirementsCollection : RequirementsCollectionBase
    {
        #region Constructors

        private JobRoleRequirementsCollection()
        {
        }

        #endregion
    
        #region Child access

        // Uses Item rather than ItemByID as ItemByID does not work for unsaved items.
        public JobRoleRequirement this[int index]
        {
            get
            {
                // Reads the underlying List by position. An entry that is not a JobRoleRequirement
                // comes back as null.
                return List[index] as JobRoleRequirement;
            }
        }

        #endregion

        #region Creators

        /// <summary>
        /// Creates a new Job Role requirement, adding it to the collection.
        /// </summary>
        public JobRoleRequirement AddNewJobRoleRequirement()
        {
            JobRoleRequirement lNewReqt = JobRoleRequirement.NewJobRoleRequirement();

            // The requirement is created unattached by the static factory and only joins this
            // collection through Add.
            this.Add(lNewReqt);

            return lNewReqt;
        }

        /// <summary>
        /// Creates a new Job Role Requirement from the given template, adding it to the collection.
        /// </summary>
        public JobRoleRequirement AddNewJobRoleRequirement(TrainingEventTemplate template)
        {
            JobRoleRequirement lNewReqt = JobRoleRequirement.NewJobRoleRequirement(template);

            this.Add((RequirementBase)lNewReqt);

            return lNewReqt;
        }

        public JobRoleRequirement AddNewJobRoleRequirement(string reqTitle)
        {
            JobRoleRequirement lNewReqt = JobRoleRequirement.NewJobRoleRequirement(reqTitle);

            this.Add(lNewReqt);

            return lNewReqt;
        }

        #endregion

        #region Nested Collections - IF Any

        public JobRoleRequirement GetByID(int ID)
        {
            // Scans the list in order and returns the first entry whose ID equals the argument, or
            // null if none does. Cast throws if the list holds any other type.
            return List.Cast<JobRoleRequirement>().FirstOrDefault<JobRoleRequirement>(
                delegate(JobRoleRequirement child) { return child.ID.Equals(ID); });
        }

        #endregion

        #region "Client/Server" - old CSLA style Factories
        
        internal static JobRoleRequirementsCollection NewJobRoleRequirementsCollection()
        {
            return new JobRoleRequirementsCollection();
        }

        internal static JobRoleRequirementsCollection GetJobRoleRequirementsCollection(JobRoleCompetency parent)
        {
            // Loads through the session, using the parent competency's ID as criteria. The result
            // is cast with as, so an unexpected type yields null.
            return Session2.Instance().GetList(
                new BacchusBusinessCollectionBase.DefaultCriteria(parent.ID, typeof(JobRoleRequirementsCollection))
                ) as JobRoleRequirementsCollection;
        }

        #endregion

        #region DB

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            // Each row the base fetch reads becomes one requirement through GetJobRoleRequirement.
            return JobRoleRequirement.GetJobRoleRequirement(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectJobRoleRequirementByCompetencyIDOnCompetencyID";
            }
        }

        #endregion

        public override bool Contains(RequirementBase requirement)
        {
            // A requirement of any other type is never reported as contained, even when its title
            // matches an entry.
            if (!(requirement is JobRoleRequirement))
            {
                return false;
            }

            // Stops at the first existing entry that IsSameRequirement accepts.
            foreach (JobRoleRequirement existing in this.List)
            {
                if (existing.IsSameRequirement(requirement as JobRoleRequirement))
                {
                    return true;
                }
            }

            return false;
        }

        protected override RequirementBase CreateNewRequirement(RequirementBase existingReqt)
        {
            // The base collection calls this to create a requirement of this type from an existing
            // one.
            return JobRoleRequirement.NewJobRoleRequirement(existingReqt);
        }
    }
}
