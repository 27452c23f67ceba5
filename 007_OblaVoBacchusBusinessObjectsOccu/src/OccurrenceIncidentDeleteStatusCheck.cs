/*
 * Checks whether an occurrence incident can be deleted, using the
 * SelectOccurrenceIncidentLinkedAttachmentPaths stored procedure for attachment paths with
 * reference checking switched off. The caller's choice of whether the incident's occurrences are
 * deleted too travels in ReferenceCheckCriteria. DataPortal_Fetch copies it into
 * mDeletingOccurrences, which sets how many attachment result sets are expected.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Garnoro.BusinessObjects.OccurrencesCommon;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class OccurrenceIncidentDeleteStatusCheck : DeleteStatusCheckBase
    {
        #region Attributes

        /// <summary>
        /// Carries the incident ID together with the deleteOccurrences flag, since the default
        /// criteria holds only an ID and a type.
        /// </summary>
        [Serializable]
        private class ReferenceCheckCriteria : BacchusReadOnlyBase<DeleteStatusCheckBase>.DefaultCriteria
        {
            public bool DeleteOccurrences { get; private set; }

            public ReferenceCheckCriteria(int id, Boolean deleteOccurrences) : base(id, typeof(OccurrenceIncidentDeleteStatusCheck))
            {
                DeleteOccurrences = deleteOccurrences;
            }
        }
        
        #endregion


        /// <summary>
        /// Set only in DataPortal_Fetch; it stays false on an instance that has not been fetched.
        /// </summary>
        private bool mDeletingOccurrences;

        #region Constructor

        private OccurrenceIncidentDeleteStatusCheck()
        {
            mCheckForReferences = false;
        }

        #endregion

        #region Factory Methods

        public static OccurrenceIncidentDeleteStatusCheck GetOccurrenceIncidentDeleteStatusCheck(OccurrenceIncident incident, bool deleteOccurrences)
        {
            return OblaVo.Bacchus.Core.Components.Session.Instance().GetObject(new ReferenceCheckCriteria(incident.ID, deleteOccurrences)) as OccurrenceIncidentDeleteStatusCheck;
        }

        #endregion

        /// <summary>
        /// The cast requires a ReferenceCheckCriteria; any other criteria throws. The flag is
        /// stored before the base fetch runs, so AttachmentResultSetCount already reflects it
        /// during that fetch.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            ReferenceCheckCriteria crit = (ReferenceCheckCriteria)criteria;
            mDeletingOccurrences = crit.DeleteOccurrences;
            base.DataPortal_Fetch(criteria);
        }


        protected override string ManagedAttachmentCheckSprocName
        {
            get { return "SelectOccurrenceIncidentLinkedAttachmentPaths"; }
        }

        protected override int AttachmentResultSetCount
        {
            get
            {
                // Three result sets are expected when occurrences are deleted with the incident,
                // and two otherwise.
                return mDeletingOccurrences ? 3 : 2;
            }
        }
    }
}
