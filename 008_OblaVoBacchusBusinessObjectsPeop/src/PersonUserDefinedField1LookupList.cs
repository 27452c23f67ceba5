using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Summary description for PersonUserDefinedField1LookupList.
    /// </summary>
    [Serializable()]
    public class PersonUserDefinedField1LookupList : BacchusLookupCollectionBase
    {
        #region Construction

        /// <summary>
        /// Private constructor to prevent creation of a new list.
        /// </summary>
        private PersonUserDefinedField1LookupList() 
        { }
        #endregion

        #region Accessors
        /// <summary>
        /// The lookup list holds read-only ROPersonUserDefinedField1 items, not the editable type.
        /// </summary>
        public new ROPersonUserDefinedField1 this[int index]
        {
            get { return List[index] as ROPersonUserDefinedField1; }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Create a new read-only collection.
        /// </summary>
        /// <returns>A reference to the newly created collection.</returns>
        public static PersonUserDefinedField1LookupList NewPersonUserDefinedField1LookupList()
        {
            PersonUserDefinedField1LookupList lookupList = new PersonUserDefinedField1LookupList();
            // The channel name is shared with PersonUserDefinedField1List so the two stay in sync.
            lookupList.RegisterToChannel("PersonUserDefinedField1");
            return lookupList;
        }

        /// <summary>
        /// Get a collection of all the user defined fields 1.
        /// </summary>
        /// <returns>A reference to the loaded collection.</returns>
        public static PersonUserDefinedField1LookupList GetPersonUserDefinedField1LookupList()
        {
            // Without a condition, DefaultCriteria loads every item. The "as" cast gives null on a
            // type mismatch, and the next line then throws.
            PersonUserDefinedField1LookupList lookupList = Session2.Instance().GetList(new DefaultCriteria(typeof(PersonUserDefinedField1LookupList))) as PersonUserDefinedField1LookupList;
            lookupList.RegisterToChannel("PersonUserDefinedField1");
            return lookupList;
        }

        /// <summary>
        /// Get a collection of all the user defined fields 1 satisfying a certain condition.
        /// </summary>
        /// <param name="condition">Condition to satisfy for contained objects.</param>
        /// <returns>A reference to the loaded collection.</returns>
        public static PersonUserDefinedField1LookupList GetPersonUserDefinedField1LookupList(Condition condition)
        {
            // With a condition, DynamicCriteria is used in place of DefaultCriteria.
            PersonUserDefinedField1LookupList lookupList = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(PersonUserDefinedField1LookupList))) as PersonUserDefinedField1LookupList;
            lookupList.RegisterToChannel("PersonUserDefinedField1");
            return lookupList;
        }
        #endregion

        protected override FieldCollection GetSelectFields()
        {
            return ROPersonUserDefinedField1.GetSelectProperties();
        }

        #region ReadOnlyCollection overrides
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased selects reading columns by name rather than by position.
            return ROPersonUserDefinedField1.GetROPersonUserDefinedField1(reader, textBased);
        }
        #endregion

        #region BacchusReadOnlyCollectionBase Overrides

        protected override string FetchContext
        {
            get { return "PersonUserDefinedField1"; }
        }

        protected override string FetchSprocName
        {
            // This names the stored procedure that loads the whole lookup list.
            get { return "SelectPersonUserDefinedField1s"; }
        }

        #endregion

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            // A quick-added object of any other type gives null, and the lookup is not extended.
            if (quickAddedObject is PersonUserDefinedField1)
            {
                return ROPersonUserDefinedField1.NewROPersonUserDefinedField1(quickAddedObject as PersonUserDefinedField1);
            }
            return null;
        }
    }
}
