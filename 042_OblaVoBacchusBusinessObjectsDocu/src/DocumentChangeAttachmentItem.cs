using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using CSLA;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	#region DocumentChangeAttachmentItem

	/// <summary>
	/// Encapsulate a Document Change Attachment Item.
	/// </summary>
    [Serializable()]
    public class DocumentChangeAttachmentItem : DocumentAttachmentItem
    {

        #region Constructors/Destructors/Statics/Factory Methods

        /// <summary>
        /// Private - use methodss below.
        /// </summary>
        private DocumentChangeAttachmentItem() : 
            base()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Private - use methodss below.
        /// </summary>
        private DocumentChangeAttachmentItem(int ID) : 
            this()
        {
            // The ID is given at creation so a new item is identified before it is first saved.
            SetID(ID);
        }

        /// <summary>
        /// Create a new instance of DocumentChangeAttachmentItem
        /// </summary>
        /// <returns></returns>
        internal static DocumentChangeAttachmentItem NewDocumentChangeAttachmentItem()
        {
            return new DocumentChangeAttachmentItem(Session2.NewID);
        }

        /// <summary>
        /// Create an instance of DocumentChangeAttachmentItem from the given reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        internal static DocumentChangeAttachmentItem GetDocumentChangeAttachmentItem(SafeDataReader reader) 
        {
            DocumentChangeAttachmentItem attItem = new DocumentChangeAttachmentItem();
            attItem.Fetch(reader);
            return attItem;
        }


        #endregion Constructors/Destructors/Statics/Factory Methods


        #region Common Methods

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Finds the matching server-side item by ID in the change attachment's collection,
                // not in the document attachment's collection.
                return (parentServerObject as Document).DocumentChangeAttachment.AttachmentItems.ItemByID(this.ID);
            }

            return null;
        }

        #endregion
    }
	#endregion
}
