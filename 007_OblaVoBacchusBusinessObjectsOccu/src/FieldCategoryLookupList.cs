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
	/// A lookuplist for selecting <see cref="FieldCategory"/>
	/// </summary>
    [Serializable()]
    [ReferenceListAttribute(typeof(FieldCategory), SecurableCommandID.POST_Incident, FieldDataSubType.None)]
    [Subscribe("FieldCategory")]
    [Register()]
    public class FieldCategoryLookupList : BacchusLookupListBase<FieldCategoryLookupList, ROFieldCategory, FieldCategory>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldCategoryLookupList"/> class.
        /// </summary>
        private FieldCategoryLookupList()
        { 
            // Registers this list and subscribes it to the "FieldCategory" channel named in the
            // class attribute, so quick-added categories can reach a loaded list.
            RegisterAndSubscribe();
        }

        #endregion	
	
		#region Factory Methods
	
		/// <summary>
		/// Creates a new instance of the <see cref="FieldCategoryLookupList"/> class.
		/// </summary>
		/// <returns></returns>
		public static FieldCategoryLookupList NewFieldCategoryLookupList()
		{
			// Returns an empty, unfetched list; use GetFieldCategoryLookupList to load rows
			// through the session.
			return new FieldCategoryLookupList();
		}

		/// <summary>
		/// Gets all the <see cref="T:FieldCategoryLookupList"/> objects.
		/// </summary>
		/// <returns></returns>
		public static FieldCategoryLookupList GetFieldCategoryLookupList()
		{			
		    // Fetching goes through the session rather than a direct database call, so the
		    // returned list is whatever the session supplies for this criteria.
		    return (FieldCategoryLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(FieldCategoryLookupList)));
		}

        ///<summary>
		///Gets a lookup list of all the <see cref="T:FieldCategoryLookupList"/>  
		/// that meet the criteria specified in the condition parameter
		///</summary>
		///<param name="condition">the criteria to select the <see cref="T:FieldCategoryLookupList"/> by</param>
		///<returns>a collection of<see cref="T:FieldCategoryLookupList"/>  lookup list objects</returns>
		public static FieldCategoryLookupList GetFieldCategoryLookupList(Condition condition)
		{	
			// DynamicCriteria carries the caller's condition, so only matching categories are
			// loaded; the parameterless overload uses DefaultCriteria instead.
			return (FieldCategoryLookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(FieldCategoryLookupList)));
		}

		#endregion

        #region IBacchusBusinessListBase<FieldCategoryLookupList, ROFieldCategory> Members

        /// <summary>
        /// Is the list a hierarchical list.
        /// </summary>
        public override bool IsHierarchical
        {
            // Always flat, so no parent/child nesting is built when rows are loaded.
            get { return false; }
        }

        /// <summary>
        /// Get the columns to be selected.
        /// </summary>
        /// <returns></returns>
        protected override FieldCollection GetSelectFields()
        {
            // The selected columns must match what ROFieldCategory.GetROFieldCategory reads from
            // the reader.
            return ROFieldCategory.GetSelectProperties();
        }

        /// <summary>
        /// Populates the object from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="textBased">True if the data is external.</param>
        /// <returns></returns>
        protected override ROFieldCategory PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged, so the read-only item decides how to read
            // external data.
            return ROFieldCategory.GetROFieldCategory(reader, textBased);
        }

        /// <summary>
        /// Get the fetch context identifier.
        /// </summary>
        protected override string FetchContext
        {
            // Must stay "FieldCategory" to match the subscription channel and the fetch context
            // used elsewhere.
            get { return "FieldCategory"; }
        }

        /// <summary>
        /// Get the name of the stored procedure used to execute the fetch operation.
        /// </summary>
        protected override string FetchSprocName
        {
            // The stored procedure name is spelled "Categorys"; changing it here breaks the fetch
            // unless the database procedure changes too.
            get { return "SelectFieldCategorys"; }
        }

        /// <summary>
        /// Override NewROFromRootObject so that derived ROLookupLists can create new instances of root list
        /// </summary>
        /// <param name="quickAddedObject"></param>
        /// <returns></returns>
        protected override ROFieldCategory NewROFromRootObject(FieldCategory quickAddedObject)
        {
            // Converts a quick-added editable FieldCategory into its read-only form, so the lookup
            // can show it without refetching.
            return ROFieldCategory.NewROFieldCategory(quickAddedObject);
        }

        #endregion
    }

	#endregion
}
