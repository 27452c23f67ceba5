using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    /// <summary>
    /// Class containing a collection of <see cref="CustomerComplimentAttachmentItem"/>s
    /// </summary>
    [Serializable()]
    public class CustomerComplimentAttachmentItemsCollection : AttachmentItemsCollection
    {
        #region Class routines

        /// <summary>
        /// Removes the attachment with the corresponding
        /// ID value from the collection
        /// </summary>
        /// <param name="ID">ID of the attachment to remove</param>
        public void Remove(int ID)
        {
            // Stops after the first match, so if IDs repeat only the first item with that ID is
            // removed.
            foreach (CustomerComplimentAttachmentItem customerAttachmentItem in this.List)
            {
                if (customerAttachmentItem.ID.Equals(ID))
                {
                    Remove(customerAttachmentItem);
                    break;
                }
            }
        }

        /// <summary>
		/// Applies the attachment item information to this collection
		/// </summary>
		/// <param name="attachmentItems">Collection of attachments to apply to this collection</param>
		internal void ApplyAttachmentItems(CustomerComplimentAttachmentItemsCollection attachmentItems)
		{
			// Everything is cleared first, so afterwards the collection holds only copies of the
			// given items and earlier entries are gone.
			this.Clear();
            foreach (CustomerComplimentAttachmentItem item in attachmentItems)
            {
                // Each item is rebuilt using the parent's storage type, so the parent must be a
                // CustomerComplimentAttachment before this is called.
                Add(CustomerComplimentAttachmentItem.NewCustomerComplimentAttachmentItem(item,
                    (this.Parent as CustomerComplimentAttachment).StorageType));
            }
		}
		#endregion

		#region ICollection, IEnumerable Routines
		/// <summary>
		/// Is the given <see cref="CustomerComplimentAttachmentItem"/> contained in this collection?
		/// </summary>
		/// <param name="item"><see cref="CustomerComplimentAttachmentItem"/> to search for</param>
		/// <returns>True if the given <see cref="CustomerComplimentAttachmentItem"/> is contained in the collection</returns>
		public bool Contains(CustomerComplimentAttachmentItem item)
		{
			foreach (CustomerComplimentAttachmentItem listItem in this.List)
			{
				if (listItem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a <see cref="CustomerComplimentAttachmentItem"/> with the indicated
		/// value for the <b>ID</b> property is present in the collection
		/// </summary>
		/// <param name="ID">The <b>ID</b> value of the <see cref="CustomerComplimentAttachmentItem"/>
		/// to search for</param>
		/// <returns>True if the <see cref="CustomerComplimentAttachmentItem"/> is present in the collection,
		/// otherwise false</returns>
		public bool Contains(int ID)
		{
			foreach (CustomerComplimentAttachmentItem customerAttachmentItem in this.List)
			{
				if (customerAttachmentItem.ID.Equals(ID))
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Checks if the given <see cref="CustomerComplimentAttachmentItem"/> is present in the deleted
		/// list for this collection
		/// </summary>
		/// <param name="item"><see cref="CustomerComplimentAttachmentItem"/> to search for</param>
		/// <returns>True if the given <see cref="CustomerComplimentAttachmentItem"/> is contained in the 
		/// deleted list for this collection, otherwise false</returns>
		public bool ContainsDeleted(CustomerComplimentAttachmentItem item)
		{
			foreach (CustomerComplimentAttachmentItem deletedItem in this.deletedList)
			{
				if (deletedItem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a <see cref="CustomerComplimentAttachmentItem"/> with the indicated
		/// value for the <b>ID</b> property is present in the deleted list for this collection
		/// </summary>
		/// <param name="ID">The <b>ID</b> value of the <see cref="CustomerComplimentAttachmentItem"/>
		/// to search for</param>
		/// <returns>True if the <see cref="CustomerComplimentAttachmentItem"/> is present in the deleted list,
		/// otherwise false</returns>
		public bool ContainsDeleted(int ID)
		{
			foreach (CustomerComplimentAttachmentItem customerAttachmentItem in this.deletedList)
			{
				if (customerAttachmentItem.ID.Equals(ID))
				{
					return true;
				}
			}
			
			return false;
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new, empty instance of the <see cref="CustomerComplimentAttachmentItemsCollection"/> class
		/// </summary>
		protected CustomerComplimentAttachmentItemsCollection()			
		{
			AllowSort = true;
			AllowFind = true;

			// Marked as a child so it is saved and validated as part of its compliment.
			MarkAsChild();
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Static factory method, used to return a new <see cref="CustomerComplimentAttachmentItemsCollection"/>
		/// </summary>
		/// <returns>A new <see cref="CustomerComplimentAttachmentItemsCollection"/> object</returns>
		internal static CustomerComplimentAttachmentItemsCollection NewCustomerComplimentAttachmentItemsCollection()
		{
            return new CustomerComplimentAttachmentItemsCollection();
		}

		/// <summary>
		/// Static factory method, used to return a <see cref="CustomerComplimentAttachmentItemsCollection"/>
		/// whose values are initialised to the details pertaining to the given <see cref="CustomerCompliment"/>.
		/// </summary>
		/// <param name="parent">The Parent object to retrieve underlying objects for</param>
		/// <returns>A <see cref="CustomerComplimentAttachmentItemsCollection"/> whose values are initialised
		/// to the details pertaining to the given <see cref="CustomerCompliment"/></returns>
        internal static CustomerComplimentAttachmentItemsCollection GetCustomerComplimentAttachmentItemsCollection(CustomerCompliment parent)
		{
            CustomerComplimentAttachmentItemsCollection collection = new CustomerComplimentAttachmentItemsCollection();
			collection.Fetch(parent);
			return collection;
		}
		#endregion

		#region Data Access

		/// <summary>
		/// Retrieves the collection of <see cref="CustomerComplimentAttachmentItem"/>s for the
		/// given <see cref="CustomerCompliment"/>
		/// </summary>
		/// <param name="parent">The <see cref="CustomerCompliment"/> for which to
		/// retrieve the collection of <see cref="CustomerComplimentAttachmentItem"/>s</param>
        protected void Fetch(CustomerCompliment parent)
		{
			using (IDbConnection connection = this.CreateConnection())
			{
				connection.Open();

				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					// The procedure is called with the compliment ID as its only parameter, and
					// the rows must carry the columns that the item's Fetch reads.
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, SprocName, parent.ID)))
					{
						try
						{
							while (reader.Read())
							{
								AddRecordToList(reader);
							}
							// The checksum is worked out only after every row has been added, so
							// it covers the whole loaded list; CheckConcurrency compares this
							// value with the server copy.
							CalculateChecksum();
						}
						finally
						{
							// The reader is closed in the finally block, so the connection is
							// freed even if reading a row throws.
							reader.Close();
						}
					}
				}
				finally
				{
					connection.Close();
				}
			}	
		}

		/// <summary>
		/// Adds a new <see cref="CustomerComplimentAttachmentItem"/> to this collection
		/// </summary>
		/// <param name="reader"></param>
		protected virtual void AddRecordToList(SafeDataReader reader)
		{
            List.Add(CustomerComplimentAttachmentItem.GetCustomerComplimentAttachmentItem(reader));
		}

		/// <summary>
		/// The name of the stored procedure to retrieve the items for this collection
		/// </summary>
		protected virtual string SprocName
		{
			// Subclasses can override this to load items through a different procedure while
			// reusing the same Fetch.
			get { return "SelectComplimentAttachmentItemsByComplimentIDOnComplimentID"; }
		}		
		#endregion

		#region Inherited
		/// <summary>
		/// Retrieve the corresponding <see cref="CustomerComplimentAttachmentItemsCollection"/> from the server
		/// object provided
		/// </summary>
		/// <param name="parentServerObject">The server object from which
		/// the <see cref="CustomerComplimentAttachmentItemsCollection"/> object is to be retrieved</param>
		/// <returns>The requested <see cref="CustomerComplimentAttachmentItemsCollection"/></returns>
		protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
		{
            if (parentServerObject != null)
            {
                // Assumes the server parent is a CustomerCompliment that has an attachment;
                // otherwise this throws a NullReferenceException.
                return (parentServerObject as CustomerCompliment).CustomerComplimentAttachment.AttachmentItems;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Checks if the app server's collection is not equal to that on the 
		/// client.  If the checksums of the 2 lists do not correspond
		/// a concurrency error is set on the parent's attachment
		/// </summary>
		/// <param name="parentObject">The parent business object which this collection
		/// belongs to</param>
		/// <param name="serverCollection">The corresponding server-based collection</param>
		protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
		{
            CustomerComplimentAttachmentItemsCollection collection = serverCollection as CustomerComplimentAttachmentItemsCollection;
			// A server collection of another type is ignored, and no concurrency error is raised
			// for it.
			if (collection != null)
			{
				// Any difference in checksums flags the whole attachment, not just the items that
				// changed.
				if (collection.mChecksum != this.mChecksum)
				{
                    (parentObject as CustomerCompliment).CustomerComplimentAttachment.SetConcurrencyError();
				}
			}
		}		

		/// <summary>
		/// Overrides the method to allow for setting up of a new <see cref="CustomerComplimentAttachmentItem"/>
		/// to be added to this collection
		/// </summary>
		/// <returns>The <see cref="AttachmentItem"/> created</returns>
		public override AttachmentItem AddNewAttachmentItem()
		{
			// Defaults mean an empty path and name, a size of 0, and DateTime.MinValue formatted
			// with the short "g" pattern.
			return this.AddNewAttachmentItem("", "", "", 0, DateTime.MinValue);
		}

		/// <summary>
		/// Overrides the method to allow for setting up of a new <see cref="CustomerComplimentAttachmentItem"/>
		/// to be added to this collection
		/// </summary>
		/// <param name="sourcePath">The absolute path to the source file</param>
		/// <param name="displayFileName">The display file name for the new relative path</param>
		/// <param name="displayPath">The display path in case this attachment will become a viewer path for other file types</param>
		/// <param name="fileSize">The size of the file represented by this attachment</param>
		/// <param name="modifiedDate">The last modified date of the file indicated by the source path</param>
		/// <returns>The <see cref="AttachmentItem"/> created</returns>
		public override AttachmentItem AddNewAttachmentItem(string sourcePath, string displayFileName,
			string displayPath, long fileSize, DateTime modifiedDate)
		{
            AttachmentItem item = CustomerComplimentAttachmentItem.NewCustomerComplimentAttachmentItem();
            item.SourceLocation = sourcePath;
			item.DisplayFileName = displayFileName;
			item.RelativePath = displayPath;
			item.FileSize = fileSize;
			// The date is stored as text in the current culture's general short format, so the
			// string written depends on the machine's culture.
			item.ModifiedDate = modifiedDate.ToString("g");

			// Added through List directly, so the item is appended without checking for duplicate
			// IDs.
			this.List.Add(item);
			return item;	
		}

		#endregion

		#region Helper classes
		/// <summary>
		/// Class to use to hold criteria for retrieving a <see cref="CustomerComplimentAttachmentItemsCollection"/> 
		/// </summary>
		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			/// <summary>
			/// Creates a new instance of the <see cref="Criteria"/> class
			/// </summary>
			public Criteria()
                : base(typeof(CustomerComplimentAttachmentItemsCollection))
			{}
		}
		#endregion
	}
}
