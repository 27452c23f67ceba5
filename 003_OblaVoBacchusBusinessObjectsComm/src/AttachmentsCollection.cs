using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Base of the child collections of the attachments of a business object (see
    /// ISupportAttachment); each module's collection creates its own kind of attachment.
    /// </summary>
    [Serializable]
    public abstract class AttachmentsCollection : BacchusBusinessCollectionBase
    {
        protected AttachmentsCollection()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new attachment of the module's kind and adds it to the collection.
        /// </summary>
        public abstract Attachment AddNewAttachment();
    }
}
