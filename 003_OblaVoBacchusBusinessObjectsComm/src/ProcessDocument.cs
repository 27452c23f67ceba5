/*
 * Models the link between a process and a document as a child object identified by the process ID
 * and document ID, also carrying the document's title, number and type text. It can be built from
 * an RODocument, from bare IDs, or from a data reader row through GetProcessDocument, which marks
 * it as stored. On save an insert runs only when a count finds the pair missing; deletes and other
 * non-insert commands use both IDs. IRelationship exposes the process as source and the document
 * as target.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ProcessDocument : BacchusBusinessBase, IRelationship
	{
		#region Member variables

		/// <summary>
		/// The title held here is exposed as DocumentDescription, FriendlyName and Description.
		/// </summary>
		string mDocumentTitle = string.Empty;
		string mDocumentNumber = string.Empty;
		string mDocumentType = string.Empty;
		#endregion

		#region Constructors

		/// <summary>
		/// Each constructor chains here, so every instance is marked as a child.
		/// </summary>
		ProcessDocument()
		{
			MarkAsChild();
		}
        ProcessDocument(RODocument document)
            : this()
        {
            // A null document leaves the ID not set and all three strings empty.
            if (document != null)
            {
                SetID(document.DocumentID);
                mDocumentTitle = document.Name;
                mDocumentNumber = document.Number;
                mDocumentType = document.DocumentTypeDescription;
            }
        }
		ProcessDocument(int documentID) : this()
		{
			SetID(documentID);
		}
		/// <summary>
		/// The description given here becomes the document title; number and type stay empty.
		/// </summary>
		ProcessDocument(int documentID, string description) : this(documentID)
		{
			mDocumentTitle = description;
		}
		#endregion

		public int ProcessID { get { return ParentID; } }

		#region Public Properties
		[VisibilityAttribute(VisibilityTargets.Server | VisibilityTargets.Client)] 
		public string DocumentDescription { get { return mDocumentTitle; } }
        [VisibilityAttribute(VisibilityTargets.Server | VisibilityTargets.Client)]
		public string DocumentNumber { get { return mDocumentNumber; } }
        [VisibilityAttribute(VisibilityTargets.Server | VisibilityTargets.Client)]
		public string DocumentTypeDescription { get { return mDocumentType; } }
		#endregion
		
		#region Public Methods

		public override string ToString()
		{
			// Process 4 and document 20 give ProcessDocument/4/20, and GetHashCode hashes the same
			// string.
			return "ProcessDocument/" + ProcessID.ToString() + "/" + ID.ToString();
		}
		public override int GetHashCode()
		{
			return ("ProcessDocument/" + ProcessID.ToString() + "/" + ID.ToString()).GetHashCode();
		}
		#endregion

		#region Factory Methods

		internal static ProcessDocument NewProcessDocument()
		{
			return new ProcessDocument();
		}
        internal static ProcessDocument NewProcessDocument(RODocument document)
        {
            return new ProcessDocument(document);
        }
		internal static ProcessDocument NewProcessDocument(int documentID)
		{
			return new ProcessDocument(documentID);
		}
		internal static ProcessDocument NewProcessDocument(int documentID, string description)
		{
			return new ProcessDocument(documentID, description);
		}

		internal static ProcessDocument GetProcessDocument(SafeDataReader reader)
		{
			ProcessDocument child = new ProcessDocument();
			child.Fetch(reader);			
			return child;
		}
		
		void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("DocumentID"));
			// The DocumentDescription column fills the title field; after all five values are
			// read, MarkOld flags the object as stored.
			mDocumentTitle = reader.GetString("DocumentDescription");
			SetParentID(reader.GetInt32("ProcessID"));
            mDocumentType = reader.GetString("DocumentTypeDescription");
            mDocumentNumber = reader.GetString("DocumentNumber");
			MarkOld();
		}

		#endregion

		#region Client-Server Update Methods

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args) 
		{
			// With a count of 1 for the pair the base insert is skipped, so saving again adds no
			// duplicate row.
			int count = (int)helper.ExecuteScalar(args.Transaction, "CountProcessDocuments", ParentID, ID );
			if(count == 0) base.DoInsertUpdate(helper, args);	
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			helper.ExecuteNonQuery(args.Transaction, "DeleteProcessDocumentByPK", ParentID, ID);
		}

		protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if(parentServerObject != null)
			{
				// Looks the document up by ID in the parent Process's collection; null when no
				// parent is supplied.
				return (parentServerObject as Process).ProcessDocumentsCollection.ItemByID(ID);
			}
			return null;
		}

		#endregion

		#region Data Access Methods

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{ 
			// Inserts use the base parameters; any other update type passes only the process and
			// document keys.
			if(updateType == BusinessBaseUpdateType.Insert) return base.GetParametersCollection(updateType);
			ArrayList parameterList = new ArrayList();
			parameterList.Add(ConnectionFactory.GetParameter("@ProcessID", ProcessID, -1, "Sql"));
			parameterList.Add(ConnectionFactory.GetParameter("@DocumentID", ID, -1, "Sql"));
			return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria();
		}
		/// <summary>
		/// Empty, so a refetch leaves the fields untouched.
		/// </summary>
		protected override void ReFetch()
		{
		}

		#endregion

		public override string FriendlyName
		{
			get
			{
				return mDocumentTitle;
			}
		}

		[Serializable()]
		private class Criteria : CriteriaBase
		{	
			public Criteria() : base(typeof(ProcessDocument)) {}

		}

		#region IRelationship Members

		public string Description
		{
			get { return DocumentDescription; }
		}

		public int TargetID
		{
			get { return ID; }
		}

		public int SourceID
		{
			get { return ProcessID; }
		}

		#endregion
	}
}
