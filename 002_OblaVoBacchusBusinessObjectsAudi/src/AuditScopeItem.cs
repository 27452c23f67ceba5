/*
 * Holds one item of an audit's scope as a child object, keyed by item ID and ScopeItemType, with
 * main, planned and actual flags that can be changed. Items are built either by the factory
 * methods from given values or from a data reader row through GetAuditScopeItem and Fetch. Fetch
 * marks the item old and, for documents, loads a revision status. On save, DoInsertUpdate writes
 * only when no row for the same audit, item and type exists, and GetParametersCollection supplies
 * the values. Deletes, equality and server lookups all pair the ID with the type.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;

using CSLA.Data;
using CSLA.Server;
using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Traceability;

using System.Collections;
using System.Collections.Specialized;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	///		Business Object for AuditScopeItem
	/// </summary>
	[Serializable]
	[AuditLogFriendlyName("Path")]
	public class AuditScopeItem : BacchusBusinessBase
	{
		#region Fields

		private ScopeItemType mType;

		private bool mIsMain = false;
		private bool mIsActual = false;

		private DocumentRevisionStatus mDocumentStatus = null;

		private string mName = String.Empty;
		private string mPath = String.Empty;

		/// <summary>
		/// Starts true, so an item created by a factory or loaded with useDefaults counts as
		/// planned until set otherwise.
		/// </summary>
		private bool mIsPlanned = true;

		#endregion

		#region Constructors

		private AuditScopeItem() : base()
		{
			MarkAsChild();
            mSuspendIEditable = false;
		}

		/// <summary>
		/// The constructors chain, so every item passes through the parameterless one and is marked
		/// as a child before its type, ID, name and path are set.
		/// </summary>
		private AuditScopeItem(ScopeItemType type) : this()
		{
			mType = type;
		}

		private AuditScopeItem(int itemID, ScopeItemType type) : this(type)
		{
			SetID(itemID);
		}

		private AuditScopeItem(int itemID, string name, string path, ScopeItemType type) : this(itemID, type)
		{
			this.mName = name;
			this.mPath = path;
		}

		#endregion

		#region Business Properties And Methods

		/// <summary>
		/// Gets the ID of the parent audit.
		/// </summary>
		public int AuditID
		{
			get
			{
				return ParentID;
			}
		}

		/// <summary>
		/// Shows the name, followed by the path in parentheses when the two differ. For name "QA"
		/// and path "Site/QA" it returns "QA (Site/QA)"; equal values give "QA " with a trailing
		/// space, because the format keeps the separator.
		/// </summary>
		public string Description
		{
			get
			{
				string pathDescription = String.Empty;
				if (mPath != mName)
				{
					pathDescription = String.Format("({0})", mPath);
				}

				return String.Format("{0} {1}", mName, pathDescription);
			}
		}

		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		public string Name
		{
			get { return mName; }
		}

		public string Path
		{
			get { return mPath; }
		}

		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		public ScopeItemType Type
		{
			get { return mType; }
		}

		public bool IsDocument
		{
			get { return mType == ScopeItemType.Document; }
		}

		public DocumentRevisionStatus DocumentStatus
		{
			get
			{
				return this.mDocumentStatus;
			}
		}

		/// <summary>
		/// Gets or sets the main process flag.
		/// </summary>
		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		public bool IsMain
		{
			get
			{
				return mIsMain;
			}
			set
			{
				if (value != mIsMain)
				{
					mIsMain = value;
					MarkDirtyNotify("IsMain", mIsMain);
				}
			}
		}

		/// <summary>
		/// Gets or sets the process planned flag.
		/// </summary>
		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		public bool IsPlanned
		{ 
			get
			{
				return mIsPlanned;
			}
			set
			{
				if (value != mIsPlanned)
				{
					mIsPlanned = value;
					MarkDirtyNotify("IsPlanned", mIsPlanned);
				}
			}
		}

		/// <summary>
		/// Gets or sets the process actual flag.
		/// </summary>
		[Attributes.Visibility(Attributes.VisibilityTargets.Grid)]
		public bool IsActual
		{ 
			get
			{
				return mIsActual;
			}
			set
			{
				if (value != mIsActual)
				{
					mIsActual = value;
					MarkDirtyNotify("IsActual", mIsActual);
				}
			}
		}

		/// <summary>
		/// A null dictionary leaves the current status untouched; otherwise the status is rebuilt
		/// from the values for this item's ID, whatever the item type.
		/// </summary>
		internal void ApplyStatusValues(ListDictionary statusValues)
		{
			if (statusValues != null)
				this.mDocumentStatus = DocumentRevisionStatus.NewDocumentRevisionStatus(ID, statusValues);
		}

        /// <summary>
        /// Removes the item only when its parent is an AuditScopeItemsCollection; with any other
        /// parent or none, nothing happens.
        /// </summary>
        public void RemoveFromCollection()
        {
            AuditScopeItemsCollection items = Parent as AuditScopeItemsCollection;

            if (items != null)
            {
                items.Remove(this);
            }
        }

		#endregion

		#region ToString Overloads

		public override string ToString()
		{
			return "AuditScopeItem/" + AuditID.ToString() + "/" + ID.ToString() + "/" + mType.ToString();
		}

        /// <summary>
        /// Two items are equal when both are AuditScopeItem with the same Type and ID; the audit ID
        /// is not part of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || (obj as AuditScopeItem) == null)
                return false;

            if (Type.Equals((obj as AuditScopeItem).Type))
                return ID.Equals((obj as AuditScopeItem).ID);
            else
                return false;
        }

        /// <summary>
        /// Goes through the static object.Equals, so two null references are equal, one null is
        /// unequal, and otherwise the override above decides.
        /// </summary>
        public static bool operator ==(AuditScopeItem itemA, AuditScopeItem itemB)
        {
            return Equals(itemA, itemB);
        }

        public static bool operator !=(AuditScopeItem itemA, AuditScopeItem itemB)
        {
            return !(itemA == itemB);
        }

		#endregion

		#region GetHashCode Overloads

		/// <summary>
		/// Hashes the same text ToString builds, e.g. "AuditScopeItem/7/15/Document" for item 15 on
		/// audit 7.
		/// </summary>
		public override int GetHashCode()
		{
			return ("AuditScopeItem/" + AuditID.ToString() + "/" + ID.ToString() + "/" + mType.ToString()).GetHashCode();
		}

		#endregion

		#region Factory Methods

        internal static AuditScopeItem NewAuditScopeItem(int itemID, ScopeItemType type)
		{
            return new AuditScopeItem(itemID, type);
		}

        internal static AuditScopeItem NewAuditScopeItem(int itemID, string name, string path, ScopeItemType type)
        {
            return new AuditScopeItem(itemID, name, path, type);
        }

        /// <summary>
        /// With useDefaults true only the identity columns are read, leaving the parent ID, the
        /// flags and the version at their initial values; with false the full row is read,
        /// including AuditID and the version bytes.
        /// </summary>
        internal static AuditScopeItem GetAuditScopeItem(SafeDataReader reader, bool useDefaults)
		{
			AuditScopeItem auditScopeItem = new AuditScopeItem();
			auditScopeItem.Fetch(reader, useDefaults);
			return auditScopeItem;
		}

		private void Fetch(SafeDataReader reader, bool useDefaults)
		{
            SetID(reader.GetInt32("ItemID"));
			mType = (ScopeItemType)reader.GetInt32("Type");
			mName = reader.GetString("Name");
			mPath = reader.GetString("Path");
			
			if (!useDefaults)
			{
				SetParentID(reader.GetInt32("AuditID"));
				mIsMain = reader.GetBoolean("IsMain");
				mIsPlanned = reader.GetBoolean("IsPlanned");
				mIsActual = reader.GetBoolean("IsActual");

				reader.GetBytes("Version", 0, this.VersionString, 0, 8);
			}

			// Document items get their revision status by ID even when defaults are used; other
			// types keep a null status.
			if (mType == ScopeItemType.Document)
			{
				this.mDocumentStatus = DocumentRevisionStatus.GetDocumentRevisionStatus(ID);
			}

			// MarkOld comes after every field is set, so the item counts as already stored rather
			// than new.
			MarkOld();
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Asks CountAuditScopeItems, within the save transaction, for rows with this audit, item
		/// and type, and runs the base insert or update only when the count is zero, so a stored
		/// item is not written again.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			int count = (int)helper.ExecuteScalar(args.Transaction, "CountAuditScopeItems", ParentID, ID, (int)mType);
			if (count == 0)
			{
				base.DoInsertUpdate(helper, args);
			}
		}

		/// <summary>
		/// The audit ID comes from the parent passed in args rather than from ParentID, together
		/// with the item ID and the type.
		/// </summary>
		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			helper.ExecuteNonQuery(args.Transaction, "DeleteAuditScopeItemByPK", args.Parent.ID, ID, (int)mType);
		}

		/// <summary>
		/// Finds the matching item in the parent Audit's scope collection by ID and type; a null
		/// parent yields null.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				return (parentServerObject as Audit).AuditScopeItemsCollection.AuditScopeItemByID(ID, mType);
			}

			return null;
		}

		/// <summary>
		/// Copies the name, the path and the three flags from the given object, leaving ID and type
		/// as they are; an argument that is not an AuditScopeItem changes nothing.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			AuditScopeItem dbItem = dbObj as AuditScopeItem;
			if (dbItem != null)
			{
				// Concurrency checking is handled at the collection level only, not needed at the
				// individual item level.
				mName = dbItem.mName;
				mPath = dbItem.mPath;
				mIsMain = dbItem.IsMain;
				mIsPlanned = dbItem.IsPlanned;
				mIsActual = dbItem.IsActual;
			}
		}

		#endregion

		/// <summary>
		/// Deletes use the base parameters; inserts and updates send the audit ID, the item ID, the
		/// type as an integer and the three flags.
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			System.Collections.ArrayList parameters = new System.Collections.ArrayList();

			parameters.Add(ConnectionFactory.GetParameter("@AuditID", AuditID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ItemID", ID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Type", (int)mType, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@IsMain", mIsMain, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@IsPlanned", mIsPlanned, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@IsActual", mIsActual, null, "Sql"));

			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		protected override void ReFetch() { }

		#region Criteria

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria();
		}

        [Serializable]
		private class Criteria : CriteriaBase
		{
			public Criteria()
                : base(typeof(AuditScopeItem))
            {
			}
		}

		#endregion

		#region IFriendlyName Implementation

		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}

		#endregion

	}
}
