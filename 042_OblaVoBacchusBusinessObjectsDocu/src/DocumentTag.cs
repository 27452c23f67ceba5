/*
 * Represents one tag on a document as an editable child business object with a created date,
 * source, reference and text. Instances come from NewDocumentTag, which gives a fresh session ID,
 * or from GetDocumentTag, which reads a data-reader row and marks the object old. Property setters
 * mark it dirty only when the value changes. When it is saved, the insert and modify hooks first
 * set the parent ID to the owning Document's DocumentID, and GetParametersCollection then turns
 * the fields into stored procedure parameters. Navigation to the document goes through the owning
 * DocumentTagsCollection.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using CSLA.Core;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class DocumentTag : BacchusBusinessBase
	{
		#region Variable Declarations

		SmartDate mCreatedDate = new SmartDate(true);
		string mTagSource = string.Empty;
		string mTagReference = string.Empty;
		string mTagText = string.Empty;
		#endregion

		#region Accessors

		/// <summary>
		/// Backed by ParentID, which Fetch loads from the RevisionID column and the insert and
		/// modify hooks set to the parent document's DocumentID.
		/// </summary>
		public int RevisionID
		{
			get { return ParentID; }
		}

		public string CreatedDate
		{
			// Formatting is applied to the date on every read, before its Text is returned.
			get { DateFormat.ApplyFormat(mCreatedDate); return mCreatedDate.Text; }
			set
			{
		// An equal value returns early, so an unchanged value raises no dirty mark or change
		// notification; the other setters follow the same pattern.
		if (value == mCreatedDate.Text)
			{
				return;
			}

				mCreatedDate.Text = value;
				MarkDirtyNotify("CreatedDate", mCreatedDate);
			}
		}

		[VisibilityAttribute(VisibilityTargets.GridColumn)]
		public DateTime CreatedDateTime
		{
			get { return mCreatedDate.Date; }
		}

		[VisibilityAttribute(VisibilityTargets.GridColumn)]
		public string TagSource
		{
			get { return mTagSource; }
			set
			{
		if (value == mTagSource)
			{
				return;
			}

				mTagSource = value;
				MarkDirtyNotify("TagSource", mTagSource);
			}
		}

		[VisibilityAttribute(VisibilityTargets.GridColumn)]
		public string TagReference
		{
			get { return mTagReference; }
			set
			{
		if (value == mTagReference)
			{
				return;
			}

				mTagReference = value;
				MarkDirtyNotify("TagReference", mTagReference);
			}
		}

		[VisibilityAttribute(VisibilityTargets.GridColumn)]
		public string TagText
		{
			get { return mTagText; }
			set
			{
		if (value == mTagText)
			{
				return;
			}

				mTagText = value;
				MarkDirtyNotify("TagText", mTagText);
			}
		}
		#endregion

		#region Methods

		public void RemoveFromCollection()
		{
			// Does nothing when the parent is not a DocumentTagsCollection, including when there
			// is no parent.
			DocumentTagsCollection coll = Parent as DocumentTagsCollection;

			if (coll != null)
				coll.Remove(this);
		}

		public Document GetParentDocument()
		{
			if (Parent != null)
				return (Parent as DocumentTagsCollection).GetParentDocument();
			return null;
		}

		#endregion

		#region Factory Methods

		private DocumentTag()
			/* Use Factory Methods to Create */
		{
			/* require use of factory methods */
			MarkAsChild();
			// MarkAsChild runs before AssignClientDefaults, so every tag starts as a child with
			// the created date defaulted; Fetch later overwrites that date from the row.
			AssignClientDefaults();
		}

		private DocumentTag(int ID) : this() { SetID(ID); }

		public static DocumentTag NewDocumentTag()
		{
			return new DocumentTag(Session2.NewID);
		}

		internal static DocumentTag GetDocumentTag(SafeDataReader reader)
		{
			DocumentTag child = new DocumentTag();
			child.Fetch(reader);
			return child;
		}

		#endregion

		#region Common Overrides

		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("RevisionID"));
			// The current date's EmptyIsMin setting is passed on, so an empty column is read with
			// the same empty-value convention as the default date.
			mCreatedDate = reader.GetSmartDate("CreatedDate", mCreatedDate.EmptyIsMin);
			mTagSource = reader.GetString("TagSource");
			mTagReference = reader.GetString("TagReference");
			mTagText = reader.GetString("TagText");

			ApplySecurity();

			// mOID takes the loaded ID and MarkOld clears the new state, so a fetched tag is
			// treated as an existing record.
			mOID = ID;
			MarkOld();
		}

		private void ApplySecurity()
		{
		}
		
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The parent ID becomes the owning Document's DocumentID before the base insert runs,
			// so the @RevisionID parameter carries that value.
			SetParentID((args.Parent as Document).DocumentID);
			base.DoInsertUpdate (helper, args);
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as Document).DocumentID);
			base.DoModifyUpdate (helper, args);
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
				// Finds the tag with the same ID in the server-side parent document's tag
				// collection, or returns null when there is no parent object.
				if (parentServerObject != null)
					return (parentServerObject as Document).DocumentTagsCollection.ItemByID(ID);
				return null;
		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Copies values from the given object into this tag's fields directly, so no dirty
			// mark or notification follows; objects that are not DocumentTag are ignored.
			DocumentTag dbnew = dbObj as DocumentTag;
			
			if (dbnew == null) return;
			
			mCreatedDate.Text = dbnew.CreatedDate;
			mTagSource = dbnew.TagSource;
			mTagReference = dbnew.TagReference;
			mTagText = dbnew.TagText;
		}

		protected override void CheckSimpleRules()
		{
			// The rule key includes the ID, for example ID 42 gives 42NoTagSource, so each tag in
			// a collection keeps its own broken rule. The rule is broken while the source is null
			// or empty.
			BrokenRules.Assert(String.Format(@"{0}NoTagSource", ID), "You must specify a Source for the Tag", "TagSource", String.IsNullOrEmpty(mTagSource));
			base.CheckSimpleRules();
		}

		protected override void AssignClientDefaults()
		{
			if (mCreatedDate.IsEmpty)
			{
				// Format g gives the short date and short time, so the default is today at
				// midnight in the current culture.
				mCreatedDate.Text = DateTime.Today.ToString("g");
			}
			base.AssignClientDefaults();
		}

		protected override void AssignServerDefaults()
		{
			base.AssignServerDefaults();
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes use the base parameters. Inserts send no @ID, and only modifies add it ahead
			// of the shared field parameters.
			if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection(updateType);
			ArrayList parms = new ArrayList();
		
			if (updateType == BusinessBaseUpdateType.Modify)
			parms.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));

			parms.Add(ConnectionFactory.GetParameter("@RevisionID", RevisionID, -1, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@CreatedDate", mCreatedDate.DBValue, null, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@TagSource", mTagSource, string.Empty, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@TagReference", mTagReference, string.Empty, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@TagText", mTagText, string.Empty, "Sql"));

			return (IDataParameter[])parms.ToArray(typeof(IDataParameter));
		}
		#endregion
 
		#region Criteria

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;
			/// <summary>
			/// Carries the tag ID, which stays -1 until the constructor sets it.
			/// </summary>
			public Criteria(int ID) : base(typeof(DocumentTag)){ mID = ID;}
		}
		#endregion

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{ }

		public override string FriendlyName
		{
			// Joins source, reference and text with single spaces and keeps empty parts. For
			// example, Web, an empty reference and Hello give Web followed by two spaces and
			// Hello.
			get { return string.Join(" ", new string[] 
			{ mTagSource, mTagReference, mTagText }); }
		}
}
}
