using System;
using System.Collections;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Business List with instances of <see cref="Department"/>. 
    /// </summary>
    [Serializable()]
    public class DepartmentsList : ManagedListBase
    {
        #region Business Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DepartmentsList"/> class.
        /// </summary>
        private DepartmentsList()
        { }
        
        /// <summary>
        /// Gets a <see cref="Department"/> from a specified index in the list object
        /// </summary>
        /// <param name="index">the index value</param>
        public Department this[int index]
        {
            get{return (Department) List[index];}   
        }

        /// <summary>
        /// Adds an item to the internal list object. 
        /// </summary>
        public void Add(Department department)
        {
            base.Add(department);
        }
	
        /// <summary>
        /// Tries to find a <see cref="Department"/> from the the list by a path
        /// </summary>
        public Department DepartmentByPath(string fullName, bool matchCase)
        {
            // With matchCase the exact comparison is used; otherwise both sides are lowered, so a
            // null FullName or fullName throws.
            foreach (Department department in List)
            {
                if (department.FullName == fullName || (!matchCase && department.FullName.ToLower() == fullName.ToLower()))
                    return department;
            }
            return null;
        }

        /// <summary>
        /// Removes the <see cref="Department"/> from the list
        /// </summary>       
        public void Remove(Department department)
        {
            base.Remove(department);
        }

        /// <summary>
        /// Overload for the Contains method
        /// </summary>
        /// <param name="fullName">the fullname to look for</param>
        /// <param name="matchCase">indicates whether to look on it case-sensitive</param>
        public bool Contains(string fullName, bool matchCase)
        {
            return DepartmentByPath(fullName, matchCase) != null;
        }

        /// <summary>
        /// Overload for the Contains method
        /// </summary>
        /// <param name="item">the item to look for</param>
        public bool Contains (Department item)
        {
            return base.Contains(item);
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Initializes a new instance of read/write <see cref="DepartmentsList"/> list.
        /// </summary>
        public static DepartmentsList NewDepartmentsList()
        {
            DepartmentsList list = new DepartmentsList();
            // Both factories register the list on the "Department" channel, so lists built either
            // way are handled alike.
            list.RegisterToChannel("Department");
            return list; 
        }

        /// <summary>
        /// Gets an instance of read/write <see cref="DepartmentsList"/> list.
        /// </summary>
        public static DepartmentsList GetDepartmentsList ()
        {
            // A null condition loads the list without a filter.
            return GetDepartmentsList(null);
        }

        /// <summary>
        /// Gets an instance of read/write <see cref="DepartmentsList"/> list.
        /// </summary>
        public static DepartmentsList GetDepartmentsList (Condition condition)
        {
            // If the session returns another type the cast gives null and RegisterToChannel
            // throws.
            DepartmentsList list = Session2.Instance().GetList(
                new DefaultCriteria(condition, typeof(DepartmentsList))) as DepartmentsList;    
            list.RegisterToChannel("Department");
            return list;
        }
        #endregion

        #region override methods

        /// <summary>
        /// Creates a new <see cref="Department"/> item for this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return Department.NewDepartment();
        }

        /// <summary>
        /// Returns the <see cref="FieldCollection"/> corresponding to the current list object
        /// </summary>
        /// <returns>a <see cref="FieldCollection"/> with the names of the fields associated with this list</returns>
        protected override FieldCollection GetSelectFields()
        {
            return Department.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return Department.GetDepartment(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewDepartmentsList();
        }

        protected override string GetFetchContext()
        {
            return "Department";
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Loads the direct children of the item by comparing the parent ID path with its ID.
            return GetDepartmentsList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // A parent ID of -1 stands for the top of the tree, so the top-level departments are
            // those whose parent ID is null.
            if (parentID == -1)
                return GetDepartmentsList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            else
                return GetDepartmentsList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }

        #endregion
    }
}
