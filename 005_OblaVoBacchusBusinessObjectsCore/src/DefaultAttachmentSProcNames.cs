/*
 * Builds the attachment stored-procedure names for one root class by inserting the class name into
 * fixed patterns. For example, a root class name of Job gives SelectJobAttachmentsByJobIDOnJobID
 * for FetchAttachmentsByID and InsertNewJobAttachment for InsertAttachment. Every property formats
 * its pattern anew on each access.
 */
using System;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable]
    public class DefaultAttachmentSProcNames : IAttachmentSProcProvider

    {

        private string mRootClassName;

        /// <summary>
        /// Null throws ArgumentNullException. An empty name is accepted and yields names without a
        /// class part, such as SelectAttachmentsByIDOnID.
        /// </summary>
        public DefaultAttachmentSProcNames(string rootClassName)
        {
            if (rootClassName == null)
            {
                throw new ArgumentNullException("rootClassName");
            }
            mRootClassName = rootClassName;

        }
        public string FetchAttachmentsByID
        {
            get
            {
                return String.Format("Select{0}AttachmentsBy{0}IDOn{0}ID", mRootClassName);
            }
        }

        public string FetchAttachmentItemsByID
        {
            get
            {
                // The class name appears three times. For Job this gives
                // SelectJobAttachmentItemsByJobAttachmentIDOnJobAttachmentID.
                return String.Format("Select{0}AttachmentItemsBy{0}AttachmentIDOn{0}AttachmentID", mRootClassName);
            }
        }

        public string UpdateAttachmentByID
        {
            get 
            {
                return String.Format("Update{0}AttachmentByPK", mRootClassName);
            }
        }

        public string UpdateAttachmentItemsByID
        {
            get
            {
                return String.Format("Update{0}AttachmentItemByPK", mRootClassName);
            }
        }

        public string InsertAttachment
        {
            get
            {
                return String.Format("InsertNew{0}Attachment", mRootClassName);
            }
        }    

        public string InsertAttachmentItem
        {
            get
            {
                return String.Format("InsertNew{0}AttachmentItem", mRootClassName);
            }
        }

        public string DeleteAttachmentByPK
        {
            get
            {
                return String.Format("Delete{0}AttachmentByPK", mRootClassName);
            }
        }

        public string DeleteAttachmentItemByPK
        {
            get
            {
                return String.Format("Delete{0}AttachmentItemByPK", mRootClassName);
            }
        }

        public string FetchFileDataByPK
        {
            get
            {
                return String.Format("Select{0}AttachmentItemFileDataByPK", mRootClassName);
            }
        }
    }
}
