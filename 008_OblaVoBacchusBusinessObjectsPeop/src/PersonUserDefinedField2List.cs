/*
 * Provides a typed, serializable list of PersonUserDefinedField2 items on top of ManagedListBase.
 * The static factories either build an empty list or load one through Session2 with a
 * DefaultCriteria. Each list they return is registered to the "PersonUserDefinedField2" channel
 * before it is handed out. The protected overrides give the base class what it needs: how to
 * create an item, which fields to select, how to build an item from a reader, and how to load the
 * children of a given parent.
 */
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
    /// Summary description for PersonUserDefinedField2List.
    /// </summary>
    [Serializable()]
    public class PersonUserDefinedField2List : ManagedListBase
    {
        #region Construction

        private PersonUserDefinedField2List()
            : base()
        { }

        #endregion

        #region Accessors
        public new PersonUserDefinedField2 this[int index]
        {
            // Uses an as cast, so an entry that is not a PersonUserDefinedField2 comes back as
            // null instead of throwing.
            get { return List[index] as PersonUserDefinedField2; }
        }
        #endregion

        #region Add & Remove Functions
        public void Add(PersonUserDefinedField2 user2)
        {
            base.Add(user2);
        }

        public void Remove(PersonUserDefinedField2 user2)
        {
            base.Remove(user2);
        }

        public bool Contains(PersonUserDefinedField2 user2)
        {
            return base.Contains(user2);
        }
        #endregion

        #region Factory Methods

        public static PersonUserDefinedField2List NewPersonUserDefinedField2List()
        {
            PersonUserDefinedField2List user2List = new PersonUserDefinedField2List();
            user2List.RegisterToChannel("PersonUserDefinedField2");
            return user2List;
        }

        public static PersonUserDefinedField2List GetPersonUserDefinedField2List()
        {
            // Passes a null condition to the overload, which forwards it unchanged into the
            // DefaultCriteria.
            return GetPersonUserDefinedField2List(null);
        }

        public static PersonUserDefinedField2List GetPersonUserDefinedField2List(Condition searchCondition)
        {
            PersonUserDefinedField2List user2List = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(PersonUserDefinedField2List))) as PersonUserDefinedField2List;
            user2List.RegisterToChannel("PersonUserDefinedField2");
            return user2List;
        }

        #endregion
        public override ManagedListItemBase AddNew()
        {
            // Only creates the item, with a fresh Session2.NewID; it is not added to this list
            // here.
            return PersonUserDefinedField2.NewPersonUserDefinedField2();
        }

        protected override FieldCollection GetSelectFields()
        {
            return PersonUserDefinedField2.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return PersonUserDefinedField2.GetPersonUserDefinedField2(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through the public factory so the fresh list is channel-registered like any
            // other list from this class.
            return NewPersonUserDefinedField2List();
        }

        protected override string GetFetchContext()
        {
            return "PersonUserDefinedField2";
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetPersonUserDefinedField2List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // A parent ID of -1 stands for no parent, so the query matches rows whose parent ID
            // path is null instead of comparing against -1.
            if (parentID == -1)
            {
                return GetPersonUserDefinedField2List(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return GetPersonUserDefinedField2List(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
    }
}
