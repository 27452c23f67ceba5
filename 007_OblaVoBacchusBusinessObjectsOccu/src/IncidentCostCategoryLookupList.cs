using System;
using Csla;
using Csla.Data;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
 	#region Lookup list

	/// <summary>
	/// A lookuplist for selecting <see cref="IncidentCostCategory"/>
	/// </summary>
    [Serializable()]
    [ReferenceListAttribute(typeof(IncidentCostCategory), SecurableCommandID.ADMIN_OccurrenceIncidentCategories, FieldDataSubType.None)]
    [Subscribe("IncidentCostCategory")]
    [Register()]
    public class IncidentCostCategoryLookupList : BacchusLookupListBase<IncidentCostCategoryLookupList, ROIncidentCostCategory, IncidentCostCategory>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IncidentCostCategoryLookupList"/> class.
        /// </summary>
        private IncidentCostCategoryLookupList()
        { 
            // Subscribes to "IncidentCostCategory" so categories added elsewhere appear in the
            // lookup.
            RegisterAndSubscribe();
        }

        #endregion	
	
		#region Factory Methods
	
		/// <summary>
		/// Creates a new instance of the <see cref="IncidentCostCategoryLookupList"/> class.
		/// </summary>
		/// <returns></returns>
		public static IncidentCostCategoryLookupList NewIncidentCostCategoryLookupList()
		{
			// Returns an empty, unfetched lookup list.
			return new IncidentCostCategoryLookupList();
		}

		/// <summary>
		/// Gets all the <see cref="T:IncidentCostCategoryLookupList"/> objects.
		/// </summary>
		/// <returns></returns>
		public static IncidentCostCategoryLookupList GetIncidentCostCategoryLookupList()
		{			
		    // Loads every category through the session.
		    return (IncidentCostCategoryLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(IncidentCostCategoryLookupList)));
		}

        ///<summary>
		///Gets a lookup list of all the <see cref="T:IncidentCostCategoryLookupList"/>  
		/// that meet the criteria specified in the condition parameter
		///</summary>
		///<param name="condition">the criteria to select the <see cref="T:IncidentCostCategoryLookupList"/> by</param>
		///<returns>a collection of<see cref="T:IncidentCostCategoryLookupList"/>  lookup list objects</returns>
		public static IncidentCostCategoryLookupList GetIncidentCostCategoryLookupList(Condition condition)
		{	
			// Only categories meeting the condition are loaded.
			return (IncidentCostCategoryLookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(IncidentCostCategoryLookupList)));
		}

		#endregion

        #region IBacchusBusinessListBase<IncidentCostCategoryLookupList, ROIncidentCostCategory> Members

        /// <summary>
        /// Is the list a hierarchical list.
        /// </summary>
        public override bool IsHierarchical
        {
            // Always flat, matching IncidentCostCategory.IsHierarchical.
            get { return false; }
        }

        /// <summary>
        /// Get the columns to be selected.
        /// </summary>
        /// <returns></returns>
        protected override FieldCollection GetSelectFields()
        {
            // The columns must match what ROIncidentCostCategory reads.
            return ROIncidentCostCategory.GetSelectProperties();
        }

        /// <summary>
        /// Populates the object from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="textBased">True if the data is external.</param>
        /// <returns></returns>
        protected override ROIncidentCostCategory PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged to the read-only item.
            return ROIncidentCostCategory.GetROIncidentCostCategory(reader, textBased);
        }

        /// <summary>
        /// Get the fetch context identifier.
        /// </summary>
        protected override string FetchContext
        {
            // Must match the subscription channel.
            get { return "IncidentCostCategory"; }
        }

        /// <summary>
        /// Get the name of the stored procedure used to execute the fetch operation.
        /// </summary>
        protected override string FetchSprocName
        {
            // "Categorys" matches the stored procedure name in the database.
            get { return "SelectIncidentCostCategorys"; }
        }

        /// <summary>
        /// Override NewROFromRootObject so that derived ROLookupLists can create new instances of root list
        /// </summary>
        /// <param name="quickAddedObject"></param>
        /// <returns></returns>
        protected override ROIncidentCostCategory NewROFromRootObject(IncidentCostCategory quickAddedObject)
        {
            // Turns a quick-added editable category into its read-only entry.
            return ROIncidentCostCategory.NewROIncidentCostCategory(quickAddedObject);
        }

        #endregion
    }

	#endregion
}
