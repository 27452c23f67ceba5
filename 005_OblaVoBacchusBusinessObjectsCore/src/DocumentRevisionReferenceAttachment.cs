/*
 * Represents an attachment linked to a document revision, together with the collection of its file
 * items. The static getter asks the session for an object by revision ID. The overrides at the end
 * supply the procedure name and the ID parameter name used for that lookup. When a row is read,
 * Fetch copies the attachment settings and then loads the item collection using the attachment's
 * own ID. A newly created attachment starts with an empty item collection and a fresh ID.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.Core.Components;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Practices.EnterpriseLibrary.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public class DocumentRevisionReferenceAttachment : Attachment
	{
		/// <summary>
		/// Starts empty, so a new attachment exposes a usable collection before any fetch; Fetch
		/// replaces it with the loaded items.
		/// </summary>
		private DocumentRevisionReferenceAttachmentItemsCollection mDocumentRevisionAttachmentItemsCollection =
			DocumentRevisionReferenceAttachmentItemsCollection.NewDocumentRevisionReferenceAttachmentItemsCollection();

		#region Class creator

		private DocumentRevisionReferenceAttachment()
		{
			// Only new objects take an ID from NewID; Fetch overwrites it with the stored ID.
			SetID(BacchusBusinessBase<Attachment>.NewID);
		}

		#endregion

		#region Object Properties

		public override AttachmentItemsCollection AttachmentItems
		{
			get { return mDocumentRevisionAttachmentItemsCollection; }
		}

		#endregion

		#region Methods

		public static DocumentRevisionReferenceAttachment NewDocumentRevisionAttachment()
		{
			return new DocumentRevisionReferenceAttachment();
		}

		public static DocumentRevisionReferenceAttachment GetDocumentRevisionReferenceAttachment(int revisionID)
		{
			// The criteria carries the revision ID, not the attachment ID, which matches
			// IDParameterName "RevisionID" below; the as-cast yields null if the session returns
			// another type.
			return Session.Instance().GetObject(new DefaultCriteria(revisionID,typeof(DocumentRevisionReferenceAttachment))) as DocumentRevisionReferenceAttachment;
		}
	
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			mName = reader.GetString("AttachmentName");
			// Casting an int to an enum does not validate it, so a stored value with no matching
			// member is kept as a raw number.
			mStorageType = (FileStorageType)reader.GetInt32("AttachmentStorageType");
			mTargetLocation = reader.GetString("AttachmentTargetLocation");
			mTargetFolderName = reader.GetString("AttachmentTargetFolderName");
			mRemoveFiles = reader.GetBoolean("AttachmentRemoveFiles");
			mStorageOptionsDefinition = (StorageOptionsDefinition)reader.GetInt32("AttachmentStorageOptionsDefinition");			
			// Items are fetched by the attachment ID just set, and the collection sends that value
			// as its "RevisionID" parameter; the ID must therefore be set before this line.
			mDocumentRevisionAttachmentItemsCollection =
				DocumentRevisionReferenceAttachmentItemsCollection.GetDocumentRevisionReferenceAttachmentItemsCollection(ID);
			
			AfterFetch();
		}

		protected override void ReFetch()
		{
			// Reloads through the ID-based fetch using the current ID, so an object whose ID was
			// never stored has nothing to reload.
			Fetch(ID);
		}

		public override string FriendlyName { get { return this.mName; } }

		#endregion

		#region Stored Procedure names

		protected override string FetchSProcName
		{
			get { return "SelectDocumentRevisionAttachmentByRevisionID"; }
		}

		protected override string IDParameterName
		{
			get { return "RevisionID"; }
		}

		#endregion

	}

}
