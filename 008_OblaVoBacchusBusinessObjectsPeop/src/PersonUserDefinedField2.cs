using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Summary description for PersonUserDefinedField2.
    /// </summary>
    [Serializable()]
    public class PersonUserDefinedField2 : ManagedListItemBase
    {
        /// <summary>
        /// Private constructor to enforce the creation of new instances through factory methods.
        /// </summary>
        private PersonUserDefinedField2(int ID)
            : base(ID, true)
        {
        }

        /// <summary>
        /// This parameterless constructor is used only when loading from a reader; the fetch then
        /// sets the ID.
        /// </summary>
        private PersonUserDefinedField2()
            : base(true)
        {
        }

        /// <summary>
        /// Factory method to create a new instance of a user defined field 2.
        /// </summary>
        /// <returns>A new instance of a user defined field 2.</returns>
        public static PersonUserDefinedField2 NewPersonUserDefinedField2()
        {
            // A new instance takes its ID from Session2.NewID.
            return new PersonUserDefinedField2(Session2.NewID);
        }

        /// <summary>
        /// Factory method to load an existing user defined field 2.
        /// </summary>
        /// <param name="id">ID of the user defined field 2.</param>
        /// <returns>User defined field 2 matching the given ID.</returns>
        public static PersonUserDefinedField2 GetPersonUserDefinedField2(int id)
        {
            // Loading goes through the session cache. The result is cast with "as" and is null on
            // a type mismatch.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(PersonUserDefinedField2))) as PersonUserDefinedField2;
        }

        /// <summary>
        /// Creates an instance of a user defined field 2 based on the provided safe data reader.
        /// </summary>
        /// <param name="reader">Contains all required data for the object.</param>
        /// <returns>An instance of user defined field 2.</returns>
        public static PersonUserDefinedField2 GetPersonUserDefinedField2(SafeDataReader reader)
        {
            PersonUserDefinedField2 userDefinedField2 = new PersonUserDefinedField2();
            // false selects index-based reading, so the column order must match
            // GetSelectProperties.
            userDefinedField2.Fetch(reader, false);
            return userDefinedField2;
        }

        public static FieldCollection GetSelectProperties()
        {
            // The type name is used as the prefix for the generated select fields.
            return GetSelectProperties(typeof(PersonUserDefinedField2).Name, true);
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.PersonUserDefinedField2; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Personnel; }
        }
    }
}
