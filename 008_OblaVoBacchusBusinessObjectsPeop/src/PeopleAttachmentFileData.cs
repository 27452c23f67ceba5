/*
 * Fetches people-module attachment file data through the session, using a private criteria type
 * that names this class. The overridden friendly name and stored procedure name identify the
 * people variant.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class PeopleAttachmentFileData : AttachmentFileData
    {
        #region Creators

        public new static PeopleAttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver contentReceiver)
        {
            // The new modifier hides the base factory, so calls made through this type use people
            // criteria. The as cast yields null if the session returns another type.
            return Session2.Instance().GetObject(new PeopleCriteria(fetchList, contentReceiver)) as PeopleAttachmentFileData;
        }

        #endregion

        #region Override defined properties

        public override string FriendlyName
        {
            get
            {
                return "PersonAttachmentItemUpdated";
            }
        }

        public override string SprocName
        {
            get
            {
                return "SelectPersonAttachmentItemFileDataByPK";
            }
        }

        #endregion

        #region Serializable criteria

        [Serializable]
        private class PeopleCriteria : Criteria
        {
            /// <summary>
            /// Passing typeof(PeopleAttachmentFileData) to the base criteria tells the session
            /// which type to build.
            /// </summary>
            public PeopleCriteria(ArrayList fetchList, IContentReceiver contentReceiver)
                : base(fetchList, contentReceiver, typeof(PeopleAttachmentFileData))
            {
            }
        }

        #endregion
        
    }
}
