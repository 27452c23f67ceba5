/*
 * Holds the area-of-standard links of one document as a child list. A list for an existing
 * document is requested by passing a Criteria with the document ID to the session's GetList.
 * DataPortal_Fetch expects that Criteria, unpacks the ID and reads one DocumentRelatedStandard per
 * row of a stored procedure. New links come from the AddNewDocumentAreaOfStandard overloads, which
 * all go through Add and so skip items the list already contains. Contains and Remove work on the
 * live list, while ContainsDeleted looks at deletedList.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{

	/// <summary>
	/// DocumentRelatedStandards ChildList 
	/// </summary>
	[Serializable()]
	public class DocumentRelatedStandardsCollection: BacchusBusinessCollectionBase
	{
		#region Item indexer
		public DocumentRelatedStandard this[int index]
		{
			get { return this.List[index] as DocumentRelatedStandard; }
		}


		#endregion //Item indexer

		#region Add methods
		/// <summary>
		/// Copies links from another collection as new objects rather than sharing them: each one
		/// gets the source's standard ID and description but is built through the new-object
		/// factory, not Fetch.
		/// </summary>
		public void Add(DocumentRelatedStandardsCollection existingStandards)
		{
			foreach (DocumentRelatedStandard standard in existingStandards)
			{
				DocumentRelatedStandard newStandard = this.AddNewDocumentAreaOfStandard(standard.ID);
				newStandard.StandardDescription = standard.StandardDescription;
			}
		}

		/// <summary>
		/// Duplicates are skipped by Contains(item), which compares with Equals, so adding the same
		/// object twice keeps one entry.
		/// </summary>
		public void Add(DocumentRelatedStandard item)
		{
			if (!this.Contains(item))
			{
				this.List.Add(item);
			}

			return;
		}

		/// <summary>
		/// Starts a link with standard ID -1, to be filled in by the caller.
		/// </summary>
		public DocumentRelatedStandard AddNewDocumentAreaOfStandard()
		{
			return this.AddNewDocumentAreaOfStandard(-1);
		}

		public DocumentRelatedStandard AddNewDocumentAreaOfStandard(int standardID)
		{
			DocumentRelatedStandard  documentStandard = DocumentRelatedStandard.NewDocumentRelatedStandard(standardID);
			this.Add(documentStandard);

			return documentStandard;
		}

		/// <summary>
		/// Takes both the ID and the description from the read-only standard, using its FullName as
		/// the description text.
		/// </summary>
		public DocumentRelatedStandard AddNewDocumentAreaOfStandard(ROAreaOfStandard roStandard)
		{
			DocumentRelatedStandard newStandard = DocumentRelatedStandard.NewDocumentRelatedStandard(roStandard.ID);
			newStandard.StandardDescription = roStandard.FullName;
			this.Add(newStandard);
			return newStandard;
		}

		#endregion

		#region Remove methods
		public void Remove(DocumentRelatedStandard item)
		{
			if (this.Contains(item))
			{
				this.List.Remove(item);
			}
			
			return;
		}

		/// <summary>
		/// Removes only the first item with a matching ID and returns at once, so the foreach does
		/// not continue over a list it has just changed.
		/// </summary>
		public void Remove(int ID)
		{
			foreach (DocumentRelatedStandard item in this.List)
			{
				if (item.ID.Equals(ID))
				{
					Remove(item);
					return;
				}
			}
		}
		#endregion //Remove methods

		#region Other methods
		/// <summary>
		/// Delegates entirely to CopyTo with the given collection and returns its result.
		/// </summary>
		internal bool UpdateDocumentRelatedStandards(DocumentRelatedStandardsCollection relatedStandards)
		{
			return CopyTo(relatedStandards);
		}
		#endregion //Other methods

		#region Contains
		public bool Contains(DocumentRelatedStandard item)
		{
			foreach (DocumentRelatedStandard internalItem in this.List)
				if (internalItem.Equals(item))
					return true;

			return false;
		}

		public bool Contains(int ID)
		{
			foreach (DocumentRelatedStandard item in this.List)
				if (item.ID.Equals(ID))
					return true;

			return false;
		}
		#endregion //Contains

		#region ContainsDeleted
		public bool ContainsDeleted(DocumentRelatedStandard item)
		{
			foreach (DocumentRelatedStandard deletedItem in  deletedList)
				if (deletedItem.Equals(item))
					return true;

			return false;
		}

		/// <summary>
		/// Looks only at items held in deletedList, which Contains does not see.
		/// </summary>
		public bool ContainsDeleted(int ID)
		{
			foreach (DocumentRelatedStandard item in this.deletedList)
				if (item.ID.Equals(ID))
					return true;

			return false;
		}
		#endregion //ContainsDeleted

		#region Constructors
		
		/// <summary>
		/// Private, so lists come only from the two factory methods. MarkAsChild makes the list a
		/// child of its owning object, and sorting and finding are switched on.
		/// </summary>
		private DocumentRelatedStandardsCollection():base()
		{
			this.AllowSort = true;
			this.AllowFind = true;
			MarkAsChild();
		}
		
		#endregion //Constructors

		#region Static methods
		internal static DocumentRelatedStandardsCollection NewDocumentRelatedStandardsCollection()
		{
			return new DocumentRelatedStandardsCollection();
		}

		internal static DocumentRelatedStandardsCollection GetDocumentRelatedStandardsCollection(Document parent)
		{
			return Session2.Instance().GetList(new DocumentRelatedStandardsCollection.Criteria(parent.DocumentID)) as DocumentRelatedStandardsCollection;
		}
		#endregion //Static methods

		#region Inherited and overriden methods
		protected override void DataPortal_Fetch(object criteria)
		{
			DocumentRelatedStandardsCollection.Criteria docCriteria = criteria as DocumentRelatedStandardsCollection.Criteria;
			Fetch(docCriteria.mParentID);
		}

		private void Fetch(Document parent)
		{
			Fetch(parent.DocumentID);
		}

		/// <summary>
		/// Opens its own connection and runs the stored procedure with the document ID as its only
		/// argument, appending each row to List. The reader and the connection are closed in
		/// finally blocks, so an exception while reading still releases them. Rows go straight into
		/// List, which bypasses Add's duplicate check.
		/// </summary>
		private void Fetch(int parentID)
		{
			using (IDbConnection connection = CreateConnection())
			{
				connection.Open();

				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					using (SafeDataReader reader = 
							new SafeDataReader(
							helper.ExecuteReader(connection, "SelectDocumentRelatedStandardsByDocumentIDOnDocumentID", new object[] { parentID })))
					{
						try
						{
							while (reader.Read())
							{
								List.Add(DocumentRelatedStandard.GetDocumentRelatedStandard(reader));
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
					connection.Close();
				}
			}
		}
		#endregion //Inherited and overriden methods

		#region Nested classes
		[Serializable]
		private class Criteria : CSLA.CriteriaBase
		{
			/// <summary>
			/// Document ID whose links are fetched; it is -1 until the constructor sets it.
			/// </summary>
			public int mParentID = -1;
			
			public Criteria(int parentID)
				: base(typeof(DocumentRelatedStandardsCollection))
			{
				this.mParentID = parentID;
			}
		}
		#endregion //Nested class
	}
}
