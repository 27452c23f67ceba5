/*
 * Loads and saves the individual files that belong to one audit attachment.
 * AuditAttachmentItemsCollection.Fetch runs the stored procedure named by SprocName with the
 * parent attachment's ID, adds one item per row through AddRecordToList and then calls
 * CalculateChecksum; SprocName and AddRecordToList are virtual so a derived collection can change
 * the query and the row mapping. AddNewAttachmentItem creates child items with a fresh ID and
 * fills them from file details. When an item is saved, GetParametersCollection turns its fields
 * into stored-procedure parameters.
 */
using System;
using System.Data;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    #region AuditAttachmentItem

    [Serializable]
    public class AuditAttachmentItem : AttachmentItem
    {
        #region Constructors

        /// <summary>
        /// Protected so a derived item type can use it; every item is marked as a child.
        /// </summary>
        protected AuditAttachmentItem() : base( )
        {
			// Require use of factory methods
			MarkAsChild();
        }

        /// <summary>
        /// Runs the protected constructor first, so the item is already a child when its ID is set.
        /// </summary>
        private AuditAttachmentItem( int ID ) : this()
        {
            SetID( ID );
        }

		#endregion

		#region Properties
		#region Child Properties

        public int AuditAttachmentID
        {
			get { return ParentID; }
        }

		#endregion
        #endregion
  
        #region Factory Methods

        /// <summary>
        /// Creates a new AttachmentItem
        /// </summary>
        internal static AuditAttachmentItem NewAuditAttachmentItem( )
        {
            // Takes a fresh ID from Session2.NewID for the new item.
            return new AuditAttachmentItem(Session2.NewID);
        }

        internal static AuditAttachmentItem GetAuditAttachmentItem( SafeDataReader reader )
        {
            // Uses the parameterless constructor because Fetch sets the ID from the row.
            AuditAttachmentItem returnVal = new AuditAttachmentItem();
            returnVal.Fetch( reader );
            return returnVal;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Protected so a derived item can reuse the same column mapping.
        /// </summary>
        protected void Fetch( SafeDataReader reader )
        {
            // Value properties
            SetID( reader.GetInt32( "ID" ) );
            SetParentID( reader.GetInt32( "AuditAttachmentID" ) );
            mAbsolutePath = reader.GetString( "AbsolutePath" );
            mRelativePath = reader.GetString( "RelativePath" );
            mDisplayFileName = reader.GetString( "DisplayFileName" );
            mFileSize = reader.GetInt64( "FileSize" );
            mExtension = reader.GetString( "Extension" );
            // Passes the date field's own EmptyIsMin setting so an empty date is read with the
            // same handling the field already uses.
            mModifiedDate = reader.GetSmartDate( "ModifiedDate", mModifiedDate.EmptyIsMin );
            mIsIndex = reader.GetBoolean( "IsIndex" );
            mIsEmbedded = reader.GetBoolean( "IsEmbedded" );
            // Copies the first 8 bytes of the Version column into VersionString.
            reader.GetBytes( "Version", 0, VersionString, 0, 8 );
            // mOID is given the ID just loaded from the row.
            mOID = ID;
            // call MarkOld to fix object state
            MarkOld();
        }


        /// <summary>
        /// Finds the matching item, by ID, among the given parent attachment's AttachmentItems;
        /// returns null when there is no parent object.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject( BacchusBusinessBase parentServerObject )
        {
            if ( parentServerObject != null )
                return ( ( parentServerObject as AuditAttachment ).AttachmentItems ).ItemByID( ID );

            return null;
        }

        /// <summary>
        /// Adds the parameter collection to the sql event. 
        /// </summary>
        /// <param name="updateType"></param>
        /// <returns></returns>
		protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType  )
		{
			// Delete needs only the base parameters.
			if( updateType ==  BusinessBaseUpdateType.Delete )
				return base.GetParametersCollection( updateType );

			ArrayList parameters = new ArrayList();
			// Only a modify sends @ID; an insert sends 11 parameters and a modify 13, because
			// @UseFileDate is also modify-only.
			if( updateType ==  BusinessBaseUpdateType.Modify )
				parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1 ));
            parameters.Add(ConnectionFactory.GetParameter("@AuditAttachmentID", AuditAttachmentID, -1 ));
            // The saved absolute path comes from PersistedPath, not from mAbsolutePath as loaded
            // by Fetch.
            parameters.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), string.Empty ));
            parameters.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), string.Empty ));
            parameters.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), string.Empty ));
            parameters.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize, -1 ));
            parameters.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), string.Empty ));
            // DBValue is the date in the form written to the database.
            parameters.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null ));
            parameters.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null ));
            if( updateType ==  BusinessBaseUpdateType.Modify )
				parameters.Add(ConnectionFactory.GetParameter("@UseFileDate", mPersistCurrentFileData, null));
			parameters.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null ));
			parameters.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded, null));
			// A positive ID is sent as itself and anything else as -1: an item with ID 42 sends
			// 42, one with ID 0 sends -1.
			parameters.Add(ConnectionFactory.GetParameter("@CopiedFromID", ID > 0 ? ID : -1, -1 ));

			return parameters.ToArray( typeof(IDataParameter) ) as IDataParameter[];
		}

        #endregion

        #region Abstract Override
        /// <summary>
        /// Returns a new instance of <see cref="AuditAttachmentItem.Criteria"/> associated
        /// to this <see cref="AuditAttachmentItem"/>.
        /// </summary>
        /// <returns></returns>
        protected override CriteriaBase NewCriteria()
        {
            // The criteria carries only this item's ID.
            return new AuditAttachmentItem.Criteria( ID );
        }
        /// <summary>
        /// Must be virtual even if is SHOULD be Public virtual. 
        /// Cannot be public because is over writen in a child class with a diffrent privilege level.
        /// </summary>
        protected override void  ReFetch()
        {
        }
        /// <summary>
        /// Get an erro message string when this item is unable to be delted.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                // Items are named by their ID, so item 42 is shown as "42".
                return ID.ToString();
            }
        }
        #endregion

        #region Criteria

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;
            public Criteria(int ID) : base(typeof(AuditAttachmentItem))
            {
                mID = ID;
            }
        }
        #endregion
    }
    #endregion

    #region Collection
    /// <summary>
    /// Provides a collection of <see cref="AttachmentItem"/> objects.
    /// </summary>
    [Serializable]
    public class AuditAttachmentItemsCollection : AttachmentItemsCollection
    {
		#region Methods

        /// <summary>
        /// Removes only the first match through the base Remove, and returns right away so the loop
        /// does not go on over the list it just changed.
        /// </summary>
        public void Remove( int ID )
        {
            foreach ( AuditAttachmentItem attachmentItem in List )
            {
                if ( attachmentItem.ID.Equals( ID ) )
                {
                    Remove( attachmentItem );
                    return;
                }
            }
        }

        /// <summary>
        /// Matches with Equals on the item object, not by ID.
        /// </summary>
        public bool Contains( AuditAttachmentItem item )
        {
            foreach ( AuditAttachmentItem attachmentItem in List )
            {
                if ( attachmentItem.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains( int ID )
        {
            foreach ( AuditAttachmentItem attachmentItem in List )
            {
                if ( attachmentItem.ID.Equals( ID ) )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches deletedList, where the base collection keeps removed children, instead of the
        /// live list.
        /// </summary>
        public bool ContainsDeleted( AuditAttachmentItem item )
        {
            foreach ( AuditAttachmentItem attachmentItem in deletedList )
            {
                if ( attachmentItem.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted( int ID )
        {
            foreach ( AuditAttachmentItem attachmentItem in deletedList )
            {
                if ( attachmentItem.ID.Equals( ID ) )
                {
                    return true;
                }
            }
            return false;
        }

        public override AttachmentItem AddNewAttachmentItem()
        {
            // Uses empty strings, a size of 0 and DateTime.MinValue, so the new item has no file
            // details yet.
            return AddNewAttachmentItem( string.Empty, string.Empty, string.Empty, 0, DateTime.MinValue );
        }

        public override AttachmentItem AddNewAttachmentItem( string sourcePath, string displayFileName, string displayPath, long fileSize, DateTime modifiedDate )
        {
            AttachmentItem attachmentItem = AuditAttachmentItem.NewAuditAttachmentItem();
            attachmentItem.SourceLocation = sourcePath;
            attachmentItem.DisplayFileName = displayFileName;
            attachmentItem.RelativePath = displayPath;
            attachmentItem.FileSize = fileSize;
            // The date is stored as text in the general short date and time format of the current
            // culture.
            attachmentItem.ModifiedDate = modifiedDate.ToString( "g" );
            // Added straight to the list with no duplicate check.
            List.Add( attachmentItem );
            return attachmentItem;
        }
        #endregion
    
        #region Constructors

        /// <summary>
        /// Protected so a derived collection can reuse it; marked as a child with sorting and
        /// finding switched on.
        /// </summary>
        protected AuditAttachmentItemsCollection() : base()
        {
			// require use of factory methods.
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
        }

        #endregion
    
        #region Partial Factory methods

        internal static AuditAttachmentItemsCollection NewAuditAttachmentItemsCollection( )
        {
            return new AuditAttachmentItemsCollection();
        }

        /// <summary>
        /// Fetches directly rather than through Session2; the parent's ID must already be set, as
        /// AuditAttachment.Fetch does before calling this.
        /// </summary>
        internal static AuditAttachmentItemsCollection GetAuditAttachmentItemsCollection( AuditAttachment parent )
        {
            AuditAttachmentItemsCollection items = new AuditAttachmentItemsCollection();
            items.Fetch( parent );
            return items;
        }

        protected void Fetch( AuditAttachment parent )
        {
            // The connection is owned by this method: opened here and closed in the finally block,
            // even if a row fails to load.
            using(IDbConnection connection = CreateConnection())
            {

                connection.Open();
                try
                {
                    IAdoHelper helper = AdoHelper.CreateHelper( Provider );
                    // The parent attachment's ID is the stored procedure's only argument.
                    using ( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( connection, SprocName , parent.ID ) ) )
                    {
                        try
                        {
                            // Iterate through every row in the collection.
                            while ( reader.Read() )
                            {
                                AddRecordToList( reader );
                            }
                            // Runs once, after every row has been added, while the reader is still
                            // open.
                            CalculateChecksum();
                        }
                        finally
                        {
                            // close the reader we opened
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    // close the connection we opened so that it
                    // will be returned to the pool and can be re-used
                    // without having to open a new connection
                    connection.Close();
                }
            }
        }

		/// <summary>
		/// Populate the collection with data is contained in a safe data reader object.
		/// </summary>
		/// <param name="reader"></param>
        protected virtual void AddRecordToList( SafeDataReader reader )
        {
            List.Add( AuditAttachmentItem.GetAuditAttachmentItem( reader ) );
        }

        /// <summary>
        /// Virtual so a derived collection can load its items with a different stored procedure;
        /// the argument is still the parent's ID.
        /// </summary>
        protected virtual string SprocName
        {
            get
            {
                return "SelectAuditAttachmentItemsByAuditAttachmentIDOnAuditAttachmentID";
            }
        }
        #endregion
    
        #region Server Code
        
		#region GetServerCollection
		/// <summary>
		/// Gets the equivalent server collection object. 
		/// Used to get a reference to the server collection so that you may access server side properties that you may want to check in client side only validations.
		/// </summary>
		/// <param name="parentServerObject">Parent Server Object</param>
		/// <returns>Server side collection object</returns>
		protected override BacchusBusinessCollectionBase GetServerCollection( BacchusBusinessBase parentServerObject )
		{
			if ( parentServerObject != null )
				return ( parentServerObject as AuditAttachment ).AttachmentItems ;
			
			return null;
		}
		#endregion
		#region CheckConcurrency
		/// <summary>
		/// No concurrency validation is performed for audit attachment items.
		/// </summary>
		/// <param name="parentObject">Parent object.</param>
		/// <param name="serverCollection">Server side collection object.</param>
		protected override void CheckConcurrency( BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection )
		{
		}
		#endregion
		#endregion

        #region Criteria

        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Holds no values; it only names the collection type.
            /// </summary>
            public Criteria() : base(typeof(AuditAttachmentItemsCollection))
            {
            }
        }
        #endregion
    }
    #endregion
}
