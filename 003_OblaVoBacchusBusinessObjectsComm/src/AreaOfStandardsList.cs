/*
 * A root, filterable list of AreaOfStandard objects that also serves their parent-child hierarchy.
 * Every public factory subscribes the list to the "AreaOfStandard" channel. Fetched lists come
 * from Session2 with criteria that carry an optional condition. The overrides give the base class
 * the select fields, row mapper, empty-list factory and fetch context. The DoFetchChildren
 * overloads load the areas under a given parent by filtering on the parent ID path.
 */
using System;
using System.Data.SqlClient;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Metadata;
using OblaVo.Bacchus.Core.Versioning;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
    public class AreaOfStandardsList : ManagedListBase
    {
        #region Business Methods

        private AreaOfStandardsList() 
		{ /* require use of factory methods */ }

        public AreaOfStandard this[int index]
        {
            get { return List[index] as AreaOfStandard; }
        }

        /// <summary>
        /// These typed wrappers delegate straight to the base list.
        /// </summary>
        public void Add(AreaOfStandard area)
        {
            base.Add(area);
        }

        public void Remove(AreaOfStandard area)
        {
            base.Remove(area);
        }

        public bool Contains(AreaOfStandard area)
        {
            return base.Contains(area);
        }
        #endregion

        #region " Constructeur / Factory "

        public static AreaOfStandardsList NewAreaOfStandardsList()
        {
            AreaOfStandardsList list = new AreaOfStandardsList();
            list.RegisterToChannel("AreaOfStandard");
            return list;
        }

        public static AreaOfStandardsList GetAreaOfStandardsList()
        {
            // A null condition is passed through unchanged to the criteria.
            return GetAreaOfStandardsList(null);
        }

        public static AreaOfStandardsList GetAreaOfStandardsList(OblaVo.Filters.Conditions.Condition condition)
        {
            // The as cast yields null if GetList returns another type, and RegisterToChannel then
            // throws NullReferenceException.
            AreaOfStandardsList list = Session2.Instance().GetList(new BacchusRootCollectionBase2.DefaultCriteria(condition, typeof(AreaOfStandardsList))) as AreaOfStandardsList;
            list.RegisterToChannel("AreaOfStandard");
            return list;
        }

        public override ManagedListItemBase AddNew()
        {
            // Returns a new AreaOfStandard without putting it into this list.
            return AreaOfStandard.NewAreaOfStandard();
        }
        #endregion

        #region " Data Access Methods "

        protected override FieldCollection GetSelectFields()
        {
            return AreaOfStandard.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return AreaOfStandard.GetAreaOfStandard(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through NewAreaOfStandardsList, so the new list is already subscribed to the
            // channel.
            return NewAreaOfStandardsList();
        }

        protected override string GetFetchContext()
        {
            return "AreaOfStandard";
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Matches rows whose parent ID path equals the given item's ID.
            return GetAreaOfStandardsList(
                new SimpleCondition(GetParentIDPath(), "=", parentItem.ID)
                );
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // The value -1 is turned into an IsNull test, which returns areas whose parent ID is
            // null. Any other value filters on equality; 4 gives parent ID = 4.
            if (parentID == -1)
            {
                return AreaOfStandardsList.GetAreaOfStandardsList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            return GetAreaOfStandardsList(
                new SimpleCondition(GetParentIDPath(), "=", parentID)
                );
        }
        #endregion
	}
}
