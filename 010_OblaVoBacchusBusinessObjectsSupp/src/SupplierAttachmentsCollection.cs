/*
 * Holds the SupplierAttachment children of one supplier and loads them through Session2 with a
 * criteria holding the supplier ID. The data portal calls DataPortal_Fetch, which runs a stored
 * procedure and builds one SupplierAttachment per row. New attachments come from
 * SupplierAttachment.NewSupplierAttachment and are added through Add, which skips items already
 * present by Equals. Removal and lookups scan the live list or deletedList by Equals or by ID.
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
	public class SupplierAttachmentsCollection : AttachmentsCollection
	{
		/// <summary>
		/// Returns the attachment stored at the given position; the as cast gives null for another
		/// type.
		/// </summary>
		public SupplierAttachment IndexOf(int index)
		{
			return List[index] as SupplierAttachment;
		}

		/// <summary>
		/// An attachment already present by Equals is skipped without error.
		/// </summary>
		public void Add(SupplierAttachment item)
		{
			if (!Contains(item)) {
				List.Add(item);
			}
		}

		public SupplierAttachment AddNewSupplierAttachment()
		{
			SupplierAttachment item = SupplierAttachment.NewSupplierAttachment();
			Add(item);
			return item;
		}

		public void Remove(SupplierAttachment item)
		{
			if (Contains(item)) {
				List.Remove(item);
			}
		}

        /// <summary>
        /// Only the first match is removed, and no match leaves the list unchanged.
        /// </summary>
        public void Remove(int ID)
        {
			foreach (SupplierAttachment item in List) {
				if (item.ID.Equals(ID)) {
					Remove(item);
					return;
				}
			}
		}

		public bool Contains(SupplierAttachment item)
		{
			foreach (SupplierAttachment loopItem in List) {
				if (loopItem.Equals(item)) {
					return true;
				}
			}
			return false;
		}
		
		public bool Contains(int ID) {
			foreach (SupplierAttachment item in List) {
				if (item.ID.Equals(ID)) { 
					return true;
				}
			}
            
			return false;
		}

		public bool ContainsDeleted(SupplierAttachment item)
		{
			foreach (SupplierAttachment loopItem in deletedList) {
				if (loopItem.Equals(item)) {
					return true;
				}
			}
			return false;
		}

		public bool ContainsDeleted(int ID) {
			foreach (SupplierAttachment item in deletedList) {
				if (item.ID.Equals(ID)) { 
					return true;
				}
			}
            
			return false;
		}

		#region Construction and Initialisation
		
		private SupplierAttachmentsCollection()
		{
			AllowSort = true;
            AllowFind = true;
			MarkAsChild();
		}

		internal static SupplierAttachmentsCollection
			NewSupplierAttachmentsCollection()

		{
			return new SupplierAttachmentsCollection();
		}

        /// <summary>
        /// The as cast gives null if Session2 returns a list of another type.
        /// </summary>
        internal static SupplierAttachmentsCollection  
            GetSupplierAttachmentsCollection(Supplier parent)
		{
			return Session2.Instance().GetList(
                       new Criteria(parent.ID)) as SupplierAttachmentsCollection;
		}
		
		#endregion

		#region Data Access Functions

		protected override void
            DataPortal_Fetch(object criteria)
		{
			Criteria crit = criteria as Criteria;
			Fetch(crit.mParentID);
		}
		
		private void Fetch(Supplier parent)
		{
			Fetch(parent.ID);
		}
		
		/// <summary>
		/// Runs the stored procedure with the supplier ID as its only argument and appends one
		/// attachment per row. The finally blocks close the reader and connection even when reading
		/// throws.
		/// </summary>
		private void Fetch(int parentID)
		{
			using (IDbConnection conn = CreateConnection()) 
            {
				conn.Open();
				try 
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectSupplierAttachmentsBySupplierIDOnSupplierID", parentID)))
					{
						try {
							while (reader.Read()) 
							{
								List.Add(SupplierAttachment.GetSupplierAttachment(reader));
							}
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
		/// Matches AddNewSupplierAttachment but returns the base Attachment type for callers that
		/// work through AttachmentsCollection.
		/// </summary>
		public override Attachment AddNewAttachment()
		{
			SupplierAttachment item = SupplierAttachment.NewSupplierAttachment();
			Add(item);
			return item;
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
            
			public Criteria(int parentID) : base(typeof(SupplierAttachmentsCollection))
			{
				mParentID = parentID;
            }
		}
		#endregion
	}
}
