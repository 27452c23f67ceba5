/*
 * Holds the review actions of one review as an editable child list. Items can be added with a
 * duplicate check or removed by object or by ID. Loading goes through Session2.GetList with a
 * Criteria that carries the parent ID, which ends in DataPortal_Fetch running a stored procedure
 * and building one DocumentReviewAction per row. CheckWarnings turns the count of overdue,
 * unreviewed actions into a warning.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Document Review Collection (editable child list) <br />
	/// This is a generated base class of <see cref="DocumentReviewActionsCollection"/> business object.
	/// </summary>
    [Serializable()]
	public class DocumentReviewActionsCollection : BacchusBusinessCollectionBase
	{
		#region Properties

		/// <summary>
		/// Typed list of items
		/// </summary>
		public new DocumentReviewAction this[int index]
		{
			get { return this.List[index] as DocumentReviewAction; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Add a new item
		/// </summary>
		/// <param name="item">DocumentReviewAction</param>
		public void Add(DocumentReviewAction item)
		{
			// Membership is decided by each element's Equals rather than by reference, so an item
			// equal to one already held is silently skipped and nothing is thrown.
			if (!this.Contains(item))
			{
                this.List.Add(item);
			}
		}

		/// <summary>
		/// Create a new DocumentReviewAction and add it to the collection
		/// </summary>
		/// <returns>the new DocumentReviewAction</returns>
		public DocumentReviewAction AddNewDocumentReviewAction()
		{
			// The new action gets a fresh ID from Session2.NewID, and the current user as reviewer
			// through AssignClientDefaults. Its target date stays empty, so CheckSimpleRules flags
			// NoTargetDateSpecified until a date is set.
			DocumentReviewAction item = DocumentReviewAction.NewDocumentReviewAction();
			this.Add(item);
			return item;
		}

		/// <summary>
		/// Remove a DocumentReviewAction
		/// </summary>
		/// <param name="item">DocumentReviewAction</param>
		public void Remove(DocumentReviewAction item)
		{
			// the item has to be in the collection
			if (this.Contains(item))
			{
				// remove the item
				this.List.Remove(item);
			}
		}

        /// <summary>
        /// Remove a DocumentReviewAction
        /// </summary>
        /// <param name="id">ID of the DocumentReviewAction</param>
        public void Remove(int id)
        {
            // Only the first action with a matching ID is removed. Leaving the loop right after
            // the removal keeps the foreach from going on over a list that has just changed.
            foreach (DocumentReviewAction DocumentReviewAction in this.List)
            {
                if (DocumentReviewAction.ID.Equals(id))
                {
                    Remove(DocumentReviewAction);
                    break;
                }
            }
        }

        internal string GetRevisionReference()
        {
            // If the Parent is missing or is not a Document, the as-cast yields null and an empty
            // reference is returned.
            Document doc = Parent as Document;

            if (doc != null)
            {
                return doc.RevisionReference;
            }

            return string.Empty;
        }

        #endregion

        #region CSLA Methods

        internal Boolean UpdateDocumentReviewActions(DocumentReviewActionsCollection reviewsCollection)
        {
            // Whatever the base CopyTo reports is passed straight back to the caller.
            return CopyTo(reviewsCollection);
        }

        internal Document GetParentDocument()
        {
            if (Parent != null)
            {
                // If the Parent is set but is not a Document, the as-cast gives null.
                // DocumentReviewAction.CanEdit, CanReview and CanDelete read StatusID from this
                // result directly, so they need a Document parent.
                return Parent as Document;
            }
            return null;
        }

		#region Synchronous Creation Method

        internal static DocumentReviewActionsCollection NewDocumentReviewActionsCollection()
		{
                return new DocumentReviewActionsCollection();
		}

		internal static DocumentReviewActionsCollection GetDocumentReviewActionsCollection(DocumentReview parent)
		{
            // Only the parent review's ID goes into the criteria. The untyped result of GetList is
            // cast with as, so any other type comes back as null.
            DocumentReviewActionsCollection.Criteria criteria = new DocumentReviewActionsCollection.Criteria(parent.ID);
            return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(criteria) as DocumentReviewActionsCollection;
		}

		#endregion

        #region Contains helper functions

		/// <summary>
		/// Contains an item
		/// 
		/// We overrode this as the equals on our objects do more than 
		/// a basic referential check
		/// </summary>
		/// <param name="item">DocumentReviewAction</param>
		/// <returns>Boolean</returns>
		public Boolean Contains(DocumentReviewAction item)
		{
			foreach (DocumentReviewAction DocumentReviewAction in this.List)
			{
				if (DocumentReviewAction.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

        public Boolean Contains(int id)
        {
            foreach (DocumentReviewAction DocumentReviewAction in this.List)
            {
                if (DocumentReviewAction.ID.Equals(id))
                {
                    return true;
                }
            }

            return false;
        }

        public Boolean ContainsDeleted(DocumentReviewAction item)
        {
            // This searches deletedList instead of the live List.
            foreach (DocumentReviewAction DocumentReviewAction in this.deletedList)
            {
                if (DocumentReviewAction.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public Boolean ContainsDeleted(int id)
        {
            foreach (DocumentReviewAction DocumentReviewAction in this.deletedList)
            {
                if (DocumentReviewAction.ID.Equals(id))
                {
                    return true;
                }
            }

            return false;
        }

		#endregion

		#region Private constructors

		/// <summary>
		/// Private constructor for new collections
		/// </summary>
		private DocumentReviewActionsCollection()
		{
			this.AllowSort = true;
			this.AllowFind = true;
			// Marked as a child, so the list is saved together with its parent rather than on its
			// own.
			MarkAsChild();
		}

		#endregion

		#region Private data access

		/// <summary>
        /// Fetches DocumentReviewActionsCollection
		/// </summary>
		/// <param name="criteria">The criteria.</param>
		protected override void DataPortal_Fetch(object criteria)
		{
            // The cast throws if the data portal passes any criteria other than this class's
            // private Criteria.
            DocumentReviewActionsCollection.Criteria cCriteria = (DocumentReviewActionsCollection.Criteria)criteria;
            Fetch(cCriteria.ParentID);
		}

		/// <summary>
		/// Fetches DocumentReviewActionsCollection
		/// </summary>
		/// <param name="parent">The parent.</param>
        private void Fetch(Document parent)
        {
            Fetch(parent.ID);
        }
        /// <summary>
        /// Fetches DocumentReviewActionsCollection
        /// </summary>
        /// <param name="parentID">The parentID.</param>
        private void Fetch(int parentID)
        {
            using (System.Data.IDbConnection connection = this.CreateConnection())
            {
                // The connection is opened here and closed in finally, so it is released even when
                // the reader or building an item throws.
                connection.Open();
                try
                {
                    // create and execute the DAAB command
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(this.Provider);

                    using (CSLA.Data.SafeDataReader reader = new
                        CSLA.Data.SafeDataReader(helper.ExecuteReader(connection,
                        "SelectDocumentReviewActionsByReviewIDOnReviewID",
                        parentID)))
                    {
                        while (reader.Read())
                        {
                            // Each row goes through DocumentReviewAction.Fetch, which reads the
                            // columns, applies instance permissions and calls MarkOld, so loaded
                            // items count as existing. Rows are added to List directly, without
                            // Add's duplicate check.
                            this.List.Add(DocumentReviewAction.GetDocumentReviewAction(reader));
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

        #region Warnings

        public void CheckWarnings(Warnings warnings)
        {
            // The count is read once so that the message and the condition use the same number.
            int outstandingCount = OutstandingReviewsCount;
            warnings.Assert("OutstandingReviews", string.Format("This document has {0} outstanding reviews", outstandingCount),
                 "DocumentReviewAction", outstandingCount > 0);
        }

        public int OutstandingReviewsCount
        {
            get
            {
                //Overdue, beyond the target date without response
                int overdueCount = 0;
                foreach (DocumentReviewAction ra in List)
                {
                    // An action counts as reviewed only when it has both a reviewed date and an
                    // outcome ID other than -1.
                    if (!ra.IsReviewed)
                    {
                        // Today's UTC date is compared with the date part of the target date, so
                        // only days after the target count. For example, with a target of 2 March,
                        // the action is counted from 3 March UTC but not on 2 March.
                        if (DateTime.UtcNow.Date > ra.TargetDateTime.Date) overdueCount++;
                    }
                }
                return overdueCount;

            }

        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The -1 default is always overwritten by the constructor.
            /// </summary>
            public int ParentID = -1;

            /// <summary>
            /// Passing the collection type to the base tells the data portal which class to create
            /// and call DataPortal_Fetch on.
            /// </summary>
            public Criteria(int parentID)
                : base(typeof(DocumentReviewActionsCollection))
            {
                ParentID = parentID;
            }
        }

		#endregion

        #endregion
    }
}
