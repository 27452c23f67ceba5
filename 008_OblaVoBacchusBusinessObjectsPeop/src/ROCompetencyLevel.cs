/*
 * Wraps a CompetencyLevel as a ReferenceItem. Every constructor is private, so instances come only
 * from the static factories: from a data reader row, by copying another instance, or from a
 * CompetencyLevel object. GetSelectProperties returns the FieldCollection for the
 * 'CompetencyLevel' name.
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
	public class ROCompetencyLevel : ReferenceItem
	{
        #region Constructors
        /// <summary>
        /// Passes false to ReferenceItem, matching the flag GetSelectProperties passes for this
        /// type.
        /// </summary>
        private ROCompetencyLevel() : base (false) {}
        private ROCompetencyLevel(ROCompetencyLevel fromItem) : base (fromItem) {}
        private ROCompetencyLevel(CompetencyLevel fromItem) : base (fromItem) { }
        #endregion
        #region " Factory Methods "
        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("CompetencyLevel", false);
        }

        #endregion
        /// <summary>
        /// Builds an empty instance and lets the inherited Fetch fill it from the reader, passing
        /// textBased through unchanged.
        /// </summary>
        internal static ROCompetencyLevel GetROCompetencyLevel(SafeDataReader reader, bool textBased)
        {
            ROCompetencyLevel obj = new ROCompetencyLevel();
            obj.Fetch(reader, textBased);
            return obj;
        }

        internal static ROCompetencyLevel NewROCompetencyLevel(ROCompetencyLevel fromItem)
        {
            return new ROCompetencyLevel(fromItem);
        }

        /// <summary>
        /// The two overloads differ only in source type, and each calls the matching private
        /// constructor.
        /// </summary>
        internal static ROCompetencyLevel NewROCompetencyLevel(CompetencyLevel fromItem)
        {
            return new ROCompetencyLevel(fromItem);
        }
	}
}
