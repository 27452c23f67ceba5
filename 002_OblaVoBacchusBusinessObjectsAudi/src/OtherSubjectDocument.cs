/*
 * Holds one document linked to a parent OtherSubject, as a child object saved only through its
 * parent. New instances come from the factory overloads: one copies an RODocument, others take a
 * document ID and optionally a title. Loaded instances come from GetOtherSubjectDocument, which
 * reads one row and marks the object old. On save, the insert runs only when no row exists for the
 * same parent and document pair. The delete removes that pair, and update parameters carry only
 * the two keys. The text "OtherSubjectDocument/parent/ID" is used both for display and for
 * hashing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Security;
using System.Security.Permissions;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Core;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	#region OtherSubjectDocument (editable business object)

	/// <summary>
	/// Un OtherSubjectDocument est un objet métier fils de OtherSubject représentant un OtherSubjectDocument composé de ID, DocumentDescription, DocumentNumber, DocumentTypeDescription, OtherSubjectID.Il s'agit d'un objet métier composite qui fait partie d'un OtherSubject.
	/// 
	/// La clé primaire est ID
	/// </summary>
	[Serializable()]
	public class OtherSubjectDocument : BacchusBusinessBase, IRelationship
	{
		#region Fields

		/// <summary>
		/// The title is exposed as DocumentDescription and FriendlyName. It is filled from
		/// RODocument.Name, from the description argument, or from the "DocumentDescription"
		/// column.
		/// </summary>
		private string mDocumentTitle = string.Empty;

		private string mDocumentNumber = string.Empty;

		/// <summary>
		/// Exposed as DocumentTypeDescription and only set from an RODocument or from a loaded row.
		/// </summary>
		private string mDocumentType = string.Empty;
		#endregion

		#region Properties

		/// <summary>
		/// Pour accéder à la propriété OtherSubjectID
		/// Relation d'appartenance avec le métier OtherSubject
		/// </summary>
		public int OtherSubjectID
		{
			get
			{
				// Mirrors ParentID, which only Fetch sets here, so a new document reports whatever
				// ParentID the base holds.
				return ParentID;
			}
		}

		/// <summary>
		/// Obtient la valeur de l'attribut DocumentDescription.
		/// </summary>
		[Visibility(VisibilityTargets.EditableGrid)]
		public string DocumentDescription
		{
			get
			{
				return mDocumentTitle;
			}
		}


		/// <summary>
		/// Obtient la valeur de l'attribut DocumentNumber.
		/// </summary>
		[Visibility(VisibilityTargets.EditableGrid)]
		public string DocumentNumber
		{
			get
			{
				return mDocumentNumber;
			}
		}


		/// <summary>
		/// Obtient la valeur de l'attribut DocumentTypeDescription.
		/// </summary>
		[Visibility(VisibilityTargets.EditableGrid)]
		public string DocumentTypeDescription
		{
			get
			{
				return mDocumentType;
			}
		}
		#endregion

		#region Mehods

		public override string ToString()
		{
			// Parent 3 and document 40 give "OtherSubjectDocument/3/40".
			return "OtherSubjectDocument/" + OtherSubjectID.ToString() + "/" + ID.ToString();
		}

		public override int GetHashCode()
		{
			// Uses the same text as ToString, so equal parent and document IDs give equal hash
			// codes.
			return ("OtherSubjectDocument/" + OtherSubjectID.ToString() + "/" + ID.ToString()).GetHashCode();
		}

		#endregion

		#region Factory Methods and constructors

		/// <summary>
		/// The other constructors chain here, so MarkAsChild runs whichever overload is used.
		/// </summary>
		private OtherSubjectDocument()
		{
			/* require use of factory method */
			MarkAsChild();
		}

		internal static OtherSubjectDocument NewOtherSubjectDocument()
		{
			return new OtherSubjectDocument();
		}

		private OtherSubjectDocument(RODocument document)
			: this()
		{
			// A null document leaves the ID unset and all three text fields empty, without
			// throwing.
			if (document != null)
			{
				// Copies the ID, name, number and type from the read-only document, so the number
				// and type are filled only on this path or by Fetch.
				SetID(document.DocumentID);
				mDocumentTitle = document.Name;
				mDocumentNumber = document.Number;
				mDocumentType = document.DocumentTypeDescription;
			}
		}

		internal static OtherSubjectDocument NewOtherSubjectDocument(RODocument document)
		{
			return new OtherSubjectDocument(document);

		}

		private OtherSubjectDocument(int documentID)
			: this()
		{
			// Sets only the key; the title, number and type stay empty.
			SetID(documentID);
		}


		internal static OtherSubjectDocument NewOtherSubjectDocument(int documentID)
		{
			return new OtherSubjectDocument(documentID);

		}

		private OtherSubjectDocument(int documentID, string description)
			: this(documentID)
		{
			// Fills only the title; the number and type stay empty.
			mDocumentTitle = description;
		}

		internal static OtherSubjectDocument NewOtherSubjectDocument(int documentID, string description)
		{
			return new OtherSubjectDocument(documentID, description);

		}

		internal static OtherSubjectDocument GetOtherSubjectDocument(SafeDataReader reader)
		{
			OtherSubjectDocument item = new OtherSubjectDocument();
			// Fetch ends with MarkOld, so a loaded row is not inserted again on save.
			item.Fetch(reader);
			return item;
		}
		#endregion

		#region Data Access

		private void Fetch(CSLA.Data.SafeDataReader reader)
		{
			SetID(reader.GetInt32("DocumentID"));

			mDocumentTitle = reader.GetString("DocumentDescription");

			mDocumentNumber = reader.GetString("DocumentNumber");

			mDocumentType = reader.GetString("DocumentTypeDescription");
			// The parent key is read from the row; this is where OtherSubjectID gets its value for
			// loaded items.
			SetParentID(reader.GetInt32("OtherSubjectID"));


			// Flags the object as existing and unchanged, so later saves treat it as an existing
			// row.
			MarkOld();
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Counts rows for this parent and document pair, and the result must be an int for the
			// cast. A nonzero count skips the base insert, so an already linked document produces
			// no second row.
			int count = (int)helper.ExecuteScalar(args.Transaction, "CountOtherSubjectDocuments", ParentID, ID);
			if (count == 0)
				base.DoInsertUpdate(helper, args);
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The parent key comes from args.Parent instead of ParentID.
			helper.ExecuteNonQuery(args.Transaction, "DeleteOtherSubjectDocumentByPK", args.Parent.ID, ID);
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Finds the item with the same ID in the parent's document collection; it returns null
			// when no parent server object is given.
			if (parentServerObject != null)
				return (parentServerObject as OtherSubject).OtherSubjectDocumentsCollection.ItemByID(this.ID);
			else return null;
		}
		#endregion

		#region DB parameters

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Inserts use the base parameter set, while other update types are sent just the
			// parent and document keys.
			if (updateType == BusinessBaseUpdateType.Insert)
				return base.GetParametersCollection(updateType);
			else
			{
				ArrayList returnParameters = new ArrayList();

				returnParameters.Add(ConnectionFactory.GetParameter("@OtherSubjectID", OtherSubjectID, -1, "Sql"));

				returnParameters.Add(ConnectionFactory.GetParameter("@DocumentID", ID, -1, "Sql"));

				return (IDataParameter[])returnParameters.ToArray(typeof(IDataParameter));
			}
		}
		#endregion

		#region Advanced Search Interface Methods

		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new Criteria();
		}
		#endregion
		
		#region Not Saved Advanced Search Methods


		/// <summary>
		/// Empty, so a refetch leaves the fields unchanged.
		/// </summary>
		protected override void ReFetch()
		{
		}
		#endregion

		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			public Criteria() : base(typeof(OtherSubjectDocument))
			{
			}
		}

		#region IRelationship Members
		public override string FriendlyName
		{
			get { return mDocumentTitle; }
		}

		public string Description
		{
			get { return this.DocumentDescription; }
		}

		public int TargetID
		{
			get { return this.ID; }
		}

		/// <summary>
		/// The relationship links the parent (source) to this document (target).
		/// </summary>
		public int SourceID
		{
			get { return this.OtherSubjectID; }
		}
		#endregion
	}
	#endregion
}
