/*
 * Loads, tracks and saves the attachments that belong to an audit.
 * AuditAttachmentsCollection.Fetch runs a stored procedure for one audit ID and turns each row
 * into an AuditAttachment through GetAuditAttachment, which reads the columns, loads that
 * attachment's own item collection and then marks the object old. New attachments come from
 * AddNewAttachment with an ID from Session2.NewID, and both types mark themselves as children. On
 * save, GetParametersCollection builds the stored-procedure parameters for an insert or a modify,
 * and DoUpdateChildCollections passes the save on to the item collection.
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
    /// <summary>
    /// Summary description for AuditAttachment.
    /// </summary>
    [Serializable]
    public class AuditAttachment : Attachment
    {
        #region Attributes
        /// <summary>
        /// Starts as Guid.Empty; Fetch does not read it, so it changes only through the
        /// ChecklistEditSessionID setter.
        /// </summary>
        private System.Guid mChecklistEditSessionID;

        #region Collections
        /// <summary>
        /// Starts as an empty collection so a new attachment has items to add to; Fetch replaces it
        /// with the items stored for this attachment.
        /// </summary>
        [AutoObserve, AutoDispose]
        protected AuditAttachmentItemsCollection mAuditAttachmentItemsCollection = AuditAttachmentItemsCollection.NewAuditAttachmentItemsCollection();

        #endregion

        #region Collection Counts

        #endregion

        #region References
		#region References Id's
  		/// <summary>
  		/// -1 stands for no checklist question: Fetch stores -1 when the column is NULL, and the
  		/// same -1 is passed to GetParameter next to the value when saving.
  		/// </summary>
  		protected int mChecklistQuestionID = -1;
		#endregion
		#region References Properties

		#endregion
		#endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new audit attachment.
        /// </summary>
		private AuditAttachment() : base()
		{
			// Require use of factory methods
			MarkAsChild();
            // Fetch calls RegisterToObjects again after loading the row.
            RegisterToObjects();
		}
        /// <summary>
        ///  Creates a new audit attachment with a specific Id
        /// </summary>
        /// <param name="ID">The ID of the audit attachment.</param>
        private AuditAttachment( int ID ) : this()
        {
            // Chained to the parameterless constructor, so MarkAsChild and RegisterToObjects have
            // already run before the ID is set.
            SetID( ID );
        }
        #endregion

        #region Properties
		#region Child Properties

        public int AuditID
        {
			get { return ParentID; }
        }

		
		[Attributes.Visibility(Attributes.VisibilityTargets.Driver)]
		public int ChecklistQuestionID
		{
			get { return mChecklistQuestionID;  }
			set
			{
				// Only a real change marks the object dirty and raises the notification; assigning
				// the same value does nothing.
				if ( value != mChecklistQuestionID )
				{
					mChecklistQuestionID  = value ;
					MarkDirtyNotify( "ChecklistQuestionID", mChecklistQuestionID );
				} 
			}
		}

		[Attributes.Visibility(Attributes.VisibilityTargets.Driver)]
		public Guid ChecklistEditSessionID
		{
			get { return mChecklistEditSessionID;  }
			set
			{
				// Same change check as ChecklistQuestionID: an equal Guid neither marks dirty nor
				// notifies.
				if ( value != mChecklistEditSessionID )
				{
					mChecklistEditSessionID  = value ;
					MarkDirtyNotify( "ChecklistEditSessionID", mChecklistEditSessionID );
				} 
			}
		}

		/// <summary>
		/// Exposes the audit-specific item collection through the base AttachmentItemsCollection
		/// type that the base Attachment class works with.
		/// </summary>
		[Attributes.Visibility(Attributes.VisibilityTargets.Driver)]
		public override  AttachmentItemsCollection AttachmentItems
		{
			get 
			{ 
				return mAuditAttachmentItemsCollection;
			}
		}

		#endregion

        #region Collection Properties

		#endregion

        #region References Properties

		#endregion

		#region Collection Counts

		#endregion

        #endregion

        #region Factory Methods
        /// <summary>
        /// Creates a new Attachment
        /// </summary>
		internal static AuditAttachment NewAuditAttachment( )
        {
            // Takes a fresh ID from Session2.NewID and goes through the ID constructor, so the
            // attachment is a child with its ID set.
            return new AuditAttachment(Session2.NewID);
        }

        /// <summary>
        /// Uses the parameterless constructor because Fetch sets the ID from the row.
        /// </summary>
        internal static AuditAttachment GetAuditAttachment( SafeDataReader reader )
        {
            AuditAttachment returnVal = new AuditAttachment();
            returnVal.Fetch( reader );
            return returnVal;
        }
        #endregion

        #region Data Access
        private void Fetch(SafeDataReader reader)
		{
			// Value properties
            SetID(reader.GetInt32("ID"));
            // The audit ID becomes the parent ID that AuditID returns and GetServerObject depends
            // on.
            SetParentID(reader.GetInt32("AuditID"));
			mName = reader.GetString("Name");
			mStorageType = (FileStorageType)reader.GetInt32("StorageType");
			mTargetLocation = reader.GetString("TargetLocation");
			mTargetFolderName = reader.GetString("TargetFolderName");
			mRemoveFiles = reader.GetBoolean("RemoveFiles");
            // Copies the first 8 bytes of the Version column into VersionString.
            reader.GetBytes( "Version", 0, VersionString, 0, 8);
			// A NULL question ID is mapped to -1, matching the field's default.
			mChecklistQuestionID = reader.IsDBNull(reader.GetOrdinal("ChecklistQuestionID")) ? -1 : reader.GetInt32("ChecklistQuestionID");
            // Runs after SetID because the item collection queries by this attachment's ID; each
            // call opens its own connection while the outer reader is still open.
            mAuditAttachmentItemsCollection = AuditAttachmentItemsCollection.GetAuditAttachmentItemsCollection( this );
        
			// call MarkOld to fix object state
            RegisterToObjects();
			// Done last, after every field and the item collection are loaded, so the object is
			// left as an existing, unchanged record.
			MarkOld();
		}

        /// <summary>
        /// Finds the matching attachment, by ID, in the given parent audit's
        /// AuditAttachmentsCollection; returns null when there is no parent object.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject( BacchusBusinessBase parentServerObject )
        {
            if ( parentServerObject != null )
                return (( parentServerObject as Audit).AuditAttachmentsCollection ).ItemByID( ID );
            
            return null;
        }

        /// <summary>
        /// Hands the parent attachment and the same update arguments to the item collection so its
        /// items are saved along with this attachment.
        /// </summary>
        protected override void DoUpdateChildCollections( UpdateEventArgs args )
        {
            if ( mAuditAttachmentItemsCollection != null )
				mAuditAttachmentItemsCollection.Update( this, args );
        }

		protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
		{
			if( updateType ==  BusinessBaseUpdateType.Delete )
				return base.GetParametersCollection( updateType );

			ArrayList parameters = new ArrayList();
			if( updateType ==  BusinessBaseUpdateType.Modify )
				parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1 ));
            parameters.Add(ConnectionFactory.GetParameter("@AuditID", AuditID, -1 ));
            // The name is trimmed before it is saved.
            parameters.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty ));
            parameters.Add(ConnectionFactory.GetParameter("@StorageType", (int)mStorageType, null ));
            parameters.Add(ConnectionFactory.GetParameter("@TargetLocation", mTargetLocation, string.Empty ));
            parameters.Add(ConnectionFactory.GetParameter("@TargetFolderName", mTargetFolderName, string.Empty ));
            parameters.Add(ConnectionFactory.GetParameter("@RemoveFiles", mRemoveFiles, string.Empty ));
            parameters.Add(ConnectionFactory.GetParameter("@ChecklistQuestionID", mChecklistQuestionID, -1 ));

			// ToArray is given the element type so the result can be cast to IDataParameter[].
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

        #endregion

        #region Abstract Overrides
        /// <summary>
        /// The attachment's name is what identifies it to the user.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return Name;
            }
        }

        protected override void  ReFetch()
        {
        }

        /// <summary>
        /// Returns a new instance of <see cref="AuditAttachment.Criteria"/> associated
        /// to this <see cref="AuditAttachment"/>.
        /// </summary>
        /// <returns></returns>
        protected override CriteriaBase NewCriteria()
        {
            // The criteria carries only this attachment's ID.
            return new AuditAttachment.Criteria( ID );
        }
		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;
			public Criteria(int ID) : base(typeof(AuditAttachment))
			{
				mID = ID;
			}
		}

        #endregion
    }

    #region Collection
    /// <summary>
    /// Provides a collection of <see cref="AuditAttachment"/> objects.
    /// </summary>
    [Serializable]
    public class AuditAttachmentsCollection : AttachmentsCollection
    {
        #region Attach Child Methods
        /// <summary>
        /// Linear search of the live list; returns the first attachment with that ID, or null if
        /// there is none.
        /// </summary>
        public AuditAttachment AuditAttachmentByID( int ID )
        {
            foreach ( AuditAttachment attachment in List )
            {
                if ( attachment.ID.Equals( ID ) )
                {
                    return attachment;
                }
            }
            return null;
        }
        /// <summary>
        /// Checks Contains first, so adding an attachment that is already in the list is ignored.
        /// </summary>
        public void Add( AuditAttachment item )
        {
            if ( !Contains( item ) )
                List.Add( item );
        }
        /// <summary>
        /// Creates a new child attachment with a fresh ID and adds it to this collection before
        /// returning it.
        /// </summary>
        public override Attachment  AddNewAttachment()
        {
            AuditAttachment attachment = AuditAttachment.NewAuditAttachment();
            Add( attachment );
            return attachment;
        }

        /// <summary>
        /// Removing an attachment that is not in the list is ignored.
        /// </summary>
        public void Remove( AuditAttachment item )
        {
            if ( Contains( item ) )
                List.Remove( item );
        }

        /// <summary>
        /// Removes only the first match, and returns right away so the loop does not go on over the
        /// list it just changed.
        /// </summary>
        public void Remove( int ID )
        {
            foreach ( AuditAttachment attachment in List )
            {
                if ( attachment.ID.Equals( ID ) )
                {
                    Remove( attachment );
                    return;
                }
            }
        }

        /// <summary>
        /// Matches with Equals on the attachment object, not by ID.
        /// </summary>
        public bool Contains( AuditAttachment item )
        {
            foreach ( AuditAttachment attachment in List )
            {
                if ( attachment.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains( int ID )
        {
            foreach ( AuditAttachment attachment in List )
            {
                if ( attachment.ID.Equals( ID ) )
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
        public bool ContainsDeleted( AuditAttachment item )
        {
            foreach ( AuditAttachment attachment in deletedList )
            {
                if ( attachment.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted( int ID )
        {
            foreach ( AuditAttachment attachment in deletedList )
            {
                if ( attachment.ID.Equals( ID ) )
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Marked as a child so it is saved through its parent audit; sorting and finding are
        /// switched on.
        /// </summary>
        private AuditAttachmentsCollection() : base()
        {
			// require use of factory methods.
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
        }

        #endregion

        #region Partial Factory methods
        internal static AuditAttachmentsCollection NewAuditAttachmentsCollection( )
        {
            return new AuditAttachmentsCollection();
        }

        /// <summary>
        /// Goes through Session2.GetList with a criteria holding the parent audit's ID; that
        /// criteria comes back to DataPortal_Fetch below.
        /// </summary>
        internal static AuditAttachmentsCollection GetAuditAttachmentsCollection( Audit parent )
        {
            return Session2.Instance().GetList( new AuditAttachmentsCollection.Criteria( parent.ID ) ) as AuditAttachmentsCollection;
        }
        /// <summary>
        /// Carries the parent audit ID from GetAuditAttachmentsCollection to DataPortal_Fetch.
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mParentID = -1;
            public Criteria(int parentID) : base(typeof(AuditAttachmentsCollection))
            {
                mParentID = parentID;
            }
        }
        #endregion

        #region Abstract Overrides

        /// <summary>
        /// Called by the server-side DataPortal to create a list of business objects.
        /// </summary>
        /// <param name="criteria">Criteria for AuditAttachment list to be retrieved.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            // Unwraps the parent audit ID placed in the criteria by GetAuditAttachmentsCollection.
            Criteria myCriteria = criteria as AuditAttachmentsCollection.Criteria;
            Fetch( myCriteria.mParentID );
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Loads the attachments of the audit with the given ID.
        /// </summary>
        /// <param name="parentID"></param>
        private void Fetch( int parentID )
        {
            // The connection is owned by this method: opened here and closed in the finally block,
            // even if reading a row throws.
            using(IDbConnection connection = CreateConnection())
            {

                connection.Open();
                try
                {

					IAdoHelper helper = AdoHelper.CreateHelper( Provider );
                    // The parent audit ID is the stored procedure's only argument.
                    using ( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( connection, "SelectAuditAttachmentsByAuditIDOnAuditID" , parentID ) ) )
                    {
                        try
                        {
                            // Iterate through every row in the collection.
                            while ( reader.Read() )
                            {
                                // Each row becomes a fully loaded attachment, items included,
                                // before it is added.
                                List.Add( AuditAttachment.GetAuditAttachment( reader ) );
                            }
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
        #endregion
    }
    #endregion
}
