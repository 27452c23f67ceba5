/*
 * Gives PersonReviewType a ReferenceItem form that can be built only through its static factories,
 * because every constructor is private. GetROPersonReviewType fills a fresh instance from a reader
 * row. The NewROPersonReviewType overloads copy either another ROPersonReviewType or a
 * PersonReviewType. GetSelectProperties returns the FieldCollection for the 'PersonReviewType'
 * name.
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
	public class ROPersonReviewType : ReferenceItem
	{
        #region Constructors
        /// <summary>
        /// Unlike the competency types, this passes true to ReferenceItem, matching the true that
        /// GetSelectProperties passes for this type.
        /// </summary>
        private ROPersonReviewType() : base (true) {}
        private ROPersonReviewType(ROPersonReviewType fromItem) : base (fromItem) {}
        private ROPersonReviewType(PersonReviewType fromItem) : base (fromItem) { }
        #endregion
        #region " Factory Methods "
        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("PersonReviewType", true);
        }

        #endregion
        /// <summary>
        /// The inherited Fetch fills the new instance from the reader, receiving textBased as
        /// given.
        /// </summary>
        internal static ROPersonReviewType GetROPersonReviewType(SafeDataReader reader, bool textBased)
        {
            ROPersonReviewType obj = new ROPersonReviewType();
            obj.Fetch(reader, textBased);
            return obj;
        }

        internal static ROPersonReviewType NewROPersonReviewType(ROPersonReviewType fromItem)
        {
            return new ROPersonReviewType(fromItem);
        }

        /// <summary>
        /// This overload builds from the editable PersonReviewType through its own private
        /// constructor.
        /// </summary>
        internal static ROPersonReviewType NewROPersonReviewType(PersonReviewType fromItem)
        {
            return new ROPersonReviewType(fromItem);
        }
	}
}
