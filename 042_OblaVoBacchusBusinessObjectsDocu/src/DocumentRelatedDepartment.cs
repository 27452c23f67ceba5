/*
 * Links a document to a department as a child row of the document, exposed through IRelationship
 * with the document as source and the department as target. The object's ID is the department ID
 * and its parent ID is the document ID. Loaded links come from a reader row and are marked old. On
 * save, the document ID is refreshed from the parent Document, an insert is skipped when the pair
 * already exists, and a delete removes the pair. Besides the two IDs, only the department
 * description is held, and it is not sent to the database.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;
using VisAttrib = OblaVo.Bacchus.BusinessObjects.Attributes;
using DataAccess = GotDotNet.ApplicationBlocks.Data;
using OblaVo.Utilities;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentRelatedDepartment : GQ.BacchusBusinessBase, GQ.IRelationship {

        #region Business Methods
        string mDepartmentDescription = string.Empty;

        public int DocumentID {
            get { return ParentID; }
        }

        [VisAttrib.Visibility(VisAttrib.VisibilityTargets.Default)]
        public string DepartmentDescription {
            get {
                return mDepartmentDescription;
            }
            set {
                mDepartmentDescription = value;
            }
        }
        /// <summary>
        /// Treats the description as a path and returns its last segment through
        /// PathUtilities.GetPathLeaf.
        /// </summary>
        public string DepartmentName {
            get { return PathUtilities.GetPathLeaf(DepartmentDescription); }
        }

        public int DepartmentID {
            get { return ID; }
        }

        #endregion

        #region Constructors

        private DocumentRelatedDepartment() {
            MarkAsChild();
        }

        private DocumentRelatedDepartment(int ID)
            : this() {
            SetID(ID);
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// The department ID becomes this object's ID; the document ID is only filled in on load or
        /// save.
        /// </summary>
        internal static DocumentRelatedDepartment NewDocumentRelatedDepartment(int departmentID) {
            return new DocumentRelatedDepartment(departmentID);
        }

        internal static DocumentRelatedDepartment GetDocumentRelatedDepartment(CSLA.Data.SafeDataReader reader) {
            DocumentRelatedDepartment newObj = new DocumentRelatedDepartment();
            newObj.Fetch(reader);
            return newObj;
        }
        #endregion

        #region Data Access

        // called to load data from the database into the collection
        private void Fetch(CSLA.Data.SafeDataReader reader) {
            // Sets mOID to the ID and calls MarkOld, so CSLA treats the link as already stored
            // rather than new.
            SetParentID(reader.GetInt32("DocumentID"));
            SetID(reader.GetInt32("DepartmentID"));
            mDepartmentDescription = reader.GetString("DepartmentDescription");
            mOID = ID;
            MarkOld();

        }
        /// <summary>
        /// Refreshes the document ID from the parent Document, then deletes by the department and
        /// document pair; args.Parent must be a Document.
        /// </summary>
        protected override void DoDeleteUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args) {
            SetParentID((args.Parent as Document).DocumentID);
            helper.ExecuteNonQuery(args.Transaction, "DeleteDepartmentDocumentByPK", GetParametersCollection(BusinessBaseUpdateType.Delete));
        }
        /// <summary>
        /// Counts existing rows for this department and document first, and inserts only when the
        /// count is 0. Saving a link that is already stored therefore adds no duplicate row. The
        /// same two-parameter set is built twice, once for each command.
        /// </summary>
        protected override void DoInsertUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args) {
            SetParentID((args.Parent as Document).DocumentID);
            int exists = (int)helper.ExecuteScalar(args.Transaction, "CountDepartmentDocuments", GetParametersCollection(BusinessBaseUpdateType.Insert));
            if (exists == 0) {
                helper.ExecuteNonQuery(args.Transaction, "InsertNewDepartmentDocument", GetParametersCollection(BusinessBaseUpdateType.Insert));
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject) {
            return (parentServerObject != null) ? (parentServerObject as Document).DocumentRelatedDepartmentsCollection.ItemByID(ID) : null;
        }
        protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType) {
            System.Collections.ArrayList coll = new System.Collections.ArrayList();
            coll.Add(ConnectionFactory.GetParameter("@DepartmentID", ID, -1, "Sql"));
            coll.Add(ConnectionFactory.GetParameter("@DocumentID", DocumentID, -1, "Sql"));

            return (System.Data.IDataParameter[])coll.ToArray(typeof(System.Data.IDataParameter));
        }
        #endregion

        #region Rerieval support methods
        /// <summary>
        /// Returns a Criteria carrying the department ID, which is this object's ID.
        /// </summary>
        protected override CSLA.CriteriaBase NewCriteria() {
            return new Criteria(ID);
        }

        protected override void ReFetch() {
            //doesn't need refetching, since they don't change on the server.
        }

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {

            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(DocumentRelatedDepartment))
            {
                mID = ID;
            }
        }
        #endregion

        public override string FriendlyName {
            get { return mDepartmentDescription; }
        }

        public string Description {
            get { return DepartmentDescription; }
        }

        /// <summary>
        /// IRelationship mapping: TargetID is the department and SourceID is the document.
        /// </summary>
        public int TargetID {
            get { return ID; }
        }

        public int SourceID {
            get { return DocumentID; }
        }
    }
}
