/*
 * Holds editable AuditUserDefinedField2 items and loads them through the shared session. Every
 * factory that returns a list, new or fetched, registers it on the channel named after the item
 * type first. The base class calls the protected overrides to get the fields to select, to turn a
 * reader row into an item, to make a fresh empty list and to fetch the children of a parent,
 * either by reference item or by numeric parent ID.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
    public class AuditUserDefinedField2List : ManagedListBase
    {
        /// <summary>
        /// Private so that callers must use the static factories, which also do the channel
        /// registration.
        /// </summary>
        private AuditUserDefinedField2List()
        { /* require use of factory method */ }

        public AuditUserDefinedField2 this[int index]
        {
            get { return this.List[index] as AuditUserDefinedField2; }
        }

        public void Add(AuditUserDefinedField2 auditUserDefinedField2)
        {
            base.Add(auditUserDefinedField2);
        }
        public void Remove(AuditUserDefinedField2 auditUserDefinedField2)
        {
            base.Remove(auditUserDefinedField2);
        }
        public bool Contains(AuditUserDefinedField2 item)
        {
            return (bool)base.Contains(item);
        }

        public static AuditUserDefinedField2List NewAuditUserDefinedField2List()
        {
            AuditUserDefinedField2List newList = new AuditUserDefinedField2List();
            newList.RegisterToChannel(typeof(AuditUserDefinedField2).Name);
            return newList;
        }

        public static AuditUserDefinedField2List GetAuditUserDefinedField2List()
        {
            // Passes a null condition, so the criteria carry no search filter of their own.
            return GetAuditUserDefinedField2List(null);
        }

        public static AuditUserDefinedField2List GetAuditUserDefinedField2List(Condition searchCondition)
        {
            // If the session returns anything other than this list type, the as cast gives null
            // and the registration call on the next line throws NullReferenceException.
            AuditUserDefinedField2List list = CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(AuditUserDefinedField2List))) as AuditUserDefinedField2List;
            list.RegisterToChannel(typeof(AuditUserDefinedField2).Name);
            return list;
        }

        public override ManagedListItemBase AddNew()
        {
            // Returns a new item with a session-issued ID; this method does not put it into the
            // list itself.
            return AuditUserDefinedField2.NewAuditUserDefinedField2();
        }


		protected override FieldCollection GetSelectFields()
		{
			return AuditUserDefinedField2.GetSelectProperties();
		}

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return AuditUserDefinedField2.GetAuditUserDefinedField2(reader);
		}
        
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through the public factory rather than the constructor, so lists the base class
            // creates are registered on the channel too.
            return NewAuditUserDefinedField2List();
        }
        

        protected override string GetFetchContext()
        {
            return "AuditUserDefinedField2";
        }


		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			return GetAuditUserDefinedField2List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}





		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// A parentID of -1 means no parent and selects rows whose parent ID path is null; any
			// other value, for example 7, becomes the condition parent ID path = 7.
			if (parentID == -1)
				return GetAuditUserDefinedField2List(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			return GetAuditUserDefinedField2List(new SimpleCondition(GetParentIDPath(), "=", parentID));
		}
	}
}
