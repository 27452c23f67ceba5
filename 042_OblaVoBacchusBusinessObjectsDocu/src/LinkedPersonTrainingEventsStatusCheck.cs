/*
 * A read-only check, loaded by document ID through the session, that reports whether the stored
 * procedure named in FetchSProcName returns a positive count for that document. Fetch turns the
 * "Total" column into the flag that IsReferenced exposes.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class LinkedPersonTrainingEventsStatusCheck : BacchusReadOnlyBase
    {
        /// <summary>
        /// Starts false and is only set in Fetch.
        /// </summary>
        bool mIsReferenced = false;
        private LinkedPersonTrainingEventsStatusCheck(){ /* Require use of factory method */}
       
        #region Database Access
        protected override string FetchSProcName
        {
            get { return "CountCompletedTrainingEventsBasedOnDocumentByDocumentID"; }
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Any positive count sets the flag: a Total of 0 gives false, and a Total of 1 or 7
            // gives true.
            mIsReferenced = (reader.GetInt32("Total") > 0);
        }
        #endregion

        #region Properties

        public bool IsReferenced
        {
            get { return mIsReferenced; }
        }
        #endregion

        #region Factory Methods

        public static LinkedPersonTrainingEventsStatusCheck Get(int DocumentID)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(DocumentID, typeof(LinkedPersonTrainingEventsStatusCheck))) as LinkedPersonTrainingEventsStatusCheck;
        }

        #endregion


    }

}
