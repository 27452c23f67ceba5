using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using System.Diagnostics;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.Security.Common;


using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;
using OblaVo.Filters;

using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentUserDefinedField2sList : ManagedListBase
    {

        #region Constructors

        private IncidentUserDefinedField2sList()
        { /* require use of factory methods */ }

        public IncidentUserDefinedField2 this[int index]
        {
            get { return List[index] as IncidentUserDefinedField2; }
        }

        public void Add(IncidentUserDefinedField2 item)
        {
            base.Add(item);
        }

        public void Remove(IncidentUserDefinedField2 item)
        {
            base.Remove(item);
        }

        public bool Contains(IncidentUserDefinedField2 item)
        {
            return base.Contains(item);
        }

        #endregion Constructors

        #region Factory / Creator Methods

        public static IncidentUserDefinedField2sList NewIncidentUserDefinedField2sList()
        {
            IncidentUserDefinedField2sList col = new IncidentUserDefinedField2sList();
            col.RegisterToChannel("IncidentUserDefinedField2");
            return col;
        }

        public static IncidentUserDefinedField2sList GetIncidentUserDefinedField2sList()
        {
            return GetIncidentUserDefinedField2sList(null);
        }

        public static IncidentUserDefinedField2sList GetIncidentUserDefinedField2sList(Condition searchCondition)
        {
            IncidentUserDefinedField2sList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(IncidentUserDefinedField2sList))) as IncidentUserDefinedField2sList;
#if DEBUG
            Debug.Assert(list != null, "IncidentUserDefinedField2sList.GetIncidentUserDefinedField2sList(): list is nothing.");

            foreach (BacchusBusinessBase bbBase in list)
            {
                if ((bbBase is IncidentUserDefinedField2) == false)
                {
                    Debug.Assert(false, "IncidentUserDefinedField2sList.GetIncidentUserDefinedField2sList(): bbBase is not IncidentUserDefinedField2 but is " + bbBase.GetType().ToString());
                }
            }
#endif
            list.RegisterToChannel("IncidentUserDefinedField2");
            return list;
        }

        #endregion Factory / Creator Methods

        #region Overriden abstract methods

        public override ManagedListItemBase AddNew()
        {
            return IncidentUserDefinedField2.NewIncidentUserDefinedField2();
        }

        protected override FieldCollection GetSelectFields()
        {
            return IncidentUserDefinedField2.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return IncidentUserDefinedField2.GetIncidentUserDefinedField2(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewIncidentUserDefinedField2sList();
        }

        protected override string GetFetchContext()
        {
            return "IncidentUserDefinedField2";
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            Condition filter = new SimpleCondition(GetParentIDPath(), Operator.EqualTo, parentItem.ID);
            return GetIncidentUserDefinedField2sList(filter);
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            if (parentID == -1)
                return GetIncidentUserDefinedField2sList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            else
                return GetIncidentUserDefinedField2sList(new SimpleCondition(GetParentIDPath(), Operator.EqualTo, parentID));
        }
        #endregion Overriden abstract methods
    }
}
