/*
 * Wraps a PersonUserDefinedField1 as a ReferenceItem and adds CalculatedPath over the inherited
 * full name. The constructors are private, so instances come from two factories.
 * GetROPersonUserDefinedField1 fills a new instance from a reader row.
 * NewROPersonUserDefinedField1 builds one from a PersonUserDefinedField1. GetSelectProperties
 * returns the FieldCollection for the 'PersonUserDefinedField1' name.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using CSLA;
using CSLA.Data;
using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects;
using System.Data.SqlClient;
using OblaVo.Bacchus.ServiceClient;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
	public class ROPersonUserDefinedField1 : ReferenceItem
	{
        #region Constructors
        /// <summary>
        /// Passes true to ReferenceItem, matching the flag GetSelectProperties passes for this
        /// type.
        /// </summary>
        private ROPersonUserDefinedField1() : base (true) {}
        private ROPersonUserDefinedField1(ROPersonUserDefinedField1 fromItem) : base (fromItem) {}
        private ROPersonUserDefinedField1(PersonUserDefinedField1 fromItem) : base (fromItem) { }
        #endregion

        /// <summary>
        /// Returns the inherited mFullName as it stands; nothing is computed here despite the name.
        /// </summary>
        public string CalculatedPath
        {
            get { return this.mFullName; }
        }

        #region " Factory Methods "

        /// <summary>
        /// The inherited Fetch fills the new instance from the reader, receiving textBased
        /// unchanged.
        /// </summary>
        internal static ROPersonUserDefinedField1 GetROPersonUserDefinedField1(SafeDataReader reader, bool textBased)
        {
            ROPersonUserDefinedField1 obj = new ROPersonUserDefinedField1();
            obj.Fetch(reader, textBased);
            return obj;
        }

        internal static ROPersonUserDefinedField1 NewROPersonUserDefinedField1(PersonUserDefinedField1 userDefinedField1)
        {
           return new ROPersonUserDefinedField1(userDefinedField1);
        }
        #endregion
        #region " Fetch methods to go in here as needed "

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("PersonUserDefinedField1", true);
        }

        #endregion
	}
}
