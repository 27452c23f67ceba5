/*
 * Makes stored-procedure names for attachment items by putting the parent class name into fixed
 * patterns. Only the item-level names are available. The attachment-level properties throw
 * NotSupportedException, so callers must stick to the item procedures. For parent "Supplier",
 * FetchAttachmentItemsByID gives "SelectSupplierAttachmentItemsBySupplierIDOnSupplierID".
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class SingleAttachmentSProcNames: IAttachmentSProcProvider
    {
        private string mRootClassName;

        public SingleAttachmentSProcNames(string parentClassName)
        {
            // A null name throws, and the exception reports the parameter as "rootClassName"; an
            // empty string is accepted.
            if (parentClassName == null)
            {
                throw new ArgumentNullException("rootClassName");
            }
            mRootClassName = parentClassName;
        }

        #region IAttachmentSProcProvider Members

        public string FetchAttachmentsByID
        {
            get { throw new NotSupportedException(); }
        }

        public string FetchAttachmentItemsByID
        {
            // The class name fills all three {0} slots.
            get { return String.Format("Select{0}AttachmentItemsBy{0}IDOn{0}ID", mRootClassName); }
        }

        public string UpdateAttachmentByID
        {
            get { throw new NotSupportedException(); }
        }

        public string UpdateAttachmentItemsByID
        {
            get { return String.Format("Update{0}AttachmentItemByPK", mRootClassName); }
        }

        public string InsertAttachment
        {
            get { throw new NotSupportedException(); }
        }

        public string InsertAttachmentItem
        {
            get { return String.Format("InsertNew{0}AttachmentItem", mRootClassName); }
        }

        public string DeleteAttachmentByPK
        {
            get { throw new NotSupportedException(); }
        }

        public string DeleteAttachmentItemByPK
        {
            get { return String.Format("Delete{0}AttachmentItemByPK", mRootClassName); }
        }

        public string FetchFileDataByPK
        {
            get { return String.Format("Select{0}AttachmentItemFileDataByPK", mRootClassName); }
        }
        #endregion
    }
}
