using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// The collection of document Templates attached to this approval template, implemented
	/// as a collection/child of approval template
	/// </summary>	
    [Serializable()]
	public class DocumentActionTemplatesCollection : BacchusBusinessCollectionBase
	{
		#region Properties

		/// <summary>
		/// Typed list of items
		/// </summary>
		public new DocumentActionTemplate this[int index]
		{
			get { return this.List[index] as DocumentActionTemplate; }
		}

		#endregion

        #region Public Methods

        /// <summary>
        /// Load from another collection, preserving ids
        /// </summary>
        /// <param name="existingTemplates"></param>
        public void Add(DocumentActionTemplatesCollection existingTemplates)
        {
            // Each source template is copied into a new DocumentActionTemplate before it is added,
            // so the source items are not moved and the source collection is left unchanged.
            foreach (DocumentActionTemplate documentActionTemplate in existingTemplates)
            {
                AddNewDocumentActionTemplate(documentActionTemplate);
            }
        }
        
        /// <summary>
		/// Add a new item
		/// </summary>
		/// <param name="item">DocumentActionTemplate</param>
		public void Add(DocumentActionTemplate item)
		{
			// Duplicates are judged by the objects' own Equals rather than by reference, so adding
			// an item that matches an existing one does nothing and raises no error.
			if (!this.Contains(item))
			{
                this.List.Add(item);
			}
		}

		/// <summary>
		/// Create a new DocumentActionTemplate and add it to the collection
		/// </summary>
		/// <returns>the new DocumentActionTemplate</returns>
		public DocumentActionTemplate AddNewDocumentActionTemplate()
		{
			// The new item goes through Add, so if it equals an item already present it is
			// returned but not stored in the list.
			DocumentActionTemplate item = DocumentActionTemplate.NewDocumentActionTemplate();
			this.Add(item);
			return item;
		}

        /// <summary>
        /// Create a new DocumentActionTemplate and add it to the collection
        /// </summary>
        /// <returns>the new DocumentActionTemplate</returns>
        public DocumentActionTemplate AddNewDocumentActionTemplate(DocumentActionTemplate existingTemplate)
        {
            DocumentActionTemplate item = DocumentActionTemplate.NewDocumentActionTemplate(existingTemplate);
            this.Add(item);
            return item;
        }

		/// <summary>
		/// Remove a DocumentActionTemplate
		/// </summary>
		/// <param name="item">DocumentActionTemplate</param>
		public void Remove(DocumentActionTemplate item)
		{
			// the item has to be in the collection
			if (this.Contains(item))
			{
				// remove the item
				this.List.Remove(item);
			}
		}

        /// <summary>
        /// Remove a DocumentActionTemplate
        /// </summary>
        /// <param name="id">ID of the DocumentActionTemplate</param>
        public void Remove(int id)
        {
            // Only the first item with a matching ID is removed; the loop stops straight away
            // because removing an item while enumerating the list would break the enumeration.
            foreach (DocumentActionTemplate DocumentActionTemplate in this.List)
            {
                if (DocumentActionTemplate.ID.Equals(id))
                {
                    Remove(DocumentActionTemplate);
                    break;
                }
            }
        }

        #endregion

        #region CSLA Methods

        internal Boolean UpdateDocumentActionTemplates(DocumentActionTemplatesCollection reviewsCollection)
        {
            // CopyTo returns the result of copying this collection into the given collection, and
            // the caller gets that result unchanged.
            return CopyTo(reviewsCollection);
        }

		/// <summary>
		/// Contains an item
		/// 
		/// We overrode this as the equals on our objects do more than 
		/// a basic referential check
		/// </summary>
		/// <param name="item">DocumentActionTemplate</param>
		/// <returns>Boolean</returns>
		public Boolean Contains(DocumentActionTemplate item)
		{
			// This is a linear scan that uses each item's Equals, so lookups cost more as the
			// collection grows.
			foreach (DocumentActionTemplate DocumentActionTemplate in this.List)
			{
				if (DocumentActionTemplate.Equals(item))
				{
					return true;
				}
			}
			return false;
		}
        public Boolean Contains(int id)
        {
            foreach (DocumentActionTemplate DocumentActionTemplate in this.List)
            {
                if (DocumentActionTemplate.ID.Equals(id))
                {
                    return true;
                }
            }

            return false;
        }
        public Boolean ContainsDeleted(DocumentActionTemplate item)
        {
            // This searches deletedList, which holds the items removed from the list, and not the
            // live items.
            foreach (DocumentActionTemplate DocumentActionTemplate in this.deletedList)
            {
                if (DocumentActionTemplate.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }
        public Boolean ContainsDeleted(int id)
        {
            foreach (DocumentActionTemplate DocumentActionTemplate in this.deletedList)
            {
                if (DocumentActionTemplate.ID.Equals(id))
                {
                    return true;
                }
            }

            return false;
        }

		#endregion

		#region Synchronous Creation Method

		/// <summary>
		/// Private constructor for new collections
		/// </summary>
		private DocumentActionTemplatesCollection()
		{			
			// Sorting and finding are switched on for every collection created through this
			// constructor, including those built by fetch and by
			// NewDocumentActionTemplatesCollection.
			this.AllowSort = true;
			this.AllowFind = true;
		}

		internal static DocumentActionTemplatesCollection NewDocumentActionTemplatesCollection()
		{
            return new DocumentActionTemplatesCollection();
		}

        /// <summary>
        /// Gets the action templates of an approval template
        /// </summary>
        /// <param name="parent">The parent approval template.</param>
        /// <returns>The collection</returns>
		internal static DocumentActionTemplatesCollection GetDocumentActionTemplatesCollection(ApprovalTemplate parent)
		{
            DocumentActionTemplatesCollection.Criteria criteria = new DocumentActionTemplatesCollection.Criteria(parent.ID);
            // The fetch goes through the session rather than running here; DataPortal_Fetch
            // receives the criteria and fills the list by approval template ID.
            return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(criteria) as DocumentActionTemplatesCollection;
		}

		#endregion

		#region Private data access

		/// <summary>
		/// The criteria must be this class's private Criteria, otherwise the cast throws
		/// InvalidCastException.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
            Criteria cCriteria = (Criteria)criteria;
            Fetch(cCriteria.ParentID);
		}

        private void Fetch(ApprovalTemplate parent)
        {
            Fetch(parent.ID);
        }

        private void Fetch(int parentID)
        {
            // Closing in finally makes sure the connection is released even when the reader or an
            // item load throws; the using block then disposes it.
            using (System.Data.IDbConnection connection = this.CreateConnection())
            {
                connection.Open();
                try
                {
                    // create and execute the DAAB command
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(this.Provider);

                    using (CSLA.Data.SafeDataReader reader = new
                        CSLA.Data.SafeDataReader(helper.ExecuteReader(connection,
                        "SelectDocumentActionTemplatesByApprovalTemplateIDOnApprovalTemplateID",
                        parentID)))
                    {
                        while (reader.Read())
                        {
                            // Items go straight into List and bypass Add, so the duplicate check
                            // is skipped for rows loaded from the database.
                            this.List.Add(DocumentActionTemplate.GetDocumentActionTemplate(reader));
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

		#endregion

        #region Server support methods

        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The parent is expected to be an ApprovalTemplate; any other type makes the as
                // cast yield null and causes a NullReferenceException.
                return (parentServerObject as ApprovalTemplate).DocumentActionTemplatesCollection;
            }

            return null;
        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The value -1 marks a criteria with no parent set, although the constructor always
            /// overwrites it.
            /// </summary>
            public int ParentID = -1;

            public Criteria(int parentID)
                : base(typeof(DocumentActionTemplatesCollection))
            {
                ParentID = parentID;
            }
        }

        #endregion
	}
}
