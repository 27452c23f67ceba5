/*
 * Keeps the SupplierStandard children of one Supplier. GetSupplierStandardsCollection wraps the
 * supplier's ID in a private Criteria and passes it to Session2.GetList; DataPortal_Fetch unpacks
 * it, and Fetch runs a stored procedure with that ID, adding one SupplierStandard per returned
 * row. Add and Remove check membership by Equals first, so a duplicate add or a remove of an
 * absent item does nothing. The finders scan the live List linearly, and the ContainsDeleted
 * overloads scan the base's deletedList instead.
 */
using System;
using CSLA;
using System.Data;
using System.Data.SqlClient;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
[Serializable]
	public class SupplierStandardsCollection : BacchusBusinessCollectionBase
	{

		#region Finder
	
		/// <summary>
		/// Linear scan that returns the first item whose ID matches, or null when none does.
		/// </summary>
		public SupplierStandard SupplierStandardByID(int ID)
		{
			foreach (SupplierStandard item in base.List)
			{
				if (item.ID .Equals (ID))
				{
					return item;
				}

			}
			return null;
		}

		public SupplierStandard this[int index]
		{
			get
			{
				return List[index] as SupplierStandard;
			}
		}

	#endregion

		#region Factory Methods

		/// <summary>
		/// MarkAsChild makes this a child collection, which is why GetParentSupplier can read
		/// Parent.
		/// </summary>
		private SupplierStandardsCollection() 
		{ 
			/* require use of factory method */ 
			AllowSort=true;
			AllowFind=true;
			MarkAsChild();
		}

		public static SupplierStandardsCollection NewSupplierStandardsCollection()
		{
			return new SupplierStandardsCollection();
		}

		public static SupplierStandardsCollection GetSupplierStandardsCollection( Supplier parent )
		{
            // A null parent throws NullReferenceException on parent.ID before any fetch happens.
            return Session2.Instance ().GetList (new Criteria (parent.ID))
                as SupplierStandardsCollection;
		}

		#region Data Access

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// The -1 default is always overwritten by the constructor.
			/// </summary>
			public int mParentID = -1;

            public Criteria (int parentID) : base (typeof(SupplierStandardsCollection))
			{
				mParentID = parentID;
			}

		}

		protected override void DataPortal_Fetch(object criteria)
		{
			// The as-cast gives null for any other criteria type, and the next line then throws
			// NullReferenceException.
			SupplierStandardsCollection.Criteria temp = criteria as SupplierStandardsCollection.Criteria;

			Fetch(temp.mParentID);
		}

		protected override void DataPortal_Create(object criteria)
		{

			SupplierStandardsCollection.Criteria temp =
				(SupplierStandardsCollection.Criteria) criteria;


		}

		private void Fetch(int parentID)
		{
			
            // The nested finally blocks close the reader and then the connection, even if building
            // a row throws.
            using (IDbConnection connection = CreateConnection ())
			{
				connection.Open ();
				try
				{
					AdoHelper adoHelper =  AdoHelper.CreateHelper( Provider );

					using (SafeDataReader reader = 
				    	new SafeDataReader (adoHelper.ExecuteReader(connection, SelectSupplierStandardBySupplierIDOnSupplierID, parentID)))
					{
						try
						{
							while (reader.Read())
							{
								// Rows go straight into List, bypassing Add, so no Equals check is
								// made while loading.
								this.List.Add( SupplierStandard.GetSupplierStandards(reader));
							}
						}
						finally
						{
							reader.Close ();
						}

					}
		  

				}
				finally
				{
					connection.Close ();
				}
			}


		}



		#endregion

		#endregion
	
		#region Add/Remove

		public void Add (SupplierStandard item)
		{
			// Membership is by Equals, so an item equal to one already present is silently
			// ignored.
			if (this.Contains ( item) == false)
			{
				base.List.Add(item);
			}
		}

		public SupplierStandard AddNewSupplierStandards ()
		{
            SupplierStandard item = SupplierStandard.NewSupplierStandard ();
			// Goes through Add, so the new item is only inserted if no equal item is already
			// present.
			Add (item);
			return item;
		}

		public void Remove ( SupplierStandard item )
		{
			if (Contains (item))
			{
				base.List.Remove(item);
			}
		}

		public void Remove (int ID)
		{
			foreach (SupplierStandard item in base.List)
			{
				if (item.ID.Equals (ID))
				{
					// Returning right after the removal keeps the foreach from advancing over the
					// changed list; only the first item with that ID is removed.
					Remove(item);
					return;
				}
			}
		}

        internal Supplier GetParentSupplier ()
        {
            if (Parent != null)
            {
                // Gives null when the parent is not a Supplier, as well as when there is no
                // parent.
                return Parent as Supplier;
            }
            return null;
        }

		#endregion
		#region Contains
		public bool Contains(SupplierStandard item)
		{
			foreach (SupplierStandard obj in base.List)
			{
				if (obj.Equals(item))
				{
					return true;
				}

			}
			return false;
		}

		public bool Contains(int ID)
		{
			foreach (SupplierStandard item in base.List)
			{
				if (item.ID.Equals (ID))
				{
					return true;
				}

			}
			return false;
		}

		#endregion

		#region Contains Deleted
		public bool ContainsDeleted(SupplierStandard item)
		{
            // Looks in deletedList, not the live List, so an item removed with Remove is not found
            // by Contains but may be found here.
            foreach (SupplierStandard obj in deletedList)
			{
				if (obj.Equals(item))
				{
					return true;
				}

			}
			return false;
		}

		public bool ContainsDeleted(int ID)
		{
            foreach (SupplierStandard item in deletedList)
			{
				if (item.ID.Equals(ID))
				{
					return true;
				}

			}
			return false;
		}
		#endregion

		#region private SQL

        /// <summary>
        /// The constant's value and its name are the same stored procedure name used by Fetch.
        /// </summary>
        private const string SelectSupplierStandardBySupplierIDOnSupplierID = "SelectSupplierStandardBySupplierIDOnSupplierID";

	   #endregion
	}
}
