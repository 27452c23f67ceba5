using System;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using IReferenceItem = OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// A list of cost categories associated with incidents.
    /// </summary>
    [Serializable()] 
    [ListAttribute("Incident Cost Category", typeof(IncidentCostCategory), ModuleKey.IMF, true)]
	[Subscribe("IncidentCostCategory")]
    [Register()]
	public class IncidentCostCategoryList : ManagedListBase<IncidentCostCategoryList, IncidentCostCategory>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="IncidentCostCategoryList"/> class.
		/// </summary>
        private IncidentCostCategoryList()
		{
			// Subscribes to "IncidentCostCategory" so changes saved elsewhere update this list.
			RegisterAndSubscribe();
		}
		
		#endregion
			
		#region Factory Methods

		/// <summary>
		/// Creates a new instance of the <see cref="IncidentCostCategoryList"/> class.
		/// </summary>
		/// <returns></returns>
        public static IncidentCostCategoryList NewIncidentCostCategoryList()
		{
			// Returns an empty list with no fetch.
			return new IncidentCostCategoryList();
		}
	
		/// <summary>
		/// Gets an instance of the <see cref="IncidentCostCategoryList"/>,
		/// and populuates it with all the <see cref="IncidentCostCategory"/> objects.
		/// </summary>
		/// <returns>a <see cref="IncidentCostCategoryList"/></returns>
        public static IncidentCostCategoryList GetIncidentCostCategoryList()
		{
			// A null condition loads every category.
			return GetIncidentCostCategoryList(null);
		}

		/// <summary>
		/// Gets a collection of <see cref="IncidentCostCategoryList"/> objects. 
		/// </summary>
		/// <returns>a collection of <see cref="IncidentCostCategoryList"/> objects</returns>
        public static IncidentCostCategoryList GetIncidentCostCategoryList(Condition searchCondition)
		{
			// The search condition goes into DefaultCriteria, unlike the lookup list, which uses
			// DynamicCriteria.
			return (IncidentCostCategoryList)
						  Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(IncidentCostCategoryList)));

        }

		#endregion
		
		#region IBacchusManagedListBase<IncidentCostCategoryList, IncidentCostCategory> Members

        /// <summary>
        /// Only creates the item; the base class decides whether it is added to the list.
        /// </summary>
        public override IncidentCostCategory AddNewItem()
        {
            return IncidentCostCategory.NewIncidentCostCategory();
        }
		
        /// <summary>
        /// Get the columns to be selected.
        /// </summary>
        /// <returns></returns>
        protected override FieldCollection GetSelectFields()
        {
            // The columns must match what GetIncidentCostCategory reads.
            return IncidentCostCategory.GetSelectProperties();
        }

        /// <summary>
        /// Populates the object from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        protected override IncidentCostCategory PopulateObject(SafeDataReader reader)
        {
            // Each row becomes an editable item, not a read-only one.
            return IncidentCostCategory.GetIncidentCostCategory(reader);
        }

        /// <summary>
        /// Lets the base class build empty lists of this concrete type.
        /// </summary>
        protected override IncidentCostCategoryList GetNewList()
        {
            return IncidentCostCategoryList.NewIncidentCostCategoryList();
        }

        /// <summary>
        /// Must match the "IncidentCostCategory" subscription channel.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "IncidentCostCategory";
        }

        protected override IList<IncidentCostCategory> DoFetchChildren(IReferenceItem parentItem)
        {
            // Returns the items whose parent ID equals the given item's ID.
            return GetIncidentCostCategoryList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override IncidentCostCategoryList DoFetchChildren(int parentID)
        {
            // A parentID of -1 means top level and matches rows with an empty parent ID.
            if (parentID == -1)
                return GetIncidentCostCategoryList(new SimpleCondition(GetParentIDPath(), Operator.IsEmpty));
            else
                return GetIncidentCostCategoryList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }
		#endregion	
	}
}
