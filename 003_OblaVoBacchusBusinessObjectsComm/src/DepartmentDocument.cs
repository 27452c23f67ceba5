/*
 * Child link between a department and a document: ID holds the document ID, ParentID holds the
 * department ID, and title, number and type are read-only copies. Instances are built empty, from
 * an ID, from an ID and title, from an RODocument, or from a reader row marked old. Saves skip the
 * insert when the pair already exists and delete by the pair. GetServerObject finds the matching
 * item in the server-side Department's document collection.
 */
using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using Csla.Validation;
using System.ComponentModel;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Provide support for DepartmentDocument Data
    /// </summary>
    [Serializable()]
    public partial class DepartmentDocument : BacchusBusinessBase, IRelationship
    {
		#region Business Fields
		/// <summary>
		/// Read from the DocumentDescription column and exposed as DocumentDescription,
		/// FriendlyName and Description.
		/// </summary>
		private string mDocumentTitle = string.Empty;
        private string mDocumentNumber = string.Empty;
        private string mDocumentType = string.Empty;
        #endregion

		#region Construction
		
		/// <summary>
		/// Marks each instance as a child, so it is saved through DepartmentDocumentsCollection.
		/// </summary>
		private DepartmentDocument() 
		 { MarkAsChild(); }

		private  DepartmentDocument(int documentID) : this()
		{
		    this.SetID(documentID);
		}
		
		/// <summary>
		/// Copies the document's ID, name, number and type description once at creation. The
		/// RODocument is not kept, so later changes to it are not reflected here.
		/// </summary>
		private  DepartmentDocument(RODocument document) : this()
		{
			this.SetID(document.DocumentID);
            this.mDocumentTitle = document.Name;
            this.mDocumentNumber = document.Number;
            this.mDocumentType = document.DocumentTypeDescription;
		}

        /// <summary>
        /// The description argument fills only the title; the number and type stay empty strings.
        /// </summary>
        private DepartmentDocument(int documentID, string description) : this(documentID)
		{
			this.mDocumentTitle = description;
		}
		#endregion

		#region Properties
		public int DepartmentID
        {
            get
            {
                return this.ParentID;
            }
        }
		
		[VisibilityAttribute(VisibilityTargets.JSon)]
		public string DocumentDescription		{
			get { return this.mDocumentTitle; }
		}

        [VisibilityAttribute(VisibilityTargets.JSon)]
        public string DocumentNumber
        {
            get { return this.mDocumentNumber; }
        }

        [VisibilityAttribute(VisibilityTargets.JSon)]
        public string DocumentTypeDescription
        {
            get { return this.mDocumentType; }
        }
        #endregion


		#region Methods
		
		/// <summary>
		/// Example: department 3 and document 40 give "DepartmentDocument/3/40", and GetHashCode
		/// returns the hash of that string.
		/// </summary>
		public override string ToString()
		{
			return "DepartmentDocument/" + this.DepartmentID + "/" +this.ID;
		}
		
        public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}		
		#endregion

		#region Factory Methods
		internal static DepartmentDocument NewDepartmentDocument()
		{
			return new DepartmentDocument();
		}
		
		internal static DepartmentDocument NewDepartmentDocument(int documentID)
		{
			return new DepartmentDocument(documentID);
		}
		
		internal static DepartmentDocument NewDepartmentDocument(RODocument document)
		{
			return new DepartmentDocument(document);
		}

        internal static DepartmentDocument NewDepartmentDocument(int documentID, string description)
		{
			return new DepartmentDocument(documentID, description);
		}

        internal static DepartmentDocument GetDepartmentDocument(SafeDataReader reader)
		{
			DepartmentDocument child = new DepartmentDocument();
            child.Fetch(reader);
			return child;
		}
		#endregion

		#region Data Access Methods
		/// <summary>
		/// The row must contain the columns DocumentID, DocumentDescription, DepartmentID,
		/// DocumentNumber and DocumentTypeDescription. MarkOld stops a later save from inserting
		/// the row again.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
		    this.SetID(reader.GetInt32("DocumentID"));
		    this.mDocumentTitle = reader.GetString("DocumentDescription");
		    this.SetParentID(reader.GetInt32("DepartmentID"));
            this.mDocumentNumber = reader.GetString("DocumentNumber");
            this.mDocumentType = reader.GetString("DocumentTypeDescription");
            this.MarkOld();
		}
		
		/// <summary>
		/// Inserts only when the count for (department, document) in the current transaction is 0,
		/// so re-adding a stored link writes nothing.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
            int count = (int)helper.ExecuteScalar(args.Transaction, "CountDepartmentDocuments", this.ParentID, this.ID);
            if (count == 0) base.DoInsertUpdate(helper, args);
		}
		
        /// <summary>
        /// Removes the link by its pair without calling the base delete.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
		    helper.ExecuteNonQuery(args.Transaction, "DeleteDepartmentDocumentByPK", 
                                                         this.ParentID, 
                                                         this.ID );
		}

        /// <summary>
        /// Returns null when there is no parent. Otherwise it treats the parent as a Department and
        /// searches its document collection, loaded on demand, by document ID.
        /// </summary>
        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as Department).DepartmentDocumentsCollection.ItemByID(this.ID);
            }
            return null;
        }

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				return base.GetParametersCollection(updateType);
			}

			ArrayList list = new System.Collections.ArrayList
						{        
						    ConnectionFactory.GetParameter("@DepartmentID", this.DepartmentID, -1, "Sql"),
                            ConnectionFactory.GetParameter("@DocumentID", this.ID, -1, "Sql")
						};
			
			return (IDataParameter[]) list.ToArray(typeof(IDataParameter));
			
		}
		#endregion

		#region Notification Metods
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria();
		}

		/// <summary>
		/// Does nothing, so the cached title, number and type stay as they are.
		/// </summary>
		protected override void ReFetch()
		{}

		[Serializable]
		private class Criteria : CriteriaBase
		{        
		    public  Criteria() : base(typeof(DepartmentDocument))
		    {}
		}
		#endregion

        #region IRelationship Members
        public override string FriendlyName
        {
            get
            {
                return this.mDocumentTitle;
            }
        }

        public string Description
        {
            get { return this.DocumentDescription; }
        }

        /// <summary>
        /// TargetID is the document ID and SourceID is the department ID.
        /// </summary>
        public int TargetID
        {
            get { return this.ID; }
        }

        public int SourceID
        {
            get { return this.DepartmentID; }
        }
        #endregion
    }
}
