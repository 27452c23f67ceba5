/*
 * Fetches attachment file data through a stored procedure that the caller names. The name travels
 * in the criteria object. DataPortal_Fetch copies it onto the object before running the base
 * fetch, and the SprocName override returns it from then on.
 */
using System;
using System.Collections;
using CSLA;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class GenericAttachmentFileData : AttachmentFileData
    {
        [Serializable()]
        private class GenericCriteria : AttachmentFileData.Criteria
        {
            string mSprocName = string.Empty;

            public GenericCriteria(ArrayList fetchList, IContentReceiver contentReceiver, string sprocName)
                : base(fetchList, contentReceiver, typeof(GenericAttachmentFileData))
            {
                this.mSprocName = sprocName;
            }

            public string SprocName
            {
                get { return this.mSprocName; }
            }
        }

        string mFetchFilesSproc = string.Empty;

        public static GenericAttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver contentReceiver, string sprocName)
        {             
            return Session2.Instance().GetObject(new GenericCriteria(fetchList, contentReceiver, sprocName)) as GenericAttachmentFileData;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // Stored before the base call, so SprocName already returns the caller's name while
            // the base fetch runs; before this it is empty.
            mFetchFilesSproc = ((GenericCriteria)criteria).SprocName;
            base.DataPortal_Fetch(criteria);
        }

        public override string SprocName
        {
            get
            {
                return this.mFetchFilesSproc;
            }
        }
    }
}
