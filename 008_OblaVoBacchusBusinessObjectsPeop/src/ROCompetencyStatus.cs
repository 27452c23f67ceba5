/*
 * Gives CompetencyStatus a ReferenceItem form whose instances come only from the static factories,
 * since all three constructors are private. One factory fills a fresh instance from a reader row;
 * the others copy an existing ROCompetencyStatus or a CompetencyStatus. GetSelectProperties hands
 * back the FieldCollection for the 'CompetencyStatus' name.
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
    public class ROCompetencyStatus : ReferenceItem
    {
        #region Constructors
        /// <summary>
        /// The false given to ReferenceItem matches the flag GetSelectProperties passes for this
        /// type.
        /// </summary>
        private ROCompetencyStatus() : base(false) { }
        private ROCompetencyStatus(ROCompetencyStatus fromItem) : base(fromItem) { }
        private ROCompetencyStatus(CompetencyStatus fromItem) : base (fromItem) { }
        #endregion
        #region " Factory Methods "
        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("CompetencyStatus", false);
        }

        #endregion
        /// <summary>
        /// The inherited Fetch fills the new instance from the reader, with textBased passed
        /// through unchanged.
        /// </summary>
        internal static ROCompetencyStatus GetROCompetencyStatus(SafeDataReader reader, bool textBased)
        {
            ROCompetencyStatus obj = new ROCompetencyStatus();
            obj.Fetch(reader, textBased);
            return obj;
        }
        internal static ROCompetencyStatus NewROCompetencyStatus(ROCompetencyStatus fromItem)
        {
            return new ROCompetencyStatus(fromItem);
        }
        /// <summary>
        /// The overloads differ only in source type, and both call the matching private
        /// constructor.
        /// </summary>
        internal static ROCompetencyStatus NewROCompetencyStatus(CompetencyStatus fromItem)
        {
            return new ROCompetencyStatus(fromItem);
        }
    }
}
