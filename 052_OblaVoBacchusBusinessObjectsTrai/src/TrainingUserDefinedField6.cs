/*
 * Managed list item for the sixth training user-defined field, bound to the Training module and
 * its own securable object type. New items take an ID from Session2.NewID. Existing ones are
 * loaded by ID through Session2, or built from a data reader row.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;


using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
    //db TrainingUserDefinedField6

    #region TrainingUserDefinedField6

    /// <summary>Root editable TrainingUserDefinedField6 business object</summary>
    [Serializable]
    public class TrainingUserDefinedField6 : ManagedListItemBase
    {
        #region Authorization

        /// <summary>
        /// Names the securable type this item presents to its base class.
        /// </summary>
        protected override SecurableObjectType ObjectType { get { return SecurableObjectType.TrainingUserDefinedField6; } }

        #endregion

        #region Bacchus ManagedListItemBase Overrides

        /// <summary>
        /// Places the item under the Training module.
        /// </summary>
        protected override ModuleKey Module { get { return ModuleKey.Training; } }
        #endregion

        #region Constructors

        // db TrainingUserDefinedField6
        private TrainingUserDefinedField6() : base(true) {}
        /// <summary>
        /// Used only by NewTrainingUserDefinedField6, which supplies the ID.
        /// </summary>
        private TrainingUserDefinedField6(int id) : base(id, true) {}

        #endregion

        #region Factory Methods
        public static TrainingUserDefinedField6 NewTrainingUserDefinedField6()
        {
            // The ID is assigned at creation, before any save.
            TrainingUserDefinedField6 returnValue = new TrainingUserDefinedField6(Session2.NewID);
            return returnValue;
        }
        public static TrainingUserDefinedField6 GetTrainingUserDefinedField6(int id)
        {
            // The cast uses as, so a result of another type gives null.
            TrainingUserDefinedField6 returnValue = OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new DefaultCriteria(id, typeof(TrainingUserDefinedField6))) as TrainingUserDefinedField6;
            return returnValue;
        }

        public static TrainingUserDefinedField6 GetTrainingUserDefinedField6(SafeDataReader reader)
        {
            TrainingUserDefinedField6 returnValue = new TrainingUserDefinedField6();
            // Fills the item from the current reader row. The false flag is passed through to the
            // base Fetch.
            returnValue.Fetch(reader, false);
            return returnValue;
        }
        public static FieldCollection GetSelectProperties()
        {
            // Builds the select fields from this class's type name.
            return ManagedListItemBase.GetSelectProperties(typeof(TrainingUserDefinedField6).Name, true);
        }
        #endregion

    }
    #endregion

}
