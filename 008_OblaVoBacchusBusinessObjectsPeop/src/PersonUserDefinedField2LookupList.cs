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
	/// Summary description for PersonUserDefinedField2LookupList.
	/// </summary>
	[Serializable()]
	public class PersonUserDefinedField2LookupList : BacchusLookupCollectionBase
	{

		#region Factory Methods

		/// <summary>
		/// Create a new read-only collection.
		/// </summary>
		/// <returns>A reference to the newly created collection.</returns>
		public static PersonUserDefinedField2LookupList NewPersonUserDefinedField2LookupList()
		{
            PersonUserDefinedField2LookupList lookupList = new PersonUserDefinedField2LookupList();
            // The channel name is shared with PersonUserDefinedField2List so the two stay in sync.
            lookupList.RegisterToChannel("PersonUserDefinedField2");
            return lookupList;
		}

		/// <summary>
		/// Get a collection of all the user defined fields 2.
		/// </summary>
		/// <returns>A reference to the loaded collection.</returns>
        public static PersonUserDefinedField2LookupList GetPersonUserDefinedField2LookupList()
		{
            // Without a condition every item is loaded; the "as" cast gives null on a type
            // mismatch.
            PersonUserDefinedField2LookupList lookupList = Session2.Instance().GetList(new DefaultCriteria(typeof(PersonUserDefinedField2LookupList))) as PersonUserDefinedField2LookupList;
            lookupList.RegisterToChannel("PersonUserDefinedField2");
            return lookupList;
		}

		/// <summary>
		/// Get a collection of all the user defined fields 2 satisfying a certain condition.
		/// </summary>
		/// <param name="condition">Condition to satisfy for contained objects.</param>
		/// <returns>A reference to the loaded collection.</returns>
        public static PersonUserDefinedField2LookupList GetPersonUserDefinedField2LookupList(Condition condition)
		{
            // With a condition, DynamicCriteria is used.
            PersonUserDefinedField2LookupList lookupList = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(PersonUserDefinedField2LookupList))) as PersonUserDefinedField2LookupList;
            lookupList.RegisterToChannel("PersonUserDefinedField2");
            return lookupList;
        }
		#endregion

        protected override FieldCollection GetSelectFields()
        {
            return ROPersonUserDefinedField2.GetSelectProperties();
        }

		#region Construction

		/// <summary>
		/// Private constructor to prevent creation of a new list.
		/// </summary>
        private PersonUserDefinedField2LookupList() 
		{}
		#endregion

		#region Accessors
		public new ROPersonUserDefinedField2 this[int index]
		{
            get { return List[index] as ROPersonUserDefinedField2; }
		}
		#endregion

        #region ReadOnlyCollection overrides
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased selects reading columns by name rather than by position.
            return ROPersonUserDefinedField2.GetROPersonUserDefinedField2(reader, textBased);
        }
        #endregion

        #region BacchusReadOnlyCollectionBase Overrides

        protected override string FetchContext
        {
            get { return "PersonUserDefinedField2"; }
        }

        protected override string FetchSprocName
        {
            // This names the stored procedure that loads the whole lookup list.
            get { return "SelectPersonUserDefinedField2s"; }
        }

        #endregion

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            // Objects of any other type give null, and nothing is added to the lookup.
            if (quickAddedObject is PersonUserDefinedField2)
            {
                return ROPersonUserDefinedField2.NewROPersonUserDefinedField2(quickAddedObject as PersonUserDefinedField2);
            }
            return null;
        }
    }
}
