/*
 * Editable list of Resolution items kept in step with the Resolution channel. Every list coming
 * from the factories is registered on that channel, and fetched lists come from Session2 with a
 * search condition, which GetResolutionsList() passes as null. The overrides tell the base list
 * how to create items, which fields to select, how to build a Resolution from a reader row and how
 * to narrow a fetch to one parent's children.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

using OblaVo.QueryBuilder;
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class ResolutionsList : ManagedListBase
    {
        #region Constructor

        private ResolutionsList()
        { /* require use of factory methods */ }

        /// <summary>
        /// Gives null for an entry that is not a Resolution, because of the as cast.
        /// </summary>
        public Resolution this[int index]
        {
            get { return List[index] as Resolution; }
        }

        public void Add(Resolution resolution)
        {
            base.Add(resolution);
        }

        public void Remove(Resolution resolution)
        {
            base.Remove(resolution);
        }

        public bool Contains(Resolution item)
        {
            return base.Contains(item);
        }

        #endregion

        #region Factory / Creator Methods

        public static ResolutionsList NewResolutionsList()
        {
            ResolutionsList col = new ResolutionsList();
            col.RegisterToChannel("Resolution");
            return col;
        }

        public static ResolutionsList GetResolutionsList()
        {
            return GetResolutionsList(null);
        }

        public static ResolutionsList GetResolutionsList(Condition searchCondition)
        {
            ResolutionsList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(ResolutionsList))) as ResolutionsList;
            // Registration comes after the fetch, so a fetched list and one from
            // NewResolutionsList are both on the Resolution channel.
            list.RegisterToChannel("Resolution");
            return list;
        }

        #endregion

        #region CSLA Methods

        public override ManagedListItemBase AddNew()
        {
            // Gives a fresh Resolution with a new session ID; this override only creates it and
            // does not add it to the list.
            return Resolution.NewResolution();
        }

        protected override FieldCollection GetSelectFields()
        {
            return Resolution.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return Resolution.GetResolution(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through NewResolutionsList so the empty list is registered on the Resolution
            // channel too.
            return NewResolutionsList();
        }

        protected override string GetFetchContext()
        {
            return "Resolution";
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Children of a parent item are those whose parent ID path equals that item's ID; the
            // result is a freshly fetched, registered list.
            Condition filter = new SimpleCondition(GetParentIDPath(), Operator.EqualTo, parentItem.ID);
            return GetResolutionsList(filter);
        }

        /// <summary>
        /// A parentID of -1 gives the top-level resolutions (no parent). Any other
        /// value matches that exact parent.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            if (parentID == -1)
                return GetResolutionsList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            else
                return GetResolutionsList(new SimpleCondition(GetParentIDPath(), Operator.EqualTo, parentID));
        }

        #endregion
    }
}
