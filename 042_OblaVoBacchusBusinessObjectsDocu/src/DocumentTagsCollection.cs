/*
 * Holds the tags of one document as a child collection of DocumentTag objects.
 * GetDocumentTagsCollection asks the Session2 instance for a list with a criteria object carrying
 * the document's ID. DataPortal_Fetch then reads each row of the SelectDocumentTagsByRevisionID
 * procedure into a tag. Add and Remove skip duplicates and absent items, and the Contains helpers
 * search either the live list or the deleted list, by equality or by ID.
 */
using System;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using CSLA.Core;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class DocumentTagsCollection : BacchusBusinessCollectionBase
	{
		public new DocumentTag this[int index]
		{
			get { return List[index] as DocumentTag; }
		}

		#region Collection Management

		/// <summary>
		/// Duplicates, judged by Equals, are silently ignored.
		/// </summary>
		public void Add(DocumentTag item)
		{
			if (!Contains(item))
				List.Add(item);
		}

		public DocumentTag AddNewDocumentTag()
		{
			// The new tag gets a fresh session ID from NewDocumentTag before it is added.
			DocumentTag item = global::OblaVo.Bacchus.BusinessObjects.Documents.DocumentTag.NewDocumentTag();
			Add(item);
			return item;
		}

		public void Remove(DocumentTag item)
		{
			if (Contains(item))
				List.Remove(item);
		}

		public void Remove(int ID)
		{ 
		// Removes only the first tag with the matching ID. The break ends enumeration right after
		// the list changes, because the lazy query is still walking that same list.
		foreach (DocumentTag child in List.Cast<DocumentTag>().Where(child => child.ID.Equals(ID))) 
			{ 
				Remove(child); 
				break; 
			} 
		}

		#endregion

		internal string GetRevisionReference()
		{
			// Returns an empty string when the parent is missing or is not a Document.
			Document doc = Parent as Document;

			if (doc != null)
				return doc.RevisionReference;
			return string.Empty;
		}

		internal bool UpdateDocumentTags(DocumentTagsCollection tagsCollection)
		{
			return base.CopyTo(tagsCollection);
		}

		internal Document GetParentDocument()
		{
			if (Parent != null)
				return Parent as Document;
			return null;
		}

		public bool Contains(DocumentTag item)
		{
			foreach (DocumentTag child in List)
				if (child.Equals(item))
					return true;

			return false;
		}

		public bool Contains(int ID)
		{
			foreach (DocumentTag child in List)
				if (child.ID.Equals(ID))
					return true;

			return false;
		}

		public bool ContainsDeleted(DocumentTag item)
		{
			foreach (DocumentTag child in deletedList)
				if (child.Equals(item))
					return true;

			return false;
		}

		public bool ContainsDeleted(int ID)
		{
			foreach (DocumentTag child in deletedList)
				if (child.ID.Equals(ID))
					return true;

			return false;
		}

		#region Constructors

		private DocumentTagsCollection()
		{
			// Sorting and finding are enabled, and MarkAsChild makes the collection a child of its
			// parent document.
			AllowSort = true;
			AllowFind = true;

			MarkAsChild();
		}
		#endregion

		#region Factory Methods

		internal static DocumentTagsCollection NewDocumentTagsCollection()
		{
			return new DocumentTagsCollection();
		}

		internal static DocumentTagsCollection GetDocumentTagsCollection(Document parent)
		{
			return Session2.Instance().GetList(
				new Criteria(parent.DocumentID)) as DocumentTagsCollection;
		}

		#endregion

		#region Data Access

		protected override void DataPortal_Fetch(object criteria)
		{
			// The cast fails for any criteria other than this class's own Criteria.
			Criteria crit = (Criteria)criteria;
			Fetch(crit.mParentID);
		}

		private void Fetch(Document parent)
		{
			Fetch(parent.DocumentID);
		}

		private void Fetch(int parentID)
		{
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					// The document ID passed in is the stored procedure's only argument, and each
					// row becomes a tag built by GetDocumentTag.
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectDocumentTagsByRevisionID", parentID)))
					{
						try
						{
							while (reader.Read())
							{
								List.Add(DocumentTag.GetDocumentTag(reader));
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					// The reader and the connection are closed in finally blocks as well as by
					// their using statements, so a failing read still releases both.
					conn.Close();
				}
			}
		}
		#endregion

		#region Criteria

		[Serializable]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// Parent document ID, which stays -1 until the constructor sets it.
			/// </summary>
			public int mParentID = -1;
			public Criteria(int parentID) : base(typeof(DocumentTagsCollection)) { mParentID = parentID; }
		}
		#endregion
	}
}
