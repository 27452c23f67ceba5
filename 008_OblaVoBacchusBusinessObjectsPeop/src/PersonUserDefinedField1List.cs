using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Summary description for PersonUserDefinedField1List.
    /// </summary>
    [Serializable()]
    public class PersonUserDefinedField1List : ManagedListBase
    {
        #region Construction

        /// <summary>
        /// Private constructor to enforce creation of new objects as a child object.
        /// </summary>
        private PersonUserDefinedField1List()
            : base()
        { }
        #endregion

        #region Accessors
        /// <summary>
        /// The cast uses "as", so an item of another type comes back as null.
        /// </summary>
        public new PersonUserDefinedField1 this[int index]
        {
            get { return List[index] as PersonUserDefinedField1; }
        }
        #endregion

        #region Add & Remove Functions
        /// <summary>
        /// Add a new personUserDefinedField1 to the collection
        /// </summary>
        /// <param name="user1">the new item to add</param>
        public void Add(PersonUserDefinedField1 user1)
        {
            base.Add(user1);
        }


        /// <summary>
        /// Remove an instance of a personUserDefinedField1
        /// </summary>
        /// <param name="user1">personUserDefinedField1 to remove</param>
        public void Remove(PersonUserDefinedField1 user1)
        {
            base.Remove(user1);
        }

        /// <summary>
        /// Determines whether the collection already contains a given user defined field 1.
        /// </summary>
        /// <param name="user1">User defined field 1 to check.</param>
        /// <returns>Returns true if the collection already contains the user defined field 1, otherwise false.</returns>
        public bool Contains(PersonUserDefinedField1 user1)
        {
            return base.Contains(user1);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Create a new collection.
        /// </summary>
        /// <returns>A reference to the newly created collection.</returns>
        public static PersonUserDefinedField1List NewPersonUserDefinedField1List()
        {
            PersonUserDefinedField1List userList = new PersonUserDefinedField1List();
            // Registering on the channel lets the list hear about changes to items of this kind
            // made elsewhere. The channel name must match the other PersonUserDefinedField1 lists.
            userList.RegisterToChannel("PersonUserDefinedField1");
            return userList;
        }

        /// <summary>
        /// Get a collection of all the user defined fields 1.
        /// </summary>
        /// <returns>A reference to the loaded collection.</returns>
        public static PersonUserDefinedField1List GetPersonUserDefinedField1List()
        {
            // A null condition means no filter, so every user defined field 1 is loaded.
            return GetPersonUserDefinedField1List(null);
        }

        /// <summary>
        /// Get a collection of all the user defined fields 1 satisfying a certain condition.
        /// </summary>
        /// <param name="searchCondition">Condition to satisfy for contained objects.</param>
        /// <returns>A reference to the loaded collection.</returns>
        public static PersonUserDefinedField1List GetPersonUserDefinedField1List(Condition searchCondition)
        {
            // The result is cast with "as". If the session returns another type, userList is null
            // and the next line throws.
            PersonUserDefinedField1List userList = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(PersonUserDefinedField1List))) as PersonUserDefinedField1List;
            userList.RegisterToChannel("PersonUserDefinedField1");
            return userList;
        }

        #endregion

        /// <summary>
        /// Create a new child object.
        /// </summary>
        /// <returns></returns>
        public override ManagedListItemBase AddNew()
        {
            // This creates a new item but does not add it to the list; the base class or the
            // caller adds it.
            return PersonUserDefinedField1.NewPersonUserDefinedField1();
        }

        protected override FieldCollection GetSelectFields()
        {
            return PersonUserDefinedField1.GetSelectProperties();
        }

        /// <summary>
        /// Create a new child object given a data reader.
        /// </summary>
        /// <param name="reader">Data reader to pass on to the new child.</param>
        /// <returns>A reference to the newly created object.</returns>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // Rows are read by index, so the select fields and this reader must stay in step.
            return PersonUserDefinedField1.GetPersonUserDefinedField1(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewPersonUserDefinedField1List();
        }

        protected override string GetFetchContext()
        {
            // This context must match the channel name and the FetchContext used by the lookup
            // list.
            return "PersonUserDefinedField1";
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Child items are matched by the parent ID path equalling the parent item's ID.
            return GetPersonUserDefinedField1List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // A parentID of -1 stands for having no parent and selects the top-level items, those
            // whose parent ID is NULL. A plain equality test would match nothing.
            if (parentID == -1)
            {
                return GetPersonUserDefinedField1List(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return GetPersonUserDefinedField1List(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
    }
}
