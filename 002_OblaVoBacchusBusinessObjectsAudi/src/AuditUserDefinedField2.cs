/*
 * Defines the editable AuditUserDefinedField2 item, which is created only through static
 * factories. New items take a fresh ID from the session, stored items are loaded by ID through the
 * session, and the list builds items from reader rows. The item reports itself as the
 * AuditUserDefinedField2 securable type in the Configuration module.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable()]
	public class AuditUserDefinedField2 : ManagedListItemBase
	{



		#region Constructors
        /// <summary>
        /// Used only by the reader factory, which calls Fetch on the instance right after creating
        /// it.
        /// </summary>
        private AuditUserDefinedField2() :base(true) { }

		private AuditUserDefinedField2(int ID) : base (ID, true){ }

		#endregion

        #region Factory
        
        public static AuditUserDefinedField2 NewAuditUserDefinedField2()
        {
			// The ID comes from the session's NewID before any save.
			return new AuditUserDefinedField2(CSLAUtils.Session.Session2.NewID);
        }
        
		public static AuditUserDefinedField2 GetAuditUserDefinedField2(int ID)
        {
			return CSLAUtils.Session.Session2.Instance().GetObject(new DefaultCriteria(ID,typeof(AuditUserDefinedField2))) as AuditUserDefinedField2;
        }
        
		internal static AuditUserDefinedField2 GetAuditUserDefinedField2(SafeDataReader reader)
        {
			AuditUserDefinedField2 auditUserDefinedField2 = new AuditUserDefinedField2();
            auditUserDefinedField2.Fetch(reader,false);
            return auditUserDefinedField2;
        }

		public static FieldCollection GetSelectProperties() 
		{
			// The lookup is keyed by the type name, so renaming the class changes which field set
			// is requested.
			return GetSelectProperties(typeof(AuditUserDefinedField2).Name, true);
		}

		#endregion

        #region Overriden

		protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
		{
			get {return OblaVo.Bacchus.Security.Common.SecurableObjectType.AuditUserDefinedField2;}
		}   

		protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
		{
			get { return OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey.Configuration; }
		}
        

        #endregion

   



	}
}
