/*
 * Base for read-only checks that decide whether an item can be deleted and which managed
 * attachment paths go with it. Fetch opens a connection and hands it to GetDeleteInfo, which first
 * asks a reference-count stored procedure and then, only when nothing refers to the item, reads
 * attachment paths from a second procedure. Derived classes supply the procedure names, the number
 * of result sets and the per-row directory rule, and turn either step off through the two
 * protected flags. Results are read back through HasReferences and DeletableManagedAttachments.
 */
using System;
using System.Collections;


using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public abstract class BaseDeleteStatusCheck : BacchusReadOnlyBase, IDeleteStatusCheckResult
	{
		/// <summary>
		/// Setting this to false skips the reference query, so mIsReferenced keeps its default of
		/// false and the attachment step still runs.
		/// </summary>
		protected bool mCheckForReferences = true;
		protected bool mCheckForManagedDeletePaths = true;
		bool mIsReferenced;
		private ArrayList mManageAttachmentsToDelete;

		protected BaseDeleteStatusCheck()
		{
			mManageAttachmentsToDelete = new ArrayList();
		}

		public bool HasReferences
		{
			get { return mIsReferenced; }
		}

		public ArrayList DeletableManagedAttachments
		{
			get { return mManageAttachmentsToDelete; }
		}

		protected override void Fetch(int itemID)
		{
			using (System.Data.IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					// The helper is created per fetch from the provider, and GetDeleteInfo issues
					// both procedure calls on this connection while it is open.
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					
					GetDeleteInfo(conn, helper, itemID);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		protected virtual void GetDeleteInfo(System.Data.IDbConnection conn, AdoHelper helper, int itemID)
		{
			if (mCheckForReferences)
			{
				mIsReferenced = CheckForReferences(conn, helper, itemID);
			}

			// Attachment paths are gathered only for unreferenced items, so a referenced item
			// leaves DeletableManagedAttachments empty.
			if (mCheckForManagedDeletePaths && !mIsReferenced)
			{
				using (SafeDataReader attachmentPathsReader
					= new SafeDataReader(helper.ExecuteReader(
					conn, ManagedAttachmentCheckSprocName, itemID)))
				{
					try
					{
						PopulateDeleteInfo(attachmentPathsReader, AttachmentResultSetCount);
					}
					finally
					{
						attachmentPathsReader.Close();
					}
				}
			}
		}

		/// <summary>
		/// Rows from every result set are collected into a SortedList keyed by path, so a path that
		/// appears twice, even in different result sets, makes SortedList.Add throw an
		/// ArgumentException.
		/// </summary>
		private void PopulateDeleteInfo(SafeDataReader attachmentPathsReader, int resultSetCount)
		{
			SortedList pathList = new SortedList();
			int resultSetNumber = 0;
			while (resultSetNumber < resultSetCount)
			{
				while (attachmentPathsReader.Read())
				{
					string attachmentPath = attachmentPathsReader.GetString(0);
					pathList.Add(attachmentPath, CanDeleteDir(attachmentPathsReader));
				}
				attachmentPathsReader.NextResult();
				resultSetNumber++;
			}

			foreach (DictionaryEntry item in pathList)
			{
				// The sorted entries are read in ascending order and each is inserted at the
				// front, so the final list is in descending path order: "a", "b" ends up as "b",
				// "a".
				mManageAttachmentsToDelete.Insert(0, new PathDeleteInfo((string)item.Key, (bool)item.Value));
			}
		}

		protected virtual bool CheckForReferences(System.Data.IDbConnection conn, AdoHelper helper, int itemID)
		{
			// ExecuteScalar's result is unboxed straight to int, so the procedure must return an
			// integer count; any count above zero marks the item as referenced.
			return (int)helper.ExecuteScalar(conn, ReferenceCheckSprocName, itemID) > 0;
		}

		/// <summary>
		/// The base getter throws NotImplementedException, so derived classes must override this
		/// while mCheckForReferences is true.
		/// </summary>
		protected virtual string ReferenceCheckSprocName
		{
			get { throw new NotImplementedException(); }
		}

		protected virtual string ManagedAttachmentCheckSprocName
		{
			get { throw new NotImplementedException(); }
		}

		protected virtual bool CanDeleteDir(SafeDataReader reader)
		{
			return true;
		}

		/// <summary>
		/// Sets how many result sets PopulateDeleteInfo walks; with the default of 1 only the first
		/// set is read.
		/// </summary>
		protected virtual int AttachmentResultSetCount
		{
			get { return 1; }
		}

	}
}
