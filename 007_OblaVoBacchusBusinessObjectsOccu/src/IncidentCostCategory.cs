using System;
using Csla;
using System.Reflection;
using Csla.Data;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// A type of financial cost incurred as part of an incident.
    /// </summary>
    [Serializable()] 
	public class IncidentCostCategory : ManagedListItemBase<IncidentCostCategory>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="IncidentCostCategory"/> class.
		/// </summary>
        private IncidentCostCategory()
            : base(false) 
        {
            // A new ID is taken at construction, so even a fresh, unsaved item has an ID.
            SetID(NewID);
        }

		#endregion
	 
		#region Factory Methods
	
		/// <summary>
		/// Creates a new instance of the <see cref="IncidentCostCategory"/> class.
		/// </summary>
		/// <returns></returns>
        public static IncidentCostCategory NewIncidentCostCategory()
		{
			// Creates an unsaved category with a new ID.
			return new IncidentCostCategory();
		}
	
		/// <summary>
		/// Gets an existing <see cref="IncidentCostCategory"/> object given the passed in ID.
		/// </summary>
		/// <param name="id" type="int"></param>
		/// <returns></returns>		
        public static IncidentCostCategory GetIncidentCostCategory(int id)
		{
			// Returns null rather than throwing when the session result is not an
			// IncidentCostCategory.
			return Session.Instance().GetObject(new DefaultCriteria(id, typeof(IncidentCostCategory))) as IncidentCostCategory;
		}
		
		#endregion

        #region Internal Factory Methods

		/// <summary>
		/// Creates a new <see cref="IncidentCostCategory"/> object from a <see cref="SafeDataReader"/>.
		/// </summary>
		/// <param name="reader" type="Csla.Data.SafeDataReader"></param>
		/// <returns></returns>
        internal static IncidentCostCategory GetIncidentCostCategory(SafeDataReader reader)
		{
            // Used when loading rows from a list fetch; the false flag is passed straight to
            // Fetch.
            IncidentCostCategory obj = new IncidentCostCategory();
			obj.Fetch(reader, false);
            return obj;
		}

        #endregion

        #region IBacchusQueryable Members

        /// <summary>
        /// Retrieves the details of all fields that can be potentially selected for the object. 
        /// </summary>
        /// <remarks>
        /// Used when creating a dynamic query on the object. Useful for a Query Tool. 
        /// </remarks>
        /// <returns>a collection of <see cref="Field"/></returns>
        public static FieldCollection GetSelectProperties()
        {
            // The query fields come from the type name "IncidentCostCategory"; renaming the class
            // changes which fields are looked up.
            return GetSelectProperties(typeof(IncidentCostCategory).Name, false);
        }



		#endregion

        #region ISecurableBacchusObject Members

        protected override void ApplySecurity()
        {
            // Viewing is always allowed; other rights are left to the base class.
            mCanView = true;
        }

        #region IBacchusManagedListItem<IncidentCostCategory> Members

        /// <summary>
        /// Cost categories form a flat list with no parent/child nesting.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        #endregion

        #region ISecurableBacchusObject Members

        protected override SecurableObjectType ObjectType
        {
            // Security is checked under the incident categories object type, not a separate
            // cost-category type.
            get { return SecurableObjectType.OccurrenceIncidentCategories; }
        }

        #endregion

        #region IBacchusTypedModuleAssignableObject Members

        protected override ModuleKey Module
        {
            // Belongs to the IMF module; the list attribute uses the same key.
            get { return ModuleKey.IMF; }
        }

        #endregion

        #endregion
    }
}
