/*
 * SupplierAttachment is an editable child attachment of a Supplier, and it owns a collection of
 * attachment items that is loaded only when first needed. Rows become objects through
 * GetSupplierAttachment(reader) and Fetch, which fill the inherited fields, mark the object old
 * and leave the item collection null. On save, DoInsertUpdate and DoModifyUpdate copy the parent
 * Supplier's ID before the base update runs. GetParametersCollection then builds the SQL
 * parameters, and DoUpdateChildCollections saves the items only if they were loaded.
 */
using System;
using System.Collections;
using System.Data;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using OblaVo.ExceptionManagement;
using OblaVo.Filters.Conditions;

using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

using DCT=OblaVo.Bacchus.BusinessObjects.CommonTypes;
using BOC=OblaVo.Bacchus.BusinessObjects.Common;
using BOS=OblaVo.Bacchus.BusinessObjects.Security;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// SupplierAttachment (editable child object).
    /// <para>
    /// This class is a helper class to maintain its child collections and to get basic info like id or name.
    /// </para>
	/// </summary>
	/// <remarks>
	/// This is generated base class for <see cref="SupplierAttachment"/> business object.
	/// This class is an editable child object.
	/// </remarks>
	[Serializable]
	public class SupplierAttachment : Attachment
	{
        #region Business Properties and Methods
        
		#region Collections
		/// <summary>
		/// A new attachment starts with an empty, already loaded collection. Fetch replaces it with
		/// null so that a fetched attachment defers loading its items.
		/// </summary>
		[AutoObserve]
		[AutoDispose]
		private SupplierAttachmentItemsCollection mSupplierAttachmentItemsCollection = SupplierAttachmentItemsCollection.NewSupplierAttachmentItemsCollection();
		#endregion
        
        #region ParentCollection

        /// <summary>
        /// Returns a readonly int that represents the supplier id.
        /// </summary>
        ///<value>int</value>
        public int SupplierID
        {
            get
            {
                // ParentID is set from the SupplierID column in Fetch and from the parent Supplier
                // before each insert or modify, so this value tracks whichever happened last.
                return this.ParentID;
            }
        }

		///	<summary>
		///	Remove this object from Parent Collection
		///	</summary>

		public void RemoveFromCollection()
		{
	        (Parent as SupplierAttachmentsCollection)?.Remove(this);
		}

        #endregion
		#region Object children

		#region SupplierAttachmentItemsCollection

		/// <summary>
		/// This is true for a new attachment. For a fetched one it stays false until the
		/// SupplierAttachmentItemsCollection getter or FetchChildren(true) loads the items.
		/// </summary>
		public bool SupplierAttachmentItemsCollectionLoaded
		{
			get { return mSupplierAttachmentItemsCollection!=null;}
		}

		/// <summary>
		/// Gets the SupplierAttachmentItemsCollection collection.
		/// </summary>
		/// <value>The SupplierAttachmentItemsCollection.</value>
		public SupplierAttachmentItemsCollection SupplierAttachmentItemsCollection
		{
  			get
			{
				// This is the lazy load: on first access after Fetch, the items are read for this
				// attachment and handed to LazyLoadManager with the current EditLevel before being
				// returned.
				if(mSupplierAttachmentItemsCollection==null)
				{
                    mSupplierAttachmentItemsCollection = SupplierAttachmentItemsCollection.GetSupplierAttachmentItemsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this,mSupplierAttachmentItemsCollection,EditLevel);
				}
				return mSupplierAttachmentItemsCollection;
			}
		}

		#endregion
		private void FetchChildren(bool load)
		{

            // With load set to true the items are fetched at once and RegisterToObjects runs
            // again. With false the collection is dropped, so the property getter reloads it on
            // its next access.
            if (load)
            {
                mSupplierAttachmentItemsCollection = SupplierAttachmentItemsCollection.GetSupplierAttachmentItemsCollection(this);
                RegisterToObjects();
            }
            else
            {
                mSupplierAttachmentItemsCollection = null;
            }
		}
		#endregion

        #endregion
        #region Constructor, Factory methods and Properties(Const, Derived)
		private SupplierAttachment ():base()
		{
            // Every instance is marked as a child here, including those built from a reader,
            // because all other constructors and factories pass through this one.
            MarkAsChild();
            RegisterToObjects();
		}
        
        /// <summary>
        /// Chaining to the parameterless constructor marks the object as a child and registers it
        /// before the ID is assigned.
        /// </summary>
        private SupplierAttachment(int ID) : this()
		{
           SetID(ID);
		}

        /// <summary>
        /// Creates a new SupplierAttachment with a new session id.
        /// </summary>
        /// <returns></returns>
		 internal static SupplierAttachment NewSupplierAttachment()
		{
			return new SupplierAttachment(Session2.NewID);
		}

        /// <summary>
        /// Creates a SupplierAttachment with data from a SafeDataReader.
        /// </summary>
        /// <returns></returns>
		internal static SupplierAttachment GetSupplierAttachment(SafeDataReader reader)
		{
			SupplierAttachment returnValue=new SupplierAttachment();
			returnValue.Fetch(reader);
			return returnValue;
		}
		
		/// <summary>
		/// Populates this instance with data from a SafeDataReader
		/// </summary>
		/// <param name="reader"></param>
		private void Fetch(SafeDataReader reader)
		{
            SetID(reader.GetInt32("ID"));
            SetParentID (reader.GetInt32("SupplierID"));
							mName = reader.GetString("Name");
			// StorageType is stored as an integer column and cast straight to FileStorageType.
			mStorageType = (BOC.FileStorageType)reader.GetInt32("StorageType");
							mTargetLocation = reader.GetString("TargetLocation");
							mTargetFolderName = reader.GetString("TargetFolderName");
									mRemoveFiles   = reader.GetBoolean("RemoveFiles");
            // This copies the 8 bytes of the Version column into VersionString, starting at offset
            // 0 in both.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            
            mOID = ID;
            // Fetching a row does not read its items; the collection is left null until it is
            // accessed.
            FetchChildren(false);

            // Marking the object old makes a later save go through DoModifyUpdate rather than
            // DoInsertUpdate.
            this.MarkOld();
            RegisterToObjects();
		}
        #endregion
        #region Update and Delete
        
        /// <summary>
		/// Initialize DAU for update.
		/// </summary>
        /// <param name="helper"></param>
        /// <param name="args"></param>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
            // The parent passed in the update arguments must be a Supplier; the attachment takes
            // that Supplier's ID before the base class saves it.
            SetParentID((args.Parent as Supplier).ID);
            base.DoInsertUpdate(helper,args);
		}

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as Supplier).ID);
            base.DoModifyUpdate(helper, args);
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // This finds the attachment with the same ID in the server-side Supplier's attachment
            // collection. It returns null when there is no parent server object.
            return parentServerObject != null ? (parentServerObject as Supplier).SupplierAttachmentsCollection.ItemByID(ID) : null;
        }

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// An item collection that was never loaded is skipped, so items nobody touched are not
			// saved.
			if(mSupplierAttachmentItemsCollection!=null)
			{
                mSupplierAttachmentItemsCollection.Update(this,args);
			}
		}

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses only the base parameters. Insert sends 6 parameters, starting at
            // @SupplierID. Modify adds @ID in front, for 7 in total.
            if (updateType==BusinessBaseUpdateType.Delete)return base.GetParametersCollection(updateType);

            System.Collections.ArrayList parameterList = new System.Collections.ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameterList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }

            parameterList.Add(ConnectionFactory.GetParameter("@SupplierID", SupplierID, -1, "Sql"));
								                    // The name is sent without leading or trailing
								                    // whitespace.
								                    parameterList.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty, "Sql"));
									                    parameterList.Add(ConnectionFactory.GetParameter("@StorageType", mStorageType, -1, "Sql"));
								                    parameterList.Add(ConnectionFactory.GetParameter("@TargetLocation", mTargetLocation, string.Empty, "Sql"));
								                    parameterList.Add(ConnectionFactory.GetParameter("@TargetFolderName", mTargetFolderName, string.Empty, "Sql"));
									                    parameterList.Add(ConnectionFactory.GetParameter("@RemoveFiles", mRemoveFiles, false, "Sql"));
            return ((IDataParameter[])(parameterList.ToArray(typeof(IDataParameter))));
        }

        #region Server Side Code
        protected override CriteriaBase NewCriteria()
        {
            // The criteria carry only this attachment's ID.
            return new Criteria(ID);
        }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The value -1 is always overwritten by the constructor.
            /// </summary>
            public int mID = -1;
            public Criteria(int ID) : base(typeof(SupplierAttachment))
            {
                mID = ID;
            }
        }
        #endregion
        #endregion

		#region Not Implemented
		
        /// <summary>
        /// ReFetch returns at once, so the object is not reloaded from the data source.
        /// </summary>
        protected override void ReFetch()
		{
			//Do nothing we just return
			return;
		}
		#endregion
		

        #region Overriden Methods

        public override string FriendlyName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// This exposes the same lazily loaded collection, so reading AttachmentItems through the
        /// base Attachment type also triggers the load.
        /// </summary>
        [Visibility(VisibilityTargets.DynamicCswEditView)]
        public override AttachmentItemsCollection AttachmentItems => SupplierAttachmentItemsCollection;

        #endregion
	}//end of SupplierAttachment

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
