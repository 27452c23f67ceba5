/*
 * Holds the incident sources assigned to one incident template, as a child collection owned by
 * that template. An instance is either created empty or loaded through the session layer's GetList
 * with a Criteria that carries the template's ID. Loading reaches DataPortal_Fetch, which runs a
 * stored procedure and turns each row into an IncidentTemplateAssignedSource. The Add and Remove
 * methods change the list only when the item's presence calls for it. The ID-based overrides let
 * the shared assigned-items base add, remove and find sources by number, and ContainsDeleted looks
 * in the base collection's deleted list instead.
 */
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    using System;
    using System.Data;
    using CSLA;
    using CSLA.Data;

    using OblaVo.CSLAUtils.Session;
    using global::Observer;
    using OblaVo.CommonInterfaces;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.Bacchus.BusinessObjects.Administration;
    using OblaVo.QueryBuilder;
    using OblaVo.Filters.Conditions;


    /// <summary>
    /// The incident sources assigned to an incident template.
    /// </summary>
    [System.Serializable]
    public class IncidentTemplateAssignedSourcesCollection : OblaVo.Bacchus.BusinessObjects.Common.AssignedItemsCollectionBase
    {

        #region Static Factory methods

        /// <summary>
        /// The constructor is private, so instances come only from the static factories below.
        /// </summary>
        private IncidentTemplateAssignedSourcesCollection() 
        {
            AllowSort = true;
            AllowFind = true;

            // CSLA marks the collection as a child, so it is saved through its parent and not on
            // its own.
            MarkAsChild();
            RegisterToObjects();
        }

        internal static IncidentTemplateAssignedSourcesCollection NewIncidentTemplateAssignedSourcesCollection()
        {
            return new IncidentTemplateAssignedSourcesCollection();
        }

        /// <summary>
        /// The collection is loaded through the session layer using the template's ID. The cast
        /// throws if GetList returns some other type.
        /// </summary>
        internal static IncidentTemplateAssignedSourcesCollection GetIncidentTemplateAssignedSourcesCollection
            (IncidentTemplate incidentTemplate)
        {
            Criteria crit = new Criteria(incidentTemplate.ID);

            return (IncidentTemplateAssignedSourcesCollection)Session2.Instance().GetList(crit);
        }

        /// <summary>
        /// This overload matches the one above but takes the legacy template type, and builds the
        /// same kind of Criteria from its ID.
        /// </summary>
        internal static IncidentTemplateAssignedSourcesCollection GetIncidentTemplateAssignedSourcesCollection
            (OblaVo.Bacchus.BusinessObjects.Incidents.LegacyTemplate.IncidentTemplate incidentTemplate)
        {
            Criteria crit = new Criteria(incidentTemplate.ID);

            return (IncidentTemplateAssignedSourcesCollection)Session2.Instance().GetList(crit);
        }


        #endregion


        #region Factory Methods

        /// <summary>
        /// Explicit fetch from datbase without interacting with the session layer.
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria)
        {
            // The 'as' cast gives null for any object that is not this class's Criteria, and the
            // next line would then throw a NullReferenceException.
            Criteria crit = criteria as Criteria;
           Fetch(crit.mParentID);         
        }


        /// <summary>
        /// Reduces the template to its ID and uses the integer overload.
        /// </summary>
        private void Fetch(IncidentTemplate incidentTemplate)
        {
            Fetch(incidentTemplate.ID);
        }


        private void Fetch (int templateID)
        {
            // The using block disposes the connection. The finally block closes it even when the
            // reader or a row conversion throws.
            using (IDbConnection conn = CreateConnection())
            { 
                conn.Open();
                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);

                    // The template ID is the only parameter value passed to the stored procedure.
                    // CSLA's SafeDataReader wraps the result so that null columns read as default
                    // values.
                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, "SelectIncidentTemplateAssignedSourcesByIncidentTemplateIDOnIncidentTemplateID", new object[]{ templateID} )))
                    { 
                        // Each row becomes one child and is appended straight to List, without the
                        // duplicate check that Add performs.
                        while (dr.Read())
                            List.Add(IncidentTemplateAssignedSource.GetIncidentTemplateAssignedSource(dr));
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }


        #endregion

        #region Serialisable Private Class Definitions

        [System.Serializable]	
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// This field starts at -1, but the only constructor always overwrites it with the
            /// parent ID.
            /// </summary>
            public int mParentID = -1;

            /// <summary>
            /// The collection type is passed to CriteriaBase so the data portal knows which class
            /// to create and fetch.
            /// </summary>
            public Criteria(int parentID) : base(typeof(IncidentTemplateAssignedSourcesCollection))
            {
                mParentID = parentID;
            }
         }

        #endregion
     

       #region class property - indexers

        public IncidentTemplateAssignedSource this [int index]
        {
            get
            {
                // An out-of-range index throws from List. An item of another type comes back as
                // null because of the 'as' cast.
                return List[index] as IncidentTemplateAssignedSource;
            }
        }

        #endregion

        #region Other Public Methods

          public void Add (IncidentTemplateAssignedSource item)
        {
            // Contains compares with Equals, so an item equal to one already held is ignored
            // without any error.
            if (!Contains(item))
                List.Add(item);
        }

        #region IAssignedItemsCollectionBase

        /// <summary>
        /// The ID is treated as an incident source type ID for the new item.
        /// </summary>
        public override void AddAssignedItem(int ID, string description)
        {
            AddNewIncidentTemplateAssignedSource(ID, description);
        }


        public override void RemoveAssignedItem(int ID)
        {
            // Only the first source whose ID matches is removed, and nothing happens when none
            // matches.
            Remove(ID);
        }


        /// <summary>
        /// A linear scan that compares each held source's ID with the given number.
        /// </summary>
        public override bool Contains(int ID)
        {
            foreach (IncidentTemplateAssignedSource assignedSource in List)
            {
                if (assignedSource.ID.Equals(ID))
                    return true;
            }

            return false;
        }

        #endregion


        /// <summary>
        /// Add a new instance from an incident source type (similar to quick-add).
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public IncidentTemplateAssignedSource AddNewIncidentTemplateAssignedSource(ROIncidentSourceType source)
        {
            // The source type's CalculatedPath becomes the description.
            return AddNewIncidentTemplateAssignedSource(source.ID, source.CalculatedPath);
        }


        /// <summary>
        /// Add a new instance from an incident source type (similar to quick-add).
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public IncidentTemplateAssignedSource AddNewIncidentTemplateAssignedSource(IncidentTemplateAssignedSource source)
        {
            return AddNewIncidentTemplateAssignedSource(source.ID, source.SourceDescription);
        }


        public IncidentTemplateAssignedSource AddNewIncidentTemplateAssignedSource(int incidentSourceTypeID)
        {
            // The new item gets an empty description.
            return AddNewIncidentTemplateAssignedSource(incidentSourceTypeID, "");
        }


        /// <summary>
        /// If the new item equals one already in the list, Add skips it, but the new item is still
        /// returned to the caller.
        /// </summary>
        public IncidentTemplateAssignedSource AddNewIncidentTemplateAssignedSource(int incidentSourceTypeID, string sourceDescription)
        {
            IncidentTemplateAssignedSource source = IncidentTemplateAssignedSource.NewIncidentTemplateAssignedSource(incidentSourceTypeID);
            source.SourceDescription = sourceDescription;


            Add(source);
            return source;
        }


        public void Remove (IncidentTemplateAssignedSource item)
        {
            if (Contains(item))
                List.Remove(item);
        }


        /// <summary>
        /// The break is needed because Remove changes List during the foreach, and continuing the
        /// enumeration after that would throw an InvalidOperationException.
        /// </summary>
        public void Remove (int ID)
        {
            foreach (IncidentTemplateAssignedSource assignedSource in List)
            {
                if (assignedSource.ID.Equals(ID))
                {
                    Remove(assignedSource);
                    break;
                }
            }
        }


        public bool Contains(IncidentTemplateAssignedSource item)
        {
            foreach (IncidentTemplateAssignedSource assignedSource in List)
            {
                if (assignedSource.Equals(item))
                    return true;
            }

            return false;
        }


       
        /// <summary>
        /// This searches deletedList, the base collection's list of removed children, using Equals.
        /// It does not search the live List.
        /// </summary>
        public bool ContainsDeleted(IncidentTemplateAssignedSource item)
        {
            foreach (IncidentTemplateAssignedSource assignedSource in deletedList)
            {
                if (assignedSource.Equals(item))
                    return true;
            }

            return false;
        }



        /// <summary>
        /// The same search as above, but it matches on ID.
        /// </summary>
        public bool ContainsDeleted(int ID)
        {
            foreach (IncidentTemplateAssignedSource assignedSource in deletedList)
            {
                if (assignedSource.ID.Equals(ID))
                    return true;
            }

            return false;
        }

        #endregion

    }
}
