/*
 * Fetches file content for compliment attachment items through the session. The static factory
 * wraps the fetch list and content receiver in a criteria object typed to this class, and
 * SprocName names the stored procedure that selects item file data.
 */
using System;
using System.Collections;

using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    [Serializable]
    public class CustomerComplimentAttachmentFileData : AttachmentFileData
    {
        #region DataPortal Overrides

        #region Criteria

        [Serializable]
        class CustomerComplimentCriteria : Criteria
        {
            public CustomerComplimentCriteria(ArrayList fetchList, IContentReceiver contentReceiver)
                : base(fetchList, contentReceiver, typeof(CustomerComplimentAttachmentFileData))
            {
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns null if the session gives back an object of another type.
        /// </summary>
        public static CustomerComplimentAttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver contentReceiver)
        {
            return Session2.Instance().GetObject(new CustomerComplimentCriteria(fetchList, contentReceiver)) as CustomerComplimentAttachmentFileData;
        }

        #region IBusinessBase Overrides and Implementation

        public override string FriendlyName
        {
            get { return "CustomerComplimentAttachmentItemUpdated"; }
        }
        #endregion

        public override string SprocName
        {
            get { return "SelectCustomerComplimentAttachmentItemFileDataByPK"; }
        }
    }
}
