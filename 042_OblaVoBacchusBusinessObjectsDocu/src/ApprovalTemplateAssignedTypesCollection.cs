/*
 * Holds the document types assigned to one approval template, each as an
 * ApprovalTemplateAssignedType identified by its type ID. The AddNew overloads build a new child,
 * set its description and add it only when Contains(item) finds no equal entry. The
 * AddAssignedItem and RemoveAssignedItem overrides route the base class's ID-based calls into
 * these methods. A populated collection is obtained through Session2 with a Criteria carrying the
 * template ID; DataPortal_Fetch then runs a stored procedure and turns each row into a fetched
 * item. ContainsDeleted looks in deletedList rather than in the live list.
 */
using System;
using CSLA.Data;
using System.Data;
using CSLA;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="ApprovalTemplateAssignedTypesCollection"/> business object.
	/// </summary>
	/// <remarks>
	/// This class has <see cref="ApprovalTemplateAssignedType"/> objects in it. It also has no parent.
	/// </remarks>
	
	[Serializable]
	public class ApprovalTemplateAssignedTypesCollection : AssignedItemsCollectionBase
	{
		#region Class member declarations

        #region Public members
        
		#endregion
			
		#endregion

        /// <summary>
        /// Returns null when the entry at index is not an ApprovalTemplateAssignedType; an index
        /// out of range throws from List.
        /// </summary>
        public ApprovalTemplateAssignedType this[int index]
        {
            get { return this.List[index] as ApprovalTemplateAssignedType; }
        }
        
        public void Add(ApprovalTemplateAssignedType item)
        {
            if (!this.Contains(item))
                List.Add(item);
        }

        public override void AddAssignedItem(int ID, string description)
        {
            AddNewApprovalTemplateAssignedType(ID, description);
        }

        public override void RemoveAssignedItem(int ID)
        {
            Remove(ID);
        }

        /// <summary>
        /// Compares by type ID only, so it finds an entry whatever its description.
        /// </summary>
        public override bool Contains(int ID)
        {
            foreach (ApprovalTemplateAssignedType existing in List)
                if (existing.ID.Equals(ID))
                    return true;
            return false;
        }


		public ApprovalTemplateAssignedType AddNewApprovalTemplateAssignedType(RODocumentType type)
		{
			// Uses the type's CalculatedPath as the description, which TypeName later passes
			// through GetPathLeaf.
			return AddNewApprovalTemplateAssignedType(type.ID, type.CalculatedPath);
		}

		public ApprovalTemplateAssignedType AddNewApprovalTemplateAssignedType(int documentTypeID)
		{
			// The item gets no description, so its FriendlyName and Name are built from an empty
			// value.
			return AddNewApprovalTemplateAssignedType(documentTypeID, "");
		}

		public ApprovalTemplateAssignedType AddNewApprovalTemplateAssignedType(int documentTypeID, string typeDescription)
		{
			ApprovalTemplateAssignedType item = ApprovalTemplateAssignedType.NewApprovalTemplateAssignedType(documentTypeID);
		    item.TypeDescription = typeDescription;
		    // If an equal item is already present, the new item is still returned but is not in
		    // the collection.
		    Add(item);
			return item;
		}
	
		public void Remove(ApprovalTemplateAssignedType item)
		{
            if (this.Contains(item))
                List.Remove(item); 
		}

		/// <summary>
		/// Removes only the first entry with that type ID; breaking out right after the removal
		/// also stops the loop from enumerating List after it has changed.
		/// </summary>
		public void Remove(int ID)
		{
			foreach (ApprovalTemplateAssignedType existing in List)
			{
				if (existing.ID.Equals(ID))
				{
					Remove(existing);
					break;
				}
			}
		}

        /// <summary>
        /// Determines whether a ApprovalTemplateAssignedType item is in the collection.
        /// </summary>
        /// <param name="item">The ApprovalTemplateAssignedType item to search for.</param>
        /// <returns><c>true</c> if the ApprovalTemplateAssignedType is a collection item; otherwise, <c>false</c>.</returns>
        public bool Contains(ApprovalTemplateAssignedType item)
        {
			foreach (ApprovalTemplateAssignedType existing in List)
				if (existing.Equals(item))
					return true;
                
            return false;   
        }

        public bool ContainsDeleted(ApprovalTemplateAssignedType item)
        {
			foreach (ApprovalTemplateAssignedType existing in deletedList)
				if (existing.Equals(item))
					return true;
                
            return false;   
        }

        public bool ContainsDeleted(int ID)
        {
			foreach (ApprovalTemplateAssignedType existing in deletedList)
				if (existing.ID.Equals(ID))
					return true;
                
            return false;   
        }

		#region Constructors

		/// <summary>
		/// Sorting and finding are enabled, and the collection is a child saved together with its
		/// owning template.
		/// </summary>
		private ApprovalTemplateAssignedTypesCollection()
		{ /* Require use of factory method */ 
            AllowSort = true;
			AllowFind = true;
			MarkAsChild();
			// Register subscription channel
			RegisterToObjects();
		}
		#endregion	
		

		#region Factory Methods
		
		internal static ApprovalTemplateAssignedTypesCollection NewApprovalTemplateAssignedTypesCollection()
        {
			return new ApprovalTemplateAssignedTypesCollection();
		}
		
		internal static ApprovalTemplateAssignedTypesCollection GetApprovalTemplateAssignedTypesCollection(ApprovalTemplate approvalTemplate)
		{
			// The cast yields null if Session2 returns some other type.
			return Session2.Instance().GetList(new Criteria(approvalTemplate.ID)) as ApprovalTemplateAssignedTypesCollection;
		}

		#region DataPortal_Fetch
		protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }
		
        private void Fetch(ApprovalTemplate approvalTemplate)
		{
			Fetch(approvalTemplate.ID);
		}

		private void Fetch(int templateID)
		{
			// Closing in finally keeps the connection from staying open if the query or reading a
			// row throws.
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectApprovalTemplateAssignedTypesByApprovalTemplateIDOnApprovalTemplateID", templateID)))
					{
						while (reader.Read())
							List.Add(ApprovalTemplateAssignedType.GetApprovalTemplateAssignedType(reader));
					}
				}
				finally
				{
					conn.Close();
				}
			}
		}
		#endregion

		#endregion

		#region Criteria
        
        [Serializable]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// Starts at -1 but is always overwritten by the only constructor.
			/// </summary>
			public int mParentID = -1;

			public Criteria(int parentID) : base(typeof(ApprovalTemplateAssignedTypesCollection))
			{
				this.mParentID = parentID;
			}
		}
		#endregion
	}
}
