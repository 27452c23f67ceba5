using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Utilities;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// DocumentRevisionAttachmentItem business object specialized from AttachmentItem class
    /// </summary>   
    [Serializable()]
    public class DocumentRevisionAttachmentItem : AttachmentItem
    {
        #region Business Methods

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachmentItem"/> class
        /// </summary>
        protected DocumentRevisionAttachmentItem()
        { 
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachmentItem"/> class using
        /// the given ID value
        /// </summary>
        private DocumentRevisionAttachmentItem(int id) : this()
		{	
			SetID(id);
		}
        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachmentItem"/> class
        /// </summary>
        internal static DocumentRevisionAttachmentItem NewDocumentRevisionAttachmentItem()
        { 
            // The new item gets a session ID before it is saved.
            return new DocumentRevisionAttachmentItem(Session2.NewID);
        }

        /// <summary>
        /// Gets an instance of <see cref="DocumentRevisionAttachmentItem"/> from the Data Source
        /// </summary>
        /// <param name="reader">the <see cref="SafeDataReader"/> with the values that
        /// compose the <see cref="DocumentRevisionAttachmentItem"/></param>
        /// <returns>A <see cref="DocumentRevisionAttachmentItem"/> class</returns>
        internal static DocumentRevisionAttachmentItem GetDocumentRevisionAttachmentItem(SafeDataReader reader)
        {
            DocumentRevisionAttachmentItem returnObject = new DocumentRevisionAttachmentItem();		
            returnObject.Fetch(reader);
            return returnObject;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Encapsulates the fetching mechanism for the <see cref="DocumentRevisionAttachmentItem"/>
        /// </summary>
        /// <param name="reader">the <see cref="SafeDataReader"/> instance with all the column name values</param>        
        protected void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mAbsolutePath = reader.GetString("AbsolutePath");
            mRelativePath = reader.GetString("RelativePath");
            mDisplayFileName = reader.GetString("DisplayFileName");
            mFileSize = reader.GetInt64("FileSize");
            mExtension = reader.GetString("Extension");
            // An empty date value is read as the minimum date, following the setting of the
            // current value.
            mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
            mIsIndex = reader.GetBoolean("IsIndex");
            mIsEmbedded = reader.GetBoolean("IsEmbedded");
            // Copies at most 8 bytes of the Version column into VersionString, which must already
            // hold at least 8 bytes.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
            
            // The object ID follows the row ID set above, so this line must come after SetID.
            mOID = ID;

            MarkOld();
        }
        
        /// <summary>
        /// Returns no criteria and ReFetch is empty, so the item is never loaded alone; it always
        /// comes through its collection.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return null;
        }

        protected override void ReFetch()
        {
        }

        public override string FriendlyName
        {
            get { return ID.ToString();  }
        }
        #endregion
    }
}
