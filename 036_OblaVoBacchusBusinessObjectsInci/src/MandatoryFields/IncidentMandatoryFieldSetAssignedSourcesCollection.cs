using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.TypeFactory;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// Holds a list of <see cref="IncidentMandatoryFieldSetAssignedSource"/>
    /// </summary>
    [Serializable]
    public class IncidentMandatoryFieldSetAssignedSourcesCollection : AssignedItemsCollectionBase
    {
        #region Constructors

        IncidentMandatoryFieldSetAssignedSourcesCollection()
        {
        }
        #endregion //Constructors

        #region Data Access

        #region Static

        #region Factory Methods

        /// <summary>
        /// We control the forcible creation of this object, hence this method
        /// </summary>
        public static IncidentMandatoryFieldSetAssignedSourcesCollection NewIncidentMandatoryFieldSetAssignedSourcesCollection()
        {
            return new IncidentMandatoryFieldSetAssignedSourcesCollection();
        }

        /// <summary>
        /// Gets the <see cref="IncidentMandatoryFieldSetAssignedSourcesCollection"/> for
        /// the <paramref name="parent"/>, which is an <see cref="IncidentMandatoryFieldSet"/>
        /// </summary>
        public static IncidentMandatoryFieldSetAssignedSourcesCollection GetIncidentManadatoryFieldAssignedSourcesCollection(IncidentMandatoryFieldSet parent) 
        {
            // The parent must be non-null and already carry its ID, because the list is looked up
            // by that ID alone.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as IncidentMandatoryFieldSetAssignedSourcesCollection;
        }

        #endregion //Factory Methods

        #endregion //Static

        #region Instance Level

        #region Fetch

        /// <summary>
        /// Gets name of the sproc that is used to fetch the <see cref="IncidentMandatoryFieldSetAssignedSourcesCollection"/>
        /// </summary>
        protected string FetchSprocName
        {
            get
            {
                return "SelectIncidentMandatoryFieldSetAssignedSourcesByIncidentMandatoryFieldSetID";
            }
        }

        /// <summary>
        /// Performs all the logic required to fetch the corresponding <see cref="IncidentMandatoryFieldSetAssignedSourcesCollection"/>
        /// </summary>
        /// <param name="criteria">The criteria used to fetch the collection</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = criteria as Criteria;
            // The criteria is cast with "as", so a criteria of any other type makes this line
            // throw a NullReferenceException.
            Fetch(c.ParentID);
        }
        
        /// <summary>
        /// Performs all the logic required to fetch the corresponding <see cref="IncidentMandatoryFieldSetAssignedSourcesCollection"/>
        /// </summary>
        /// <param name="id">The id of the parent <see cref="IncidentMandatoryFieldSet"/> of the collection</param>
        private void Fetch(int id)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    // The helper is created for the configured provider and runs the stored
                    // procedure on the connection opened above.
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, FetchSprocName, id)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Each row becomes a child item in the order the stored procedure
                                // returns them, and no duplicate check is made here, unlike Add.
                                List.Add(IncidentMandatoryFieldSetAssignedSource.GetIncidentMandatoryFieldSetAssignedSource(reader));
                            }
                        }
                        finally
                        {
                            // The reader is closed before the connection, so that the connection
                            // is never closed while a reader is still open on it.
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

        #endregion //Fetch

        #endregion //Instance Level

        #endregion //Data Access

        #region Properties

        /// <summary>
        /// Gets the item at the specified <paramref name="index"/>
        /// </summary>
        public IncidentMandatoryFieldSetAssignedSource this[int index] 
        {
            get { return List[index] as IncidentMandatoryFieldSetAssignedSource; }
        }


        #endregion //Properties

        #region Other Methods

        /// <summary>
        /// Performs the logic reuired to add an <see cref="IncidentMandatoryFieldSetAssignedSource"/> to the collection
        /// </summary>
        public override void AddAssignedItem(int id, string description)
        {
            AddNewAssignedItem(id, description);
        }

        /// <summary>
        /// Performs the logic required to remove an <see cref="IncidentMandatoryFieldSetAssignedSource"/>
        /// </summary>
        /// <param name="id">The id of the <see cref="IncidentMandatoryFieldSetAssignedSource"/> to be removed</param>
        public override void RemoveAssignedItem(int id)
        {
            // Only the first item with a matching ID is removed. The loop breaks at once because
            // removing during enumeration of List would make the enumerator fail.
            foreach (IncidentMandatoryFieldSetAssignedSource source in List.Cast<IncidentMandatoryFieldSetAssignedSource>().Where(item => item.ID == id))
            {
                List.Remove(source);
                break;
            }
        }

        /// <summary>
        /// Performs the logic required to determine if an item with id <paramref name="id"/> is in the
        /// collection.
        /// </summary>
        /// <param name="id">The id of the item we are looking for</param>
        /// <returns>true if present, otherwise false</returns>
        public override bool Contains(int id)
        {
            return List.Cast<IncidentMandatoryFieldSetAssignedSource>().Any(source => source.ID == id);
        }

        /// <summary>
        /// Assigns the new <see cref="IncidentMandatoryFieldSetAssignedSource"/> to the collection
        /// </summary>
        /// <param name="id">The id of the <see cref="IncidentMandatoryFieldSetAssignedSource"/></param>
        /// <param name="description">The description of the <see cref="IncidentMandatoryFieldSetAssignedSource"/></param>
        private void AddNewAssignedItem(int id, string description)
        {
            IncidentMandatoryFieldSetAssignedSource source = IncidentMandatoryFieldSetAssignedSource.NewIncidentMandatoryFieldSetAssignedSource(id, description);
            Add(source);
        }

        /// <summary>
        /// The logic required to add the item to the collection
        /// </summary>
        /// <param name="source">The source to add</param>
        private void Add(IncidentMandatoryFieldSetAssignedSource source)
        {
            // A source already in the list is skipped without notice, so adding the same ID twice
            // leaves one entry and keeps the first description.
            if (Contains(source.ID) == false)
            {
                List.Add(source);
            }
        }

        #endregion //Other Methods

        #region Criteria

        /// <summary>
        /// Holds the criteria for fetch
        /// </summary>
        [Serializable]
        private class Criteria : BacchusBusinessCollectionBase.DefaultCriteria 
        {
            /// <summary>
            /// Creates the criteria given an id
            /// </summary>
            public Criteria(int id) : base(id, typeof(IncidentMandatoryFieldSetAssignedSourcesCollection)) { }
        }

        #endregion //Criteria
    }
}
