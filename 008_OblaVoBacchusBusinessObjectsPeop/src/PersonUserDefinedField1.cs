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
    /// Summary description for PersonUserDefinedField1.
    /// </summary>
    [Serializable()]
    public class PersonUserDefinedField1 : ManagedListItemBase
    {
        /// <summary>
        /// Private constructor to enforce the creation of new instances through factory methods.
        /// </summary>
        private PersonUserDefinedField1(int ID)
            : base(ID, true)
        {
        }

        /// <summary>
        /// This parameterless constructor is used only when loading from a reader; the fetch then
        /// sets the ID.
        /// </summary>
        private PersonUserDefinedField1()
            : base(true)
        {
        }

        /// <summary>
        /// Factory method to create a new instance of a user defined field 1.
        /// </summary>
        /// <returns>A new instance of a user defined field 1.</returns>
        public static PersonUserDefinedField1 NewPersonUserDefinedField1()
        {
            // A new instance takes its ID from Session2.NewID, as opposed to the ID assigned when
            // it is loaded from the database.
            return new PersonUserDefinedField1(Session2.NewID);
        }

        /// <summary>
        /// Factory method to load an existing user defined field 1.
        /// </summary>
        /// <param name="id">ID of the user defined field 1.</param>
        /// <returns>User defined field 1 matching the given ID.</returns>
        public static PersonUserDefinedField1 GetPersonUserDefinedField1(int id)
        {
            // Loading goes through the session cache. The result is cast with "as" and is null if
            // the session returns another type.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(PersonUserDefinedField1))) as PersonUserDefinedField1;
        }

        /// <summary>
        /// Creates an instance of a user defined field 1 based on the provided safe data reader.
        /// </summary>
        /// <param name="reader">Contains all required data for the object.</param>
        /// <returns>An instance of user defined field 1.</returns>
        public static PersonUserDefinedField1 GetPersonUserDefinedField1(SafeDataReader reader)
        {
            PersonUserDefinedField1 userDefinedField1 = new PersonUserDefinedField1();
            // false selects index-based reading, so the reader's columns must come in the order
            // given by GetSelectProperties.
            userDefinedField1.Fetch(reader, false);
            return userDefinedField1;
        }

        public static FieldCollection GetSelectProperties()
        {
            // The type name is used as the table or alias prefix for the generated select fields.
            return GetSelectProperties(typeof(PersonUserDefinedField1).Name, true);
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.PersonUserDefinedField1; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Personnel; }
        }
    }
}
