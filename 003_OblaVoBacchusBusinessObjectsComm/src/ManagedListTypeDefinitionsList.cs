/*
 * Read-only collection of managed list type definitions, one per row of
 * SelectManagedListTypeDefinitions, obtained through Session2.GetList with a Criteria naming this
 * type. The lookups scan the list in order by ID or by ListType, returning the first match, or
 * null or false when nothing matches. The list is unlocked only while rows are being added.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using ClientMetadata = OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class ManagedListTypeDefinitionsList : BacchusReadOnlyCollectionBase, ClientMetadata.IListTypeDefinitionsList
    {
        #region Collection Accesors

        public ROManagedListTypeDefinition this[int index]
        {
            get { return List[index] as ROManagedListTypeDefinition; }
        }

        /// <summary>
        /// Returns the first item with this ID, or null if there is none.
        /// </summary>
        public ROManagedListTypeDefinition ROManagedListTypeDefinitionByID(int ID)
        {
            foreach (ROManagedListTypeDefinition item in List)
                if (item.ID.Equals(ID))
                    return item;

            return null;

        }

        public bool Contains(ROManagedListTypeDefinition item)
        {
            return List.Contains(item);
        }

        public bool Contains(int ID)
        {
            foreach (ROManagedListTypeDefinition item in List)
                if (item.ID.Equals(ID))
                    return true;

            return false;
        }

        /// <summary>
        /// Returns the first item whose ListType equals listType, or null if none matches.
        /// </summary>
        public ClientMetadata.IListTypeDefinition GetDefinition(string listType)
        {
            foreach (ROManagedListTypeDefinition item in List)
                if (item.ListType.Equals(listType))
                    return item;

            return null;
        }
 
        #endregion

        #region constructors

        /// <summary>
        /// Private; instances come only from the data portal. Sorting and finding are enabled.
        /// </summary>
        private ManagedListTypeDefinitionsList() { AllowSort = true; AllowFind = true;  }

        #endregion

        #region public static methods

        public static ManagedListTypeDefinitionsList GetManagedListTypeDefinitionsList()
        {
            // The as cast yields null if GetList returns something other than this type.
            return Session2.Instance().GetList(new Criteria()) as ManagedListTypeDefinitionsList;
        }

        #endregion

        #region DataPortal methods
     
        protected override void DataPortal_Fetch(Object criteria)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    Fetch(conn);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn)
		{
			AdoHelper helper = AdoHelper.CreateHelper( Provider );
					
			using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectManagedListTypeDefinitions")))
			{
				Fetch( reader );
			}
		}

		private void Fetch( SafeDataReader reader )
		{
			// Unlocked so List.Add is allowed; the finally relocks the list and closes the reader
			// even if building a row fails.
			Locked = false;

			try
			{
				while(reader.Read())
				{
					List.Add( ROManagedListTypeDefinition.GetROManagedListTypeDefinition( reader ));
				}
			}
			finally
			{
				reader.Close();
				Locked = true;
			}
		}		

        #endregion

        #region Internal Classes

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Carries only the list type, because the fetch takes no filter.
            /// </summary>
            public Criteria() : base( typeof( ManagedListTypeDefinitionsList ) ) {}
        }

        #endregion
     }
}
