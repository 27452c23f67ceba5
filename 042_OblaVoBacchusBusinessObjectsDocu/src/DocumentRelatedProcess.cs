/*
 * Represents one link between a document and a process, held as a child of
 * DocumentRelatedProcessesCollection. Fetch builds the item from a row, using the process ID as ID
 * and the document ID as ParentID, and marks it as stored. On save, DoInsertUpdate and
 * DoDeleteUpdate copy the owning Document's DocumentID into ParentID. They then run their own
 * stored procedures directly with the @ProcessID and @DocumentID parameters instead of calling the
 * inherited insert and delete.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using OblaVo.Utilities;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{ 
    [Serializable()]
    public class DocumentRelatedProcess : BacchusBusinessBase, IRelationship
    {

        #region Methodes

        private DocumentRelatedProcess()
        { 
            MarkAsChild();
        }

        /// <summary>
        /// ID is the process's ID; the owning document's ID lives in ParentID.
        /// </summary>
        private DocumentRelatedProcess(int ID)
            : this()
        {
            SetID(ID);
        }
        #endregion

        #region Properties

        public int DocumentID
        {
            get { return ParentID; }
        }
        
        #region processDescription

        string mProcessDescription = string.Empty;

        [VisibilityAttribute(VisibilityTargets.Client)]
        public String ProcessDescription
        {

            get { return mProcessDescription; }

            set
            {
                mProcessDescription = value;
            }
        }

        public String ProcessName
        {
            get
            {
                // Computed on every read by passing ProcessDescription to
                // PathUtilities.GetPathLeaf; nothing is stored.
                return PathUtilities.GetPathLeaf(ProcessDescription);
            }
        }

        #endregion processDescription

        #endregion

        #region Factory Methods

        internal static DocumentRelatedProcess NewDocumentRelatedProcess(int processID)
        {
            return new DocumentRelatedProcess(processID);
        }

        /// <summary>
        /// Built through the private constructor and Fetch, so the item comes back marked as
        /// already stored.
        /// </summary>
        internal static DocumentRelatedProcess GetDocumentRelatedProcess(SafeDataReader reader)
        {
            DocumentRelatedProcess child = new DocumentRelatedProcess();
            child.Fetch(reader);
            return child;
        }
        #endregion //Factory Methods

        #region Data Access Portal
        private void Fetch(SafeDataReader reader)
        { 
            // ProcessID becomes the item's ID and DocumentID its ParentID, the same two values
            // GetParametersCollection sends back.
            SetID(reader.GetInt32("ProcessID"));
            SetParentID(reader.GetInt32("DocumentID"));
            mProcessDescription = reader.GetString("ProcessDescription");

            // mOID mirrors ID, and MarkOld records that the row already exists.
            mOID = ID;
            MarkOld();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // get parent ID first
            this.SetParentID((args.Parent as Document).DocumentID);

            // Inserts only when CountProcessDocuments returns 0 for this pair, so an existing link
            // is not written twice. ParentID must be set just before this, because @DocumentID is
            // read from it.
            if ((int)helper.ExecuteScalar(args.Transaction, "CountProcessDocuments", GetParametersCollection(BusinessBaseUpdateType.Insert)) == 0)
            { 
                helper.ExecuteNonQuery(args.Transaction, "InsertNewProcessDocument", GetParametersCollection(BusinessBaseUpdateType.Insert));
            }
        }


        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // get parent ID first
            this.SetParentID((args.Parent as Document).DocumentID);

            // Deletes the link row by its key pair, after ParentID has been taken from the parent
            // Document.
            helper.ExecuteNonQuery(args.Transaction, "DeleteProcessDocumentByPK", GetParametersCollection(BusinessBaseUpdateType.Delete));
        }


        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Returns null without a parent server object; otherwise looks this item up by ID in
            // that Document's processes collection.
            return parentServerObject == null ? null : (parentServerObject as Document).DocumentRelatedProcessesCollection.ItemByID(this.ID);
        }
        #endregion //Data Access Portal

        #region Parameters

        /// <summary>
        /// updateType is ignored, so the count, the insert and the delete all get the same two
        /// parameters.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            list.Add(ConnectionFactory.GetParameter("@ProcessID", this.ID, -1, "Sql"));
            list.Add(ConnectionFactory.GetParameter("@DocumentID", DocumentID, -1, "Sql"));
            return list.ToArray(typeof(IDataParameter)) as IDataParameter[];
        }

        #endregion //Parameters

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            // define the properties to be used as criteria
            public int mID = -1;

            public Criteria(
                int ID) : base(typeof(DocumentRelatedProcess))
            {
                this.mID = ID;
            }
        }
        protected override CriteriaBase NewCriteria()
        {
            // Builds criteria from this item's own ID, the process ID.
            return new Criteria(this.ID);
        }

        #endregion //Criteria

        #region Non Supported Logic

        protected override void ReFetch()
        {
            // DocumentRelatedProcesss never modified;
        }
        #endregion //Non Supported Logic

        public override String FriendlyName
        {
            // The process description serves both as display name and as relationship description.
            get { return mProcessDescription; }
        }


        #region IRelationship Implementation
        public string Description
        {
            get
            {
                return ProcessDescription;
            }
        }

        /// <summary>
        /// The owning document is the source; the process ID is the target.
        /// </summary>
        public int TargetID
        {
            get
            {
                return ID;
            }
        }

        public int SourceID
        {
            get
            {
                return DocumentID;
            }
        }
        #endregion
    }
}
