/*
 * Represents one incident attachment as a child business object. The owning collection builds it
 * from a data reader row, or a caller creates it with an ID from Session2.NewID. Fetched
 * attachments load their attachment items lazily on first access, while new ones start with an
 * empty item collection. On save, the parent ID is copied from the owning Incident before the base
 * insert or modify runs, the field values are turned into stored-procedure parameters, and
 * DoUpdateChildCollections passes the save on to the items once they are loaded.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class IncidentAttachment : Attachment
	{
		#region Private Members Declaration

		/// <summary>
		/// Because the field is NonSerialized, it is null after deserialization. The initializer
		/// gives new objects an empty collection, and Fetch sets it to null so the getter below
		/// loads it on demand.
		/// </summary>
		[NonSerialized, AutoObserve, AutoDispose()]
		private IncidentAttachmentItemsCollection mIncidentAttachmentItemsCollection = IncidentAttachmentItemsCollection.NewIncidentAttachmentItemsCollection();
		#endregion //Private Members Declarartion

		#region Construction and Initialistaion

		private IncidentAttachment()
		{
			MarkAsChild();
			RegisterToObjects();
		}
		private IncidentAttachment(int ID) : this()
		{
			SetID(ID);
		}
		#endregion //Construction and Initialisation

		#region Public Properties
		public int IncidentID
		{
			get
			{
				// The incident ID is kept as the generic ParentID, filled from the IncidentID
				// column on fetch and from the owning Incident on save.
				return ParentID;
			}
		}
		#endregion //Public Properties

		#region Public Methods
		public void RemoveFromCollection()
		{
			// Does nothing when Parent is null or is not an IncidentAttachmentsCollection.
			IncidentAttachmentsCollection isc = Parent as IncidentAttachmentsCollection;
			if (isc != null)
				isc.Remove(this);
		}
		#endregion //Publilc Methods

		#region Child Accessors
		public bool IncidentAttachmentItemsCollectionLoaded
		{
			get
			{
				// For a fetched attachment this stays false until the items getter is first read.
				return (mIncidentAttachmentItemsCollection != null);
			}
		}
		public IncidentAttachmentItemsCollection IncidentAttachmentItemsCollection
		{
			get
			{	// must be on child and not parent
				// On first read, loads the items by this attachment's ID and hands the new
				// collection to LazyLoadManager along with the current EditLevel.
				if (mIncidentAttachmentItemsCollection == null)
				{
					mIncidentAttachmentItemsCollection = IncidentAttachmentItemsCollection.GetIncidentAttachmentItemsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mIncidentAttachmentItemsCollection, this.EditLevel);
				}
				return mIncidentAttachmentItemsCollection;
			}
		}
		/// <summary>
		/// With load true the items are fetched at once; with false they are dropped so the getter
		/// loads them later.
		/// </summary>
		private void FetchChildren(bool load)
		{
			if (load)
			{
				mIncidentAttachmentItemsCollection = IncidentAttachmentItemsCollection.GetIncidentAttachmentItemsCollection(this);
				RegisterToObjects();
			}
			else
				mIncidentAttachmentItemsCollection = null;
		}
		#endregion //Child Accessors

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="IncidentAttachment"/> item.
		/// </summary>
		/// <returns>A reference to the created <see cref="IncidentAttachment"/>.</returns>
		/// <remarks>
		/// Create a new object fill it with default values from the database.
		/// </remarks>
		public static IncidentAttachment NewIncidentAttachment()
		{
			return new IncidentAttachment(Session2.NewID);
		}

		/// <summary>
		/// Factory method. Loads a <see cref="IncidentAttachment"/> object from the database.
		/// </summary>
		/// <param name="reader">The <see cref="SafeDataReader"/> to 
		/// use when loading the object's properties.</param>
		/// <returns>A reference to the fetched <see cref="IncidentAttachment"/>.</returns>
		internal static IncidentAttachment GetIncidentAttachment(SafeDataReader reader)
		{
			IncidentAttachment inc = new IncidentAttachment();
			inc.Fetch(reader);
			return inc;
		}

		#endregion //Factory Methods

		#region Data Access
		/// <summary>
		/// Loads an <see cref="IncidentAttachment"/> object from the database.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			// SafeDataReader reads columns by name, so these names must match what the
			// collection's stored procedure returns.
			SetParentID(reader.GetInt32("IncidentID"));
			mName = reader.GetString("Name");
			mStorageType = (FileStorageType)reader.GetInt32("StorageType");
			mTargetLocation = reader.GetString("TargetLocation");
			mTargetFolderName = reader.GetString("TargetFolderName");
			mRemoveFiles = reader.GetBoolean("RemoveFiles");
			// Copies up to eight bytes of the Version column into the VersionString buffer.
			reader.GetBytes("Version", 0, VersionString, 0, 8);
			mOID = ID;
			// Items are left unloaded, and MarkOld flags the object as existing, so a later save
			// modifies the row rather than inserting it.
			FetchChildren(false);
			MarkOld();
			RegisterToObjects();
		}

		#endregion //Data Access

		#region Overrides
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Takes the parent ID from the Incident in the update arguments before the base insert
			// runs, so IncidentID reflects the owning Incident.
			SetParentID(((args.Parent as Incident)).ID);
			base.DoInsertUpdate(helper, args);
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID(((args.Parent as Incident)).ID);
			base.DoModifyUpdate(helper, args);
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Finds the matching attachment by ID in the parent server Incident's collection, or
			// returns null when there is no parent server object.
			if (parentServerObject != null)
				return (parentServerObject as Incident).IncidentAttachmentsCollection.ItemByID(ID);
			else
				return null;
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Skipped when the items were never loaded, since then no item changes exist in
			// memory.
			if (mIncidentAttachmentItemsCollection != null)
				mIncidentAttachmentItemsCollection.Update(this, args);
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete uses the base parameter set. Insert sends six parameters, and modify sends
			// seven with @ID first.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);
			else
			{
				ArrayList pc = new ArrayList();
				if (updateType == BusinessBaseUpdateType.Modify) //Add the ID as the first parameter into the sproc.
					pc.Add(ConnectionFactory.GetParameter("@ID", ID));
				pc.Add(ConnectionFactory.GetParameter("@SupplierID", IncidentID));
				pc.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty));
				pc.Add(ConnectionFactory.GetParameter("@StorageType",mStorageType));
				pc.Add(ConnectionFactory.GetParameter("@TargetLocation", mTargetLocation, string.Empty));
				pc.Add(ConnectionFactory.GetParameter("@TargetFolderName", mTargetFolderName, string.Empty));
				pc.Add(ConnectionFactory.GetParameter("@RemoveFiles", mRemoveFiles,false));

				return (IDataParameter[])(pc.ToArray(typeof(IDataParameter)));
			}

		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;
			public Criteria(int ID) : base(typeof(IncidentAttachment))
			{
				mID = ID;
			}

		}

		protected override void ReFetch()
		{
			//NOTE: We will not have to double check this methods functionality as
			//we do not have identity issues in IncidentAttachment.  To deal with identity
			//issues override DataPortal_Update, perform updates, then call ReFetch.
		}
		#endregion //Overrides

		#region Business Object Specific

		public override string FriendlyName
		{
			get
			{
				return this.Name;
			}
		}

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Db)]
		public override OblaVo.Bacchus.BusinessObjects.Common.AttachmentItemsCollection AttachmentItems
		{
			get
			{
				// Returns the items through the base type, so reading this property triggers the
				// same lazy load.
				return IncidentAttachmentItemsCollection;
			}
		}
		#endregion //Business Object Specific

	}
}
