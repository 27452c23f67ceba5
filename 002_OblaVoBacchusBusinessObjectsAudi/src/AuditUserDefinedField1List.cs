/*
 * Holds editable AuditUserDefinedField1 items and loads them through the shared session. Every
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
    public class AuditUserDefinedField1List : ManagedListBase
    {
        /// <summary>
        /// Private so that callers must use the static factories, which also do the channel
        /// registration.
        /// </summary>
        private AuditUserDefinedField1List()
        { /* require use of factory method */ }

        public AuditUserDefinedField1 this[int index]
        {
            get { return this.List[index] as AuditUserDefinedField1; }
        }

        public void Add(AuditUserDefinedField1 auditUserDefinedField1)
        {
            base.Add(auditUserDefinedField1);
        }
        public void Remove(AuditUserDefinedField1 auditUserDefinedField1)
        {
            base.Remove(auditUserDefinedField1);
        }
        public bool Contains(AuditUserDefinedField1 item)
        {
            return (bool)base.Contains(item);
        }

        public static AuditUserDefinedField1List NewAuditUserDefinedField1List()
        {
            AuditUserDefinedField1List newList = new AuditUserDefinedField1List();
            newList.RegisterToChannel(typeof(AuditUserDefinedField1).Name);
            return newList;
        }

        public static AuditUserDefinedField1List GetAuditUserDefinedField1List()
        {
            // Passes a null condition, so the criteria carry no search filter of their own.
            return GetAuditUserDefinedField1List(null);
        }

        public static AuditUserDefinedField1List GetAuditUserDefinedField1List(Condition searchCondition)
        {
            // If the session returns anything other than this list type, the as cast gives null
            // and the registration call on the next line throws NullReferenceException.
            AuditUserDefinedField1List list = CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(AuditUserDefinedField1List))) as AuditUserDefinedField1List;
            list.RegisterToChannel(typeof(AuditUserDefinedField1).Name);
            return list;
        }

        public override ManagedListItemBase AddNew()
        {
            // Only delegates to the item factory; this method does not put the new item into the
            // list itself.
            return AuditUserDefinedField1.NewAuditUserDefinedField1();
        }


		protected override FieldCollection GetSelectFields()
		{
			return AuditUserDefinedField1.GetSelectProperties();
		}

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return AuditUserDefinedField1.GetAuditUserDefinedField1(reader);
		}
        
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through the public factory rather than the constructor, so lists the base class
            // creates are registered on the channel too.
            return NewAuditUserDefinedField1List();
        }
        

        protected override string GetFetchContext()
        {
            return "AuditUserDefinedField1";
        }


		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			return GetAuditUserDefinedField1List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}





		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// A parentID of -1 means no parent and selects rows whose parent ID path is null; any
			// other value, for example 7, becomes the condition parent ID path = 7.
			if (parentID == -1)
				return GetAuditUserDefinedField1List(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			return GetAuditUserDefinedField1List(new SimpleCondition(GetParentIDPath(), "=", parentID));
		}
	}
}
