/*
 * Provides a read-only lookup collection of ROAuditUserDefinedField1 entries, fetched through the
 * shared session and registered on the AuditUserDefinedField1 channel. The base lookup class reads
 * the overrides to get the select fields, the stored procedure name and the fetch context, and to
 * turn each reader row into an entry. NewROFromRootObject lets the base turn an updated editable
 * AuditUserDefinedField1 into a matching read-only entry.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditUserDefinedField1LookupList : BacchusLookupCollectionBase
    {
        private AuditUserDefinedField1LookupList()
        { }

		public ROAuditUserDefinedField1 this[int index]
        {
			get { return List[index] as ROAuditUserDefinedField1; }
        }

        public static AuditUserDefinedField1LookupList NewAuditUserDefinedField1LookupList()
        {
            AuditUserDefinedField1LookupList list = new AuditUserDefinedField1LookupList();
            list.RegisterToChannel(typeof(AuditUserDefinedField1).Name);
            return list;
        }

        public static AuditUserDefinedField1LookupList GetAuditUserDefinedField1LookupList()
        {
            // Without a condition DefaultCriteria is used; the overload below switches to
            // DynamicCriteria when a condition is given.
            AuditUserDefinedField1LookupList list = CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(typeof(AuditUserDefinedField1LookupList))) as AuditUserDefinedField1LookupList;
            list.RegisterToChannel(typeof(AuditUserDefinedField1).Name);
            return list;
        }

		public static AuditUserDefinedField1LookupList GetAuditUserDefinedField1LookupList(Condition condition)
		{
			AuditUserDefinedField1LookupList list = CSLAUtils.Session.Session2.Instance().GetList(new DynamicCriteria(condition, typeof(AuditUserDefinedField1LookupList))) as AuditUserDefinedField1LookupList;
            list.RegisterToChannel(typeof(AuditUserDefinedField1).Name);
            return list;
		}

        protected override FieldCollection GetSelectFields()
		{
			return ROAuditUserDefinedField1.GetSelectProperties();
		}

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// The textBased flag is passed through unchanged to the read-only factory.
			return ROAuditUserDefinedField1.GetROAuditUserDefinedField1(reader, textBased);
		}

        protected override string FetchContext
        {
            get { return "AuditUserDefinedField1"; }
        }

        protected override string FetchSprocName
        {
			get { return "SelectAuditUserDefinedField1s"; }
        }
        
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Any other object type yields null, so only AuditUserDefinedField1 instances produce
            // a lookup entry.
            if (updatedObject is AuditUserDefinedField1)
                return ROAuditUserDefinedField1.NewROAuditUserDefinedField1((updatedObject) as AuditUserDefinedField1);
            else
                return null;

        }


    }

}
