/*
 * Holds the file items of one revision attachment. An empty collection comes from the New factory.
 * The Get factory runs the items procedure with a "RevisionID" parameter and adds one item per
 * returned row, in reader order. The attachment class owns an instance and replaces it on each
 * fetch.
 */
using System;
using System.Data.SqlTypes;
using System.Security.Permissions;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.Core.Components;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Practices.EnterpriseLibrary.Data;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public class DocumentRevisionReferenceAttachmentItemsCollection : AttachmentItemsCollection
	{
		#region Class creator

		private DocumentRevisionReferenceAttachmentItemsCollection()
		{

		}
		#endregion

		#region Methods

		/// <summary>
		/// Creates an empty collection without touching the database; used as the attachment's
		/// initial value.
		/// </summary>
		internal static DocumentRevisionReferenceAttachmentItemsCollection NewDocumentRevisionReferenceAttachmentItemsCollection()
		{
			return new DocumentRevisionReferenceAttachmentItemsCollection();
		}

		internal static DocumentRevisionReferenceAttachmentItemsCollection GetDocumentRevisionReferenceAttachmentItemsCollection(int parentId)
		{
			DocumentRevisionReferenceAttachmentItemsCollection items =
				new DocumentRevisionReferenceAttachmentItemsCollection();
			// Fetch fills the collection before it is returned, so callers never see a partly
			// loaded instance.
			items.Fetch(parentId);
			return items;
		}

		protected override void Fetch(int parentID)
		{
			// The reader is disposed by the using block even if building an item throws partway
			// through the rows.
			using (var reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName,
                ConnectionFactory.GetParameter("RevisionID", parentID, -1, "Sql"), ConnectionID)))
			{
				while (reader.Read())
				{
					// Each item reads its columns from the current row; an empty result set leaves
					// the collection empty.
					this.Add(DocumentRevisionReferenceAttachmentItem.GetDocumentRevisionReferenceAttachmentItem(reader));
				}
			}
		}

		#endregion

		#region Stored Procedure names

		protected override string FetchSprocName
		{
			get { return "SelectDocumentRevisionAttachmentItemsByRevisionID"; }
		}

		#endregion
	}

}
