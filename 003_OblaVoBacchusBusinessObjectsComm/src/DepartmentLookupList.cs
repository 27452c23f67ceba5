using System;
using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using Observer;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Represents a DepartmentLookupList collection
    /// </summary>
    [Serializable()]
    public class DepartmentLookupList : BacchusLookupCollectionBase
    {
		#region constructor
        private DepartmentLookupList()
        {
            // Use factory methods and do not use direct creation.
        }
		#endregion
        #region Indexed Access

        /// <summary>
        /// Provides indexed access to the items in the collection.
        /// </summary>
        /// <param name="index">int</param>
        public new RODepartment this[int index]
        {
            get
            {
                return List[index] as RODepartment;
            }
        }
        #endregion
        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new, empty <see cref="DepartmentLookupList"/> collection.
        /// </summary>
        /// <returns>A <see cref="List"/> collection.</returns>
        public static DepartmentLookupList NewDepartmentLookupList()
		{
			var list = new DepartmentLookupList();
			// Listens on the Department channel so the list refreshes when a department is saved.
			list.RegisterToChannel("Department");
			return list;
		}

        /// <summary>
        /// Factory method. Loads a <see cref="DepartmentLookupList"/> collection.
        /// </summary>
        /// <returns>A <see cref="List"/> collection.</returns>
        public static DepartmentLookupList GetDepartmentLookupList()
        {
            var list = (DepartmentLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(DepartmentLookupList)));
			list.RegisterToChannel("Department");
			return list;
        }
        /// <summary>
        /// Factory method. Loads a <see cref="DepartmentLookupList"/> collection.
        /// </summary>
        /// <returns>A <see cref="List"/> collection.</returns>
        public static DepartmentLookupList GetDepartmentLookupList(Condition condition)
        {
            // Unlike the other loaders this list does not register to the Department channel, so
            // it does not refresh on department changes.
            return Session2.Instance().GetList(new DynamicCriteria(condition, typeof(DepartmentLookupList))) as DepartmentLookupList;
        }

        public static DepartmentLookupList GetDepartmentLookupList(int id)
		{
			// Filters on Department.ID, so the list holds at most the one matching department.
			var criteria = new SimpleCondition("Department.ID", Operator.Equal, id);
			var list = Session2.Instance().GetList(new DynamicCriteria(criteria, typeof(DepartmentLookupList))) as DepartmentLookupList;
			list.RegisterToChannel("Department");
			return list;
		}
        #endregion

        #region Data Access
        /// <summary>
        /// Gets the fields to select for the list.
        /// </summary>
        /// <returns></returns>
        protected override FieldCollection GetSelectFields()
        {
            return RODepartment.GetSelectProperties();
        }
        /// <summary>
        /// Create a new RODepartment object from the given reader.
        /// </summary>
        /// <param name="reader">The <see cref="SafeDataReader"/> currently being used.</param>
        /// <returns>A <see cref="BacchusReadOnlyBase"/> object.</returns>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return RODepartment.GetRODepartment(reader, textBased);
        }
        protected override string FetchContext
        {
            get
            {
                return "Department";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectDepartments";
            }
        }

        #region IRefeshable
        /// <summary>
        /// Only a Department becomes a refreshed entry; any other updated object gives null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is Department)
            {
                return RODepartment.NewRODepartment(updatedObject as Department);
            }
            else return null;
        }
        #endregion

        /// <summary>
        /// Returns an empty list not registered to any channel.
        /// </summary>
        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new DepartmentLookupList();
        }
        #endregion
    }
}
