/*
 * Represents a link row that joins an area of standard, held in ParentID, to a document, held in
 * ID, together with the document's title, number and type text for display. Links are created from
 * an RODocument, from IDs or from reader rows, and are marked as children so they are saved
 * through their parent collection. Insert is skipped when the pair already exists, and delete
 * removes the row by the pair. The server copy is found through the document collection of the
 * parent's server object.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;


#endregion

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// AreaOfStandardDocument.<br />
	/// This is a generated <see cref="AreaOfStandardDocument"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="AreaOfStandardDocumentsCollection"/> collection.
	/// </remarks>
	[Serializable]
	public class AreaOfStandardDocument : BacchusBusinessBase, IRelationship
    {
        /// <summary>
        /// The three display strings are filled from an RODocument, from the description
        /// constructor or from Fetch. GetParametersCollection never sends them.
        /// </summary>
        private string mDocumentTitle = string.Empty;
        private string mDocumentNumber = string.Empty;
        private string mDocumentType = string.Empty;

        #region Business Properties and Methods

        #region Properties

        /// <summary>
        /// This property has no setter and mirrors ParentID, which Fetch sets through SetParentID.
        /// </summary>
        public int AreaOfStandardID
        {
            get { return ParentID; }
        }
        [Visibility(VisibilityTargets.General)]
        public string DocumentDescription
        {
            // Returns the title field, which Fetch reads from the DocumentDescription column.
            get { return mDocumentTitle; }
        }
        [Visibility(VisibilityTargets.General)]
        public string DocumentNumber
        {
            get { return mDocumentNumber; }
        }
        [Visibility(VisibilityTargets.General)]
        public string DocumentTypeDescription
        {
            get { return mDocumentType; }
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // Combines the area ID and the document ID. For example, area 3 and document 40 give
            // "AreaOfStandardDocument/3/40".
            return "AreaOfStandardDocument/" + AreaOfStandardID.ToString() + "/" + ID.ToString();
        }

        public override int GetHashCode()
        {
            // Hashes the same text as ToString, so links with the same area and document hash
            // alike.
            return ("AreaOfStandardDocument/" + AreaOfStandardID.ToString() + "/" + ID.ToString()).GetHashCode();
        }

        #endregion


        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// MarkAsChild makes this link save as part of its parent collection rather than on its
        /// own.
        /// </summary>
        private AreaOfStandardDocument()
        {
            // Prevent direct creation
            MarkAsChild();
        }

        private AreaOfStandardDocument(RODocument document)
            : this()
        {
            // A null document leaves the ID unset and all three display strings empty.
            if (document != null)
            {
                SetID(document.DocumentID);
                mDocumentTitle = document.Name;
                mDocumentNumber = document.Number;
                mDocumentType = document.DocumentTypeDescription;
            }
        }

        /// <summary>
        /// The document ID becomes this object's ID. The area ID is not set here.
        /// </summary>
        private AreaOfStandardDocument(int documentID)
            : this()
        {
            SetID(documentID);
        }

        private AreaOfStandardDocument(int documentID, string description)
            : this(documentID)
        {
            // Only the title is set. The number and type stay empty.
            mDocumentTitle = description;
        }

        #endregion

        #region Factory Methods

        internal static AreaOfStandardDocument NewAreaOfStandardDocument()
        {
            return new AreaOfStandardDocument();
        }

        internal static AreaOfStandardDocument NewAreaOfStandardDocument(RODocument document)
        {
            return new AreaOfStandardDocument(document);
        }

        internal static AreaOfStandardDocument NewAreaOfStandardDocument(int documentID)
        {
            return new AreaOfStandardDocument(documentID);
        }

        internal static AreaOfStandardDocument NewAreaOfStandardDocument(int documentID, string description)
        {
            return new AreaOfStandardDocument(documentID, description);
        }

        internal static AreaOfStandardDocument GetAreaOfStandardDocument(SafeDataReader reader)
        {
            AreaOfStandardDocument areaOfStandardDocument = new AreaOfStandardDocument();
            areaOfStandardDocument.Fetch(reader);
            return areaOfStandardDocument;
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader reader)
        {
            // Columns are read by name. The document ID becomes ID and the area ID becomes
            // ParentID.
            SetID(reader.GetInt32("DocumentID"));
            mDocumentTitle = reader.GetString("DocumentDescription");
            SetParentID(reader.GetInt32("AreaOfStandardID"));
            mDocumentNumber = reader.GetString("DocumentNumber");
            mDocumentType = reader.GetString("DocumentTypeDescription");

            // MarkOld stops a fetched link from being treated as new and inserted again.
            MarkOld();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Counts existing rows for the area and document pair. A non-zero count skips the base
            // insert, so a second row is not inserted.
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountAreaOfStandardDocuments", this.ParentID, this.ID);
            if (count == 0)
            {
                base.DoInsertUpdate(helper, args);
            }
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Deletes by the area and document pair, passed as positional values.
            helper.ExecuteNonQuery(args.Transaction, "DeleteAreaOfStandardDocumentByPK", this.ParentID, this.ID);
        }

        /// <summary>
        /// Looks up this document's ID in the parent server object's collection, which may load
        /// that collection lazily. Without a parent server object, there is no server copy.
        /// </summary>
        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return ((AreaOfStandard)parentServerObject).
                    AreaOfStandardDocumentsCollection.ItemByID(ID);
            }
            else
            {
                return null;
            }

        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                // Insert and Modify send the same pair of area and document IDs.
                ArrayList parameters = new ArrayList();
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@AreaOfStandardID", this.AreaOfStandardID, -1, "Sql"));
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@DocumentID", this.ID, -1, "Sql"));

                return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
            }
        }

        #endregion

        #region Exists Methods

        /// <summary>
        /// Creates the criteria for this object
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            // The criteria carries only the type, in keeping with the remark below.
            return new Criteria();
        }

        /// <summary>
        /// Child objects will not be added to Criteria as they
        /// represent server state and we do not neccesarily have
        /// this because we are a client side object if we acquire
        /// our parent via a read only cursor
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(AreaOfStandardDocument))
            {
            }
        }

        #endregion

        #region Async Control Member Overrides
        /// <summary>
        /// Triggered when a save is in progress and an async member needs to
        /// reset itself.
        /// </summary>
        protected override void ReFetch()
        {
        }
        #endregion

        #region IRelationship Members

        public override string FriendlyName
        {
            // Uses the document title as the display name.
            get { return mDocumentTitle; }
        }

        public string Description
        {
            get { return DocumentDescription; }
        }
        public int TargetID
        {
            get { return ID; }
        }

        /// <summary>
        /// SourceID is the area ID and TargetID is the document ID.
        /// </summary>
        public int SourceID
        {
            get { return AreaOfStandardID; }
        }
        #endregion

    }
}
