/*
 * Managed list item for the fifth training user-defined field, bound to the Training module and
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
    //db TrainingUserDefinedField5

    #region TrainingUserDefinedField5

    /// <summary>Root editable TrainingUserDefinedField5 business object</summary>
    [Serializable]
    public class TrainingUserDefinedField5 : ManagedListItemBase
    {
        #region Authorization

        /// <summary>
        /// Names the securable type this item presents to its base class.
        /// </summary>
        protected override SecurableObjectType ObjectType { get { return SecurableObjectType.TrainingUserDefinedField5; } }

        #endregion

        #region Bacchus ManagedListItemBase Overrides

        /// <summary>
        /// Places the item under the Training module.
        /// </summary>
        protected override ModuleKey Module { get { return ModuleKey.Training; } }
        #endregion

        #region Constructors

        // db TrainingUserDefinedField5
        private TrainingUserDefinedField5() : base(true) {}
        /// <summary>
        /// Used only by NewTrainingUserDefinedField5, which supplies the ID.
        /// </summary>
        private TrainingUserDefinedField5(int id) : base(id, true) {}

        #endregion

        #region Factory Methods
        public static TrainingUserDefinedField5 NewTrainingUserDefinedField5()
        {
            // The ID is assigned at creation, before any save.
            TrainingUserDefinedField5 returnValue = new TrainingUserDefinedField5(Session2.NewID);
            return returnValue;
        }
        public static TrainingUserDefinedField5 GetTrainingUserDefinedField5(int id)
        {
            // The cast uses as, so a result of another type gives null.
            TrainingUserDefinedField5 returnValue = OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new DefaultCriteria(id, typeof(TrainingUserDefinedField5))) as TrainingUserDefinedField5;
            return returnValue;
        }

        public static TrainingUserDefinedField5 GetTrainingUserDefinedField5(SafeDataReader reader)
        {
            TrainingUserDefinedField5 returnValue = new TrainingUserDefinedField5();
            // Fills the item from the current reader row. The false flag is passed through to the
            // base Fetch.
            returnValue.Fetch(reader, false);
            return returnValue;
        }
        public static FieldCollection GetSelectProperties()
        {
            // Builds the select fields from this class's type name.
            return ManagedListItemBase.GetSelectProperties(typeof(TrainingUserDefinedField5).Name, true);
        }
        #endregion

    }
    #endregion

}
