using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// RevisionsCollection (read only list).<br/>
    /// This is a generated <see cref="RevisionsCollection">RevisionsCollection</see> business object.
    /// </summary>
    /// <remarks>
	/// This class is not intended to be used when retrieving lists for editing, as the underlying data may be changed by another user.
	/// Editing should be done using a list of editable objects, e.g. List<Revision>
	/// </remarks>
    [Serializable()]
	public class RevisionsCollection : BacchusReadOnlyCollectionBase
	{
		#region Properties

        /// <summary>
        /// Gets the Revision item of the <see cref="RevisionsCollection">RevisionsCollection</see> collection, based on its index.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="RORevision">Revision</see> item to be retrieved.</param>
        /// <returns>The Revision item at the desired index.</returns>
		public RORevision this[int index]
		{
			get { return List[index] as RORevision; }
		}

        /// <summary>
        /// Finds the <see cref="RORevision">Revision</see> by its ID.
        /// </summary>
        /// <param name="ID">The ID of the <see cref="RORevision">Revision</see> to be retrieved.</param>
        /// <returns>The Revision.</returns>
        public RORevision RORevisionByID(int ID)
        {
            // A linear scan by ID returns the first match, or null when there is none.
            foreach (RORevision revision in List)
                if (revision.ID.Equals(ID)) return revision;
            return null;            
        }

        /// <summary>
        /// Adds a <see cref="RORevision">Revision</see> to the collection.
        /// </summary>
        /// <param name="revision">The revision to be added.</param>
        public void Add(RORevision revision)
        {
            // Duplicates are checked by ID, not by reference, so a second object with the same ID
            // is ignored.
            if (!Contains(revision)) List.Add(revision);
        }

        /// <summary>
        /// Removes a <see cref="RORevision">Revision</see> from the collection.
        /// </summary>
        /// <param name="revision">The revision to be removed.</param>
        public void Remove(RORevision revision)
        {
            // Contains matches by ID, but List.Remove removes by object, so a different instance
            // with the same ID may not be removed.
            if (Contains(revision)) List.Remove(revision);
        }

        /// <summary>
        /// Searches the revisions in the collection and returns if there is a revisions with a draft status
        /// </summary>
        /// <returns>bool true if there is one revision with a draft status</returns>
        public bool HasDraftRevision()
        {
            foreach (RORevision revision in List)
                if (revision.StatusID == (int)DocumentStatus.Draft) return true;
            return false;
        }
        /// <summary>
        /// Searches the revisions in the collection and returns if there is a revisions with a approved draft status
        /// </summary>
        /// <returns>bool true if there is one revision with a approved draft status</returns>
        public bool HasDraftApprovedRevision()
        {
            foreach (RORevision revision in List)
                if (revision.StatusID == (int)DocumentStatus.DraftApproved) return true;
            return false;
        }

        /// <summary>
        /// Returns true if any revision has StatusID 2.
        /// </summary>
        public bool HasActiveRevision()
        {
            foreach (RORevision revision in List)
                if (revision.StatusID == (int)DocumentStatus.Active) return true;
            return false;
        }

        internal bool UpdateDocumentRevisions(RevisionsCollection revisions)
        {
            // Delegates to the base CopyTo with the given collection and returns its result.
            return base.CopyTo(revisions);
        }

        /// <summary>
        /// Checks whether the collection contains a specific revision
        /// </summary>
        /// <param name="revision">The revision to check the existence of</param>
        /// <returns>Boolean indicating whether the revision exists</returns>
        public bool Contains(RORevision revision)
        {
            // Throws NullReferenceException for a null revision because its ID is read.
            return Contains(revision.ID);
        }
        /// <summary>
        /// Checks whether the collection contains a specific revision based on its ID
        /// </summary>
        /// <param name="ID">The ID of the revision</param>
        /// <returns>Boolean indicating whether the revision exists</returns>
        public bool Contains(int ID)
        {
            foreach (RORevision revision in List)
                if (revision.ID.Equals(ID)) return true;
            return false;
        }

		#endregion

		#region Private Constructor

        private RevisionsCollection()
		{
            AllowSort = true; //Explicitly allow the collection to perform internal sorting.
            AllowFind = true;//Explicitly allow the collection to perform internal finding based on a property.

            // Must run after the Allow flags are set; clears the sort context.
            RemoveSortCore(); //As we are not sorting the context is required to be set to null explicitly, the default is to sort by name.
		}
		#endregion

		#region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="RevisionsCollection">RevisionsCollection</see> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="RevisionsCollection">RevisionsCollection</see> collection.</returns>
        internal static RevisionsCollection NewRevisionsCollection()
        {
            return new RevisionsCollection();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="RevisionsCollection">RevisionsCollection</see> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="RevisionsCollection">RevisionsCollection</see> collection.</returns>
        internal static RevisionsCollection GetRevisionsCollection(Document parent)
        {
            // Each call makes a fresh collection that is filled from the database in one pass.
            RevisionsCollection returnValue = new RevisionsCollection();
            returnValue.Fetch(parent);
            return returnValue;
        }
        private void Fetch(Document parent)
		{
            using (var connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    var helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
                    // Revisions are selected by the parent document's DocumentID; the order is
                    // whatever the procedure returns.
                    using (var reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectRORevisionsByDocumentIDOnDocumentID", parent.DocumentID)))
                    {
                        try
                        {
                            // The list is unlocked only while loading; if reading throws, Locked
                            // stays false.
                            Locked = false;
                            while (reader.Read())
                                List.Add(RORevision.GetRORevision(reader));
                            Locked = true;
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
		#endregion
	}
}
