using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using System.Diagnostics;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;
using OblaVo.Filters;

using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class ResolutionLookupList : BacchusLookupCollectionBase
    {
        #region Constructors

        private ResolutionLookupList()
        { }

        public ROResolution this[int index]
        {
            get { return this.List[index] as ROResolution; }
        }

        #endregion

        #region Factory / Creator Methods

        public static ResolutionLookupList NewResolutionLookupList()
        {
            ResolutionLookupList col = new ResolutionLookupList();
            col.RegisterToChannel("Resolution");
            return col;
        }

        public static ResolutionLookupList GetResolutionLookupList()
        {
            ResolutionLookupList list = Session2.Instance().GetList(new DefaultCriteria(typeof(ResolutionLookupList))) as ResolutionLookupList;
            list.RegisterToChannel("Resolution");
            return list;
        }

        public static ResolutionLookupList GetResolutionLookupList(Condition searchCondition)
        {
            ResolutionLookupList list = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(ResolutionLookupList))) as ResolutionLookupList;
#if DEBUG
            Debug.Assert(list != null, "ResolutionLookupList list is null!");
#endif
            list.RegisterToChannel("Resolution");
            return list;
        }

        #endregion

        #region CSLA Methods

        protected override FieldCollection GetSelectFields()
        {
            return ROResolution.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROResolution.GetROResolution(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                return "Resolution";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectResolutions";
            }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is Resolution)
                return ROResolution.NewROResolution(updatedObject as Resolution);
            else
                return null;
        }

        #endregion
    }
}
