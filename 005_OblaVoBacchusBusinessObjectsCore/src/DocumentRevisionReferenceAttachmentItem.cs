/*
 * Provides a single file entry of a revision attachment. It can only be built from a data reader
 * row, which the item collection supplies while it walks its result set. Fetch copies path, name,
 * size, extension, date and the index and embedded flags from named columns.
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
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public class DocumentRevisionReferenceAttachmentItem : AttachmentItem
	{
		#region Class creator

		private DocumentRevisionReferenceAttachmentItem()
		{
            
		}
		#endregion

		#region Methods

		/// <summary>
		/// Internal factory used by the collection for each reader row; the reader must already be
		/// positioned on that row.
		/// </summary>
		internal static DocumentRevisionReferenceAttachmentItem GetDocumentRevisionReferenceAttachmentItem(SafeDataReader reader)
		{
			DocumentRevisionReferenceAttachmentItem newItem =
				new DocumentRevisionReferenceAttachmentItem();
			// The textBased argument is passed as true, but this Fetch does not read it.
			newItem.Fetch(reader, true);
			return newItem;
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			mAbsolutePath = reader.GetString("AbsolutePath");
			mRelativePath = reader.GetString("RelativePath");
			mDisplayFileName = reader.GetString("DisplayFileName");
			mFileSize = reader.GetInt64("FileSize");
			mExtension = reader.GetString("Extension");
			// Reuses the field's own EmptyIsMin setting, so a database null becomes an empty date
			// handled in the same way as the default field value.
			mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
			mIsIndex = reader.GetBoolean("IsIndex");
            mIsEmbedded = reader.GetBoolean("IsEmbedded");
		}

		#endregion
	}
}
