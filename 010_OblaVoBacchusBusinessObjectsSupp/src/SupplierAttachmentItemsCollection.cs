/*
 * Holds the SupplierAttachmentItem children of one supplier attachment. It is loaded through
 * Session2 with a criteria holding the parent attachment ID, which the data portal hands to
 * DataPortal_Fetch. That method runs a stored procedure, turns each row into an item and then
 * calls CalculateChecksum. Items enter either through the typed Add, which skips any already
 * present, or through the AttachmentItem overrides, which fill in file details and append
 * directly. Lookups compare by Equals or by ID over the live list or deletedList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[Serializable()]
	public class SupplierAttachmentItemsCollection : AttachmentItemsCollection
	{
		/// <summary>
		/// The as cast gives null when the entry is not a SupplierAttachmentItem.
		/// </summary>
		public new SupplierAttachmentItem this[int index]
		{
			get {return List[index] as SupplierAttachmentItem;}
		}

		/// <summary>
		/// An item already present by Equals is skipped without error.
		/// </summary>
		public void Add(SupplierAttachmentItem item)
		{
			if (!Contains(item)) {
				List.Add(item);
			}
		}

		/// <summary>
		/// Both shorter overloads funnel into the two-argument one.
		/// </summary>
		public SupplierAttachmentItem
            AddNewSupplierAttachment()
		{
			return AddNewSupplierAttachment(string.Empty, string.Empty);
		}

		public SupplierAttachmentItem
            AddNewSupplierAttachment(string AttachmentText)
		{
			 return AddNewSupplierAttachment(String.Empty, AttachmentText);
		}
		
		/// <summary>
		/// Creates an item with a fresh session ID and appends it through Add.
		/// </summary>
		public SupplierAttachmentItem
            AddNewSupplierAttachment(string AttachmentSubject, string AttachmentText)
		{
			SupplierAttachmentItem item = SupplierAttachmentItem.NewSupplierAttachmentItem();
			Add(item);
			return item;
		}
		
		public void Remove(SupplierAttachmentItem item)
		{
			if (Contains(item)) {
				List.Remove(item);
			}
		}

        /// <summary>
        /// Only the first item with a matching ID is removed; with no match the list is unchanged.
        /// </summary>
        public void Remove(int ID)
        {
			foreach (SupplierAttachmentItem item in List) {
				if (item.ID.Equals(ID)) {
					Remove(item);
					return;
				}
			}
		}

        public bool Contains(SupplierAttachmentItem item)
        {
			foreach (SupplierAttachmentItem loopItem in List) {
				if (loopItem.Equals(item)) {
					return true;
				}
			}
			return false;
		}
		
		public bool Contains(int ID) {
			foreach (SupplierAttachmentItem item in List) {
				if (item.ID.Equals(ID)) { 
					return true;
				}
			}
            
			return false;
		}

        /// <summary>
        /// Uses the same linear Equals scan as Contains, but over deletedList.
        /// </summary>
        public bool ContainsDeleted(SupplierAttachmentItem item)
        {
            foreach (SupplierAttachmentItem loopItem in deletedList) {
                if (loopItem.Equals(item)) {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (SupplierAttachmentItem item in deletedList) {
                if (item.ID.Equals(ID)) { 
                    return true;
                }
            }
            
			return false;
		}

		#region Construction and Initialisation
		
		/// <summary>
		/// MarkAsChild makes the collection saved through its parent object.
		/// </summary>
		private SupplierAttachmentItemsCollection()
		{
			AllowSort = true;
            AllowFind = true;
			MarkAsChild();
		}

        internal static SupplierAttachmentItemsCollection
            NewSupplierAttachmentItemsCollection()
        {
            return new SupplierAttachmentItemsCollection();
        }

        /// <summary>
        /// The result is cast with as, so a returned list of another type comes back null.
        /// </summary>
        internal static SupplierAttachmentItemsCollection  
            GetSupplierAttachmentItemsCollection(SupplierAttachment parent)
		{
			return Session2.Instance().GetList(
                      new Criteria(parent.ID)) as SupplierAttachmentItemsCollection;
		}
		
		#endregion

		#region Data Access Functions

		protected override void
            DataPortal_Fetch(object criteria)
		{
			// The criteria must be this class's Criteria, whose mParentID selects the rows.
			Criteria crit = criteria as Criteria;
			Fetch(crit.mParentID);
		}
		
		private void Fetch(SupplierAttachment parent)
		{
			Fetch(parent.ID);
		}
		
		/// <summary>
		/// The parent ID is the stored procedure's only argument. The checksum is taken after every
		/// row is appended, and if reading throws, the finally blocks still close the reader and
		/// the connection.
		/// </summary>
		private void Fetch(int parentID)
		{
			using (IDbConnection conn = CreateConnection()) 
            {
				conn.Open();
				try 
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectSupplierAttachmentItemsBySupplierAttachmentIDOnSupplierAttachmentID", parentID)))
					{
						try {
							while (reader.Read()) 
							{
								List.Add(SupplierAttachmentItem.GetSupplierAttachmentItem(reader));
							}
							CalculateChecksum();
						} 
						finally 
						{
							reader.Close();
						}
					}
				} 
				finally 
				{
					conn.Close();
				}
			}
		}
		#endregion

		
		#region Implementation of BacchusCollectionBase

		/// <summary>
		/// Defaults are empty strings, zero size and DateTime.MinValue.
		/// </summary>
		public override AttachmentItem AddNewAttachmentItem()
		{
            return AddNewAttachmentItem("", "", "", 0, DateTime.MinValue );
		}

		/// <summary>
		/// The modified date is stored as text in the current culture's short general pattern "g".
		/// The item goes straight into List without the duplicate check in Add.
		/// </summary>
		public override AttachmentItem 
            AddNewAttachmentItem(string sourcePath, string displayFileName, string displayPath, long fileSize, DateTime modifiedDate)
		{
			AttachmentItem item = SupplierAttachmentItem.NewSupplierAttachmentItem();
            item.SourceLocation = sourcePath;
            item.DisplayFileName = displayFileName;
            item.RelativePath = displayPath;
            item.FileSize = fileSize;
            item.ModifiedDate = modifiedDate.ToString("g");
			List.Add(item);
			return item;
		}

		/// <summary>
		/// Returns the parent server object's item collection, or null when no parent is given.
		/// </summary>
		protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				return (parentServerObject as SupplierAttachment).SupplierAttachmentItemsCollection;
			}
			return null;
		}
		#endregion


		#region Business Related Nested Classes
		
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// mParentID is -1 until the constructor sets it.
			/// </summary>
			public int mParentID = -1;
            
			public Criteria(int parentID) : base(typeof(SupplierAttachmentItemsCollection))
			{
				mParentID = parentID;
            }
		}
		#endregion
	}
}
