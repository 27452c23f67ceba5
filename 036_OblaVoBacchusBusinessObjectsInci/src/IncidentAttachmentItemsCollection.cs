using System;
using System.Data;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class IncidentAttachmentItemsCollection : AttachmentItemsCollection
	{
		public IncidentAttachmentItem this[int index]
		{
			get
			{
				return List[index] as IncidentAttachmentItem;
			}
		}
		/// <summary>
		/// Adds an <see cref="IncidentAttachmentItem"/> object to the collection.
		/// </summary>
		/// <param name="item">The <see cref="IncidentAttachmentItem"/> to add.</param>
		public void Add(IncidentAttachmentItem item)
		{
			// Skips the add when an equal item is already present, so duplicates are ignored.
			if (!Contains(item))
				List.Add(item);
		}

		/// <summary>
		/// Creates a new <see cref="IncidentAttachmentItem"/> object, adds it to the collection
		/// and returns a reference to it to the caller.
		/// </summary>
		/// <returns>A reference to the newly created <see cref="IncidentAttachmentItem"/>.</returns>
		public IncidentAttachmentItem AddNewIncidentAttachment()
		{
			// Both text arguments are ignored by the two-argument overload; the item is created
			// blank.
			return AddNewIncidentAttachment(string.Empty, string.Empty);
		}
		public IncidentAttachmentItem AddNewIncidentAttachment(string AttachmentText)
		{
			return AddNewIncidentAttachment(string.Empty, AttachmentText);
		}

		public IncidentAttachmentItem AddNewIncidentAttachment(string AttachmentSubject, string AttachmentText)
		{
			IncidentAttachmentItem inc = IncidentAttachmentItem.NewIncidentAttachmentItem();
			Add(inc);
			return inc;
		}

		/// <summary>
		/// Removes an <see cref="IncidentAttachmentItem"/> object from the collection.
		/// </summary>
		/// <param name="item">The <see cref="IncidentAttachmentItem"/> to remove.</param>
		public void Remove(IncidentAttachmentItem item)
		{
			if (Contains(item))
				List.Remove(item);
		}
		
		/// <summary>
		/// Removes an <see cref="IncidentAttachmentItem"/> object from the collection.
		/// </summary>
		/// <param name="ID">The ID of the <see cref="IncidentAttachmentItem"/> from the collection.</param>
		public void Remove(int ID)
		{
			// Removes only the first item with that ID; no match leaves the collection unchanged.
			foreach (IncidentAttachmentItem inc in this)
			{
				if (inc.ID.Equals(ID))
				{
					Remove(inc);
					break;
				}
			}
		}
		
		/// <summary>
		/// Checks if an <see cref="IncidentAttachmentItem"/> object is contained within the collection.
		/// </summary>
		/// <param name="item">The <see cref="IncidentAttachmentItem"/> to check.</param>
		/// <returns>True one of the items has the same ID as the passed <see cref="IncidentAttachmentItem"/>.</returns>
		public bool Contains(IncidentAttachmentItem item)
		{
			foreach (IncidentAttachmentItem incidentAttachmentItem in List)
				if (incidentAttachmentItem.Equals(item))
					return true;					
			return false;
		}
		
		/// <summary>
		/// Checks if an <see cref="IncidentAttachmentItem"/> object is contained within the collection.
		/// </summary>
		/// <param name="ID">The ID of the <see cref="IncidentAttachmentItem"/>  to check.</param>
		/// <returns>True one of the items has ID.</returns>
		public bool Contains(int ID)
		{
			foreach (IncidentAttachmentItem incidentAttachmentItem in List)
				if (incidentAttachmentItem.ID.Equals(ID))
					return true;					
			return false;
		}

		/// <summary>
		/// Checks if an <see cref="IncidentAttachmentItem"/> object is contained within the collection.
		/// </summary>
		/// <param name="item">The <see cref="IncidentAttachmentItem"/>  to check.</param>
		/// <returns>True one of the items has the same ID as the passed <see cref="IncidentAttachmentItem"/>.</returns>
		public bool ContainsDeleted(IncidentAttachmentItem item)
		{
			// Searches items removed from the list but still awaiting deletion on save.
			foreach (IncidentAttachmentItem incidentAttachmentItem in deletedList)
				if (incidentAttachmentItem.Equals(item))
					return true;					
			return false;
		}

		/// <summary>
		/// Checks if an <see cref="IncidentAttachmentItem"/> object is contained within the collection.
		/// </summary>
		/// <param name="ID">The ID of the <see cref="IncidentAttachmentItem"/>  to check.</param>
		/// <returns>True one of the items has ID.</returns>
		public bool ContainsDeleted(int ID)
		{
			foreach (IncidentAttachmentItem incidentAttachmentItem in deletedList)
				if (incidentAttachmentItem.ID.Equals(ID))
					return true;					
			return false;
		}

		#region Construction and Initialisation

		private IncidentAttachmentItemsCollection() 
		{
			// Sorting and finding are enabled for data binding.
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}
		#endregion //Construction and Initialisation

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="IncidentAttachmentItemsCollection"/> item.
		/// </summary>
		/// <returns>A reference to the created <see cref="IncidentAttachmentItemsCollection"/>.</returns>
		/// <remarks>
		/// Create a new object fill it with default values from the database.
		/// </remarks>
		internal static IncidentAttachmentItemsCollection NewIncidentAttachmentItemsCollection()
		{
			return new IncidentAttachmentItemsCollection();
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="IncidentAttachmentItemsCollection"/> item.
		/// </summary>
		/// <returns>A reference to the created <see cref="IncidentAttachmentItemsCollection"/>.</returns>
		/// <remarks>
		/// Fetch from the database all elements where the parent's ID matches the one passed.
		/// </remarks>
		internal static IncidentAttachmentItemsCollection GetIncidentAttachmentItemsCollection(IncidentAttachment parent)
		{
			return (Session2.Instance().GetList(
				new Criteria(parent.ID)) as IncidentAttachmentItemsCollection);
		}
		#endregion //Factory Methods

		#region Data Access

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = criteria as Criteria;
			// The criteria must be this class's Criteria, otherwise crit is null and this throws.
			Fetch(crit.mParentID);
		}

		private void Fetch(IncidentAttachment parent)
		{
			Fetch(parent.ID);
		}

		private void Fetch(int parentID)
		{
			using (IDbConnection dbConnection = CreateConnection())
			{
				dbConnection.Open();
				try
				{
					AdoHelper Helper = AdoHelper.CreateHelper(Provider);

					// Reads every item of one attachment in database order.
					using (SafeDataReader dr = new SafeDataReader(Helper.ExecuteReader(dbConnection, 
						"SelectIncidentAttachmentItemsByIncidentAttachmentIDOnIncidentAttachmentID", 
						parentID)))
					{

						try
						{
							while (dr.Read())
							{
								List.Add(IncidentAttachmentItem.GetIncidentAttachmentItem(dr));
							}
							// The checksum is taken after all rows are loaded, so later changes
							// can be detected against it.
							CalculateChecksum();
						}
						finally
						{
						   dr.Close();
						}
					}
				}
				finally
				{
					dbConnection.Close();
				}
			}
		}

		#endregion //Data Access

		#region BusinessObjectSpecific
		public override AttachmentItem AddNewAttachmentItem()
		{
			// Blank defaults; DateTime.MinValue still goes through ToString("g") below.
			return AddNewAttachmentItem("", "", "", 0,DateTime.MinValue);
		}
		public override AttachmentItem AddNewAttachmentItem(
			string sourcePath, string displayFileName, 
			string displayPath, long fileSize, DateTime modifiedDate)
		{
			AttachmentItem attachmentItem = IncidentAttachmentItem.NewIncidentAttachmentItem();
			attachmentItem.SourceLocation = sourcePath;
			attachmentItem.DisplayFileName = displayFileName;
			attachmentItem.RelativePath = displayPath;
			attachmentItem.FileSize = fileSize;
			// The date is stored as short date plus short time text in the current culture,
			// dropping seconds.
			attachmentItem.ModifiedDate = modifiedDate.ToString("g");
			// Added straight to List, bypassing the duplicate check in Add; a new ID from Session2
			// keeps it unique.
			List.Add(attachmentItem);
			return attachmentItem;
		}
		#endregion //BusinessObjectSpecific

		#region Overrides
		protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
		{
			// Returns the matching server-side item collection; null when there is no parent.
			if (parentServerObject != null)
				return (parentServerObject as IncidentAttachment).IncidentAttachmentItemsCollection;
			else
				return null;
		}
		#endregion //Overrides

		#region CSLA Requirements
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;
			public Criteria(int parentID) : base(typeof(IncidentAttachmentItemsCollection))
			{
				mParentID = parentID;
			}

		}
		#endregion //SLA Requirements
	}
}
