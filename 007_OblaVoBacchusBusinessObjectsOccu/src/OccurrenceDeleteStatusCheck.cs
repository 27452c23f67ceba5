/*
 * Checks whether an occurrence can be deleted. Reference checking is switched off in the
 * constructor, and linked attachment paths come from the SelectOccurrenceLinkedAttachmentPaths
 * stored procedure. Instances are loaded only through the Session, keyed by the occurrence's ID.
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
    public class OccurrenceDeleteStatusCheck : DeleteStatusCheckBase
    {
        #region Constructor

        private OccurrenceDeleteStatusCheck()
        {
            mCheckForReferences = false;
        }

        #endregion

        #region Factory Methods

        public static OccurrenceDeleteStatusCheck GetOccurrenceDeleteStatusCheck(Occurrence occurrence)
        {
            // Returns null if the Session yields any type other than OccurrenceDeleteStatusCheck.
            return OblaVo.Bacchus.Core.Components.Session.Instance().GetObject(new DefaultCriteria(occurrence.ID, typeof(OccurrenceDeleteStatusCheck))) as OccurrenceDeleteStatusCheck;
        }

        #endregion

        protected override string ManagedAttachmentCheckSprocName
        {
            get { return "SelectOccurrenceLinkedAttachmentPaths"; }
        }
    }
}
