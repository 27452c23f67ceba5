/*
 * Links one document to one area of standard as a child object whose ID is the area-of-standard ID
 * and whose parent ID is the document ID. Instances are created fresh through
 * NewDocumentRelatedStandard, or built from a reader row through GetDocumentRelatedStandard, which
 * marks them old. On save, the insert and delete hooks first take the document ID from the parent
 * Document in the update arguments. They then call stored procedures with the two IDs that
 * GetParametersCollection builds, and those two IDs are the only values sent.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Utilities;
using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;

using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable]
	public class DocumentRelatedStandard : BacchusBusinessBase, IRelationship
	{
		private string mStandardDescription = string.Empty;
		#region Private constructor
		private DocumentRelatedStandard()
			: base()
		{
			MarkAsChild();
		}

		/// <summary>
		/// Used for new links: the given area-of-standard ID becomes the object ID, while the
		/// parent ID stays unset until an insert or delete takes it from the parent Document.
		/// </summary>
		private DocumentRelatedStandard(int ID)
			: this()
		{
			SetID(ID);
			return;
		}

		#endregion //Private constructor

		#region Public properties
		public int DocumentID { get { return ParentID; } }

		[Visibility(VisibilityTargets.WebView)]
		public string StandardDescription
		{
			get { return mStandardDescription; }
			set { mStandardDescription = value; }
		}


		public string StandardName
		{
			// Derived on each read from StandardDescription through PathUtilities.GetPathLeaf, so
			// it follows every change to the description.
			get { return PathUtilities.GetPathLeaf(StandardDescription);  }
		}

		#endregion //Public properties

		#region Static methods
		internal static DocumentRelatedStandard NewDocumentRelatedStandard(int standardID)
		{
			return new DocumentRelatedStandard(standardID);
		}

		internal static DocumentRelatedStandard GetDocumentRelatedStandard(SafeDataReader reader)
		{
			DocumentRelatedStandard standard = new DocumentRelatedStandard();
			standard.Fetch(reader);
			return standard;
		}
		#endregion //Static methods

		#region Inherited and ovveriden methods
		/// <summary>
		/// Maps one row: DocumentID becomes the parent ID and AreaOfStandardID the object ID. mOID
		/// copies that ID, and MarkOld flags the object as already stored rather than new.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
			SetParentID(reader.GetInt32("DocumentID"));
			SetID(reader.GetInt32("AreaOfStandardID"));
			mStandardDescription = reader.GetString("StandardDescription");

			mOID = ID;
			MarkOld();
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as Document).DocumentID);

			helper.ExecuteNonQuery(args.Transaction, "DeleteAreaOfStandardDocumentByPK", GetParametersCollection(BusinessBaseUpdateType.Delete));
			return;
		}

		/// <summary>
		/// Counts existing rows for this document and standard first and inserts only when the
		/// count is zero, so linking a standard twice leaves one row; a count of 1, for example,
		/// skips the insert.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as Document).DocumentID);

			int count = (int)helper.ExecuteScalar(args.Transaction, "CountAreaOfStandardDocuments", GetParametersCollection(BusinessBaseUpdateType.Insert));

			if (count == 0)
			{
				helper.ExecuteNonQuery(args.Transaction, "InsertNewAreaOfStandardDocument", GetParametersCollection(BusinessBaseUpdateType.Insert));
			}

			return; 
		}

		/// <summary>
		/// Finds the matching link in the parent Document's collection by area-of-standard ID; with
		/// no parent object it returns null.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				return (parentServerObject as Document).DocumentRelatedStandardsCollection.ItemByID(ID);
			}
			else
			{
				return null;
			}

		}

		/// <summary>
		/// Every update type gets the same two parameters, the area-of-standard ID and the document
		/// ID.
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{

			ArrayList arList = new ArrayList();

			arList.Add(ConnectionFactory.GetParameter("@AreaOfStandardID", ID, -1, "Sql"));
			arList.Add(ConnectionFactory.GetParameter("@DocumentID", DocumentID, -1, "Sql"));

			return (IDataParameter[])arList.ToArray(typeof(IDataParameter));
		}

		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new DocumentRelatedStandard.Criteria(this.ID);
		}

		protected override void ReFetch()
		{
			// There is no object in db to fetch from
		}

		#endregion //Inherited and ovveriden methods

		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			public int mID = -1;

			public Criteria(int ID)
				: base(typeof(DocumentRelatedStandard))
			{
				this.mID = ID;
			}
		}

		public override string FriendlyName
		{
			get { return mStandardDescription; }
		}

		#region IRelationShip Members

		/// <summary>
		/// In the IRelationship view the document is the source and the area of standard is the
		/// target.
		/// </summary>
		public string Description
		{
			get { return StandardDescription; }
		}

		public int TargetID
		{
			get { return ID; }
		}

		public int SourceID
		{
			get { return DocumentID; }
		}

        #endregion //IRelationShip Members
    }
}
