/*
 * Represents one item of the first user-defined audit field, as a managed list item in the Audits
 * module. A new item takes its ID from Session2.NewID. Stored items are loaded through the session
 * by ID, or built directly from a data reader row. Its select fields come from the shared base
 * helper, keyed by this type's name.
 */
using System;
using OblaVo.CommonStructures;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Summary description for AuditUserDefinedField1.
    /// </summary>
    [Serializable()]
    public class AuditUserDefinedField1 : ManagedListItemBase
    {
        #region Constructors

        /// <summary>
        /// The parameterless constructor is used only when filling the object from a reader row.
        /// </summary>
        private AuditUserDefinedField1() : base(true) { }
        private AuditUserDefinedField1(int ID) : base(ID, true) { }

        #endregion

        #region QueryBuilder methods

        /// <summary>
        /// The field list is keyed by the type name, so renaming the class changes which fields are
        /// requested.
        /// </summary>
        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            return ManagedListItemBase.GetSelectProperties(typeof(AuditUserDefinedField1).Name, true);
        }

        #endregion

        #region New, Get

        public static AuditUserDefinedField1 NewAuditUserDefinedField1()
        {
            return new AuditUserDefinedField1(Session2.NewID);
        }

        public static AuditUserDefinedField1 GetAuditUserDefinedField1(int ID)
        {
            // The session resolves the ID-based criteria and returns null through the "as" cast if
            // the result is not this type.
            return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(AuditUserDefinedField1))) as AuditUserDefinedField1;
        }

        internal static AuditUserDefinedField1 GetAuditUserDefinedField1(SafeDataReader reader)
        {
            AuditUserDefinedField1 result = new AuditUserDefinedField1();
            // The row is read with textBased set to false, the same flag that PopulateROObject
            // passes along in list fetches.
            result.Fetch(reader, false);
            return result;
        }
        #endregion
        #region Abstract members of base class

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.AuditUserDefinedField1; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Audits; }
        }

        #endregion

    }
}
