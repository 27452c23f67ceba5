/*
 * Provides a read-only lookup collection of ROAuditUserDefinedField2 entries, fetched through the
 * shared session and registered on the AuditUserDefinedField2 channel. The base lookup class reads
 * the overrides to get the select fields, the stored procedure name and the fetch context, and to
 * turn each reader row into an entry. NewROFromRootObject lets the base turn an updated editable
 * AuditUserDefinedField2 into a matching read-only entry.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditUserDefinedField2LookupList : BacchusLookupCollectionBase
    {
        private AuditUserDefinedField2LookupList()
        { }

		public ROAuditUserDefinedField2 this[int index]
        {
			get { return List[index] as ROAuditUserDefinedField2; }
        }

        public static AuditUserDefinedField2LookupList NewAuditUserDefinedField2LookupList()
        {
            AuditUserDefinedField2LookupList list = new AuditUserDefinedField2LookupList();
            list.RegisterToChannel(typeof(AuditUserDefinedField2).Name);
            return list;
        }

        public static AuditUserDefinedField2LookupList GetAuditUserDefinedField2LookupList()
        {
            // Without a condition DefaultCriteria is used; the overload below switches to
            // DynamicCriteria when a condition is given.
            AuditUserDefinedField2LookupList list = CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(typeof(AuditUserDefinedField2LookupList))) as AuditUserDefinedField2LookupList;
            list.RegisterToChannel(typeof(AuditUserDefinedField2).Name);
            return list;
        }

		public static AuditUserDefinedField2LookupList GetAuditUserDefinedField2LookupList(Condition condition)
		{
			AuditUserDefinedField2LookupList list = CSLAUtils.Session.Session2.Instance().GetList(new DynamicCriteria(condition, typeof(AuditUserDefinedField2LookupList))) as AuditUserDefinedField2LookupList;
            list.RegisterToChannel(typeof(AuditUserDefinedField2).Name);
            return list;
		}

        protected override FieldCollection GetSelectFields()
		{
			return ROAuditUserDefinedField2.GetSelectProperties();
		}

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// The textBased flag is passed through unchanged to the read-only factory.
			return ROAuditUserDefinedField2.GetROAuditUserDefinedField2(reader, textBased);
		}

        protected override string FetchContext
        {
            get { return "AuditUserDefinedField2"; }
        }

        protected override string FetchSprocName
        {
			get { return "SelectAuditUserDefinedField2s"; }
        }
        
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Any other object type yields null, so only AuditUserDefinedField2 instances produce
            // a lookup entry.
            if (updatedObject is AuditUserDefinedField2)
                return ROAuditUserDefinedField2.NewROAuditUserDefinedField2((updatedObject) as AuditUserDefinedField2);
            else
                return null;

        }


    }

}
