/*
 * Editable resolution item for the Incidents module, secured as the Resolution object type. New
 * instances take a fresh session ID, single items load through Session2 by ID, and list rows are
 * read through the reader factory; the select fields use the class name as their alias.
 */
using System;
using CSLA;
using CSLA.Data;
using System.Reflection;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class Resolution : ManagedListItemBase
    {
        #region ObjectAuthorization

        protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.Resolution; }
        }

        #endregion

        #region Properties

        protected override ModuleKey Module
        {
            get { return ModuleKey.Incidents; }
        }

        #endregion
        #region Constructor

        private Resolution()
            : base(true)
        { /* Require use of Factory methods */ 
        }

        private Resolution(int ID)
            : base(ID, true)
        {
        }

        #endregion
        #region Factory / Creator Methods

        public static Resolution NewResolution()
        {
            // The constructor that takes an ID is used for new items; the parameterless one serves
            // loading from a reader.
            return new Resolution(Session2.NewID);
        }

        public static Resolution GetResolution(int id)
        {
            // The as cast gives null when the session returns anything other than a Resolution.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(Resolution))) as Resolution;
        }

        internal static Resolution GetResolution(SafeDataReader reader)
        {
            Resolution temp = new Resolution();
            temp.Fetch(reader, false);
            return temp;
        }

        #endregion

        #region Query Optimisation Select Code

        public static FieldCollection GetSelectProperties()
        {
            // typeof(Resolution).Name gives "Resolution", so renaming the class changes the alias.
            return GetSelectProperties(typeof(Resolution).Name, true);
        }

        #endregion
    }
}
