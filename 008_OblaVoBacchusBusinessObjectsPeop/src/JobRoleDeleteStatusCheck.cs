/*
 * Checks whether a job role may be deleted, loading the check through Session2 with criteria that
 * carry the role's ID. It gives the base class the CountJobRoleReferences stored procedure as its
 * reference check. The constructor sets mCheckForManagedDeletePaths to false.
 */
using System;

using DevExpress.Xpo;
using CSLA;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
	public class JobRoleDeleteStatusCheck : BaseDeleteStatusCheck
	{
		#region Constructors

        private JobRoleDeleteStatusCheck()
        {                       
            mCheckForManagedDeletePaths = false;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// JobRole.StatusCheck calls this, either directly or on a worker thread started by
        /// BeginStatusCheck.
        /// </summary>
        public static JobRoleDeleteStatusCheck GetJobRoleDeleteStatusCheck(JobRole role)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(role.ID, typeof(JobRoleDeleteStatusCheck)))
                as JobRoleDeleteStatusCheck;
        }
        #endregion

        #region Properties

        protected override string ReferenceCheckSprocName
        {
            get { return "CountJobRoleReferences"; }
        }

        #endregion

    }
}
