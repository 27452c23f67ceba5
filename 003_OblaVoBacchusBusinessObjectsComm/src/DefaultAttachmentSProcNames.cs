using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Simple implementation of IAttachmentSProcProvider as a value type
    /// </summary>
    [Serializable]
    public class DefaultAttachmentSProcNames : IAttachmentSProcProvider
    {
        #region Private fields

        private string mRootClassName;

        #endregion

        #region Constructor

        public DefaultAttachmentSProcNames(string rootClassName)
        {
            // A null name is refused; an empty name would still give names such as
            // "SelectAttachmentsByIDOnID".
            if (rootClassName == null)
                throw new ArgumentNullException("rootClassName");
            mRootClassName = rootClassName;
        }

        #endregion

        #region IAttachmentSProcProvider Members

        /// <summary>
        /// Holds the name of the sproc used to fetch the details for the attachments 
        /// (as opposed to the actual attachment items)
        /// </summary>
        public string FetchAttachmentsByID
        {
            get
            {
                // The root name is used three times; for "Incident" this gives
                // "SelectIncidentAttachmentsByIncidentIDOnIncidentID".
                return string.Format("Select{0}AttachmentsBy{0}IDOn{0}ID", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to fetch the actual attachment items
        /// </summary>
        public string FetchAttachmentItemsByID
        {
            get
            {
                // For "Incident" this gives
                // "SelectIncidentAttachmentItemsByIncidentAttachmentIDOnIncidentAttachmentID".
                return string.Format("Select{0}AttachmentItemsBy{0}AttachmentIDOn{0}AttachmentID", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to update the details of the attachments 
        /// (as opposed to the actual attachment items)
        /// </summary>
        public string UpdateAttachmentByID
        {
            get
            {
                return string.Format("Update{0}AttachmentByPK", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to update the actual attachment items
        /// </summary>
        public string UpdateAttachmentItemsByID
        {
            get
            {
                return string.Format("Update{0}AttachmentItemByPK", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to insert a new attachment (header details only)
        /// </summary>
        public string InsertAttachment
        {
            get
            {
                return string.Format("InsertNew{0}Attachment", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to insert a new attachment item
        /// </summary>
        public string InsertAttachmentItem
        {
            get
            {
                return string.Format("InsertNew{0}AttachmentItem", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to delete an attachment
        /// </summary>
        public string DeleteAttachmentByPK
        {
            get
            {
                return string.Format("Delete{0}AttachmentByPK", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to delete an attachment item
        /// </summary>
        public string DeleteAttachmentItemByPK
        {
            get
            {
                return string.Format("Delete{0}AttachmentItemByPK", this.mRootClassName);
            }
        }

        /// <summary>
        /// Holds the name of the sproc used to fetch the object graph for an Attachment item
        /// </summary>
        public string FetchFileDataByPK
        {
            get
            {
                return string.Format("Select{0}AttachmentItemFileDataByPK", this.mRootClassName);
            }
        }
        #endregion
    }
}
