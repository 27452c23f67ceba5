using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// DocumentRevisionAttachmentItemsCollection business object specialized from AttachmentItemsCollection class
    /// </summary>   
    [Serializable()]
    public class DocumentRevisionAttachmentItemsCollection : AttachmentItemsCollection
    {
        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachmentItemsCollection"/> class
        /// </summary>
        protected DocumentRevisionAttachmentItemsCollection()
        {                  
            // Sorting and finding are switched on for binding, and the collection is saved through
            // its attachment.
            AllowSort = true;
            AllowFind = true;      
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachmentItemsCollection"/> class
        /// </summary>
        internal static DocumentRevisionAttachmentItemsCollection NewDocumentRevisionAttachmentItemsCollection()
        {
            return new DocumentRevisionAttachmentItemsCollection(); 
        }

        /// <summary>
        /// Creates an instance of an exisiting <see cref="DocumentRevisionAttachmentItemsCollection"/> class
        /// </summary>
        /// <param name="parent">The <see cref="DocumentRevisionAttachment"/> to which this collection belongs</param>
        internal static DocumentRevisionAttachmentItemsCollection GetDocumentRevisionAttachmentItemsCollection(DocumentRevisionAttachment parent)
        {                     
            // Loads the item rows for the parent's ID, which is the revision ID.
            DocumentRevisionAttachmentItemsCollection returnObject = new DocumentRevisionAttachmentItemsCollection();		
            returnObject.Fetch(parent);
            return returnObject;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Encapsulates the fetching mechanism for the <see cref="DocumentRevisionAttachmentItemsCollection"/>
        /// </summary>
        /// <param name="parent">The attachment to which the items belong</param>
        protected void Fetch(DocumentRevisionAttachment parent)
        {
            // The reader and connection are closed in finally blocks, even on the early return.
            using (IDbConnection conn = CreateConnection())
	        {
                conn.Open();
		        try
		        {		
			        AdoHelper helper = AdoHelper.CreateHelper(Provider);

			        using(SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectDocumentRevisionAttachmentItemsByRevisionID", parent.ID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {				
                                List.Add(DocumentRevisionAttachmentItem.GetDocumentRevisionAttachmentItem(reader));
                            }

                            return;
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }                                        
		        }
                finally
                {
                    conn.Close();
                }
	        }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Both AddNew overloads return null, so items cannot be added through this collection.
        /// </summary>
        public override AttachmentItem AddNewAttachmentItem()
        {
            return null;
        }

        public override AttachmentItem AddNewAttachmentItem(string sourcePath, string displayFileName, string displayPath, long fileSize, DateTime modifiedDate)
        {
            return null;
        }
        #endregion
    }
}
