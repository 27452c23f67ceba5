/*
 * The editable list of ChangeRequestSeverity entries, with typed indexer, add, remove and contains
 * wrappers over ManagedListBase. Lists are made only through the static factories, and both the
 * empty and the fetched list register on the "ChangeRequestSeverity" channel. The base class
 * drives loading through the protected overrides. Select fields and the mapping from row to object
 * are delegated to ChangeRequestSeverity, and the fetch context uses the same
 * "ChangeRequestSeverity" key as the channel. Both child-fetch overrides ignore their parent
 * argument and return the whole list.
 */
#region Using Statements

using System;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Administration;

using OblaVo.Bacchus.Security.Common;

using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Summary description for ChangeRequestSeverityList.
    /// </summary>
    [Serializable()]
    public class ChangeRequestSeverityList : ManagedListBase
    {
        #region Business Methods


        public ChangeRequestSeverity this[int index]
        {
            get
            {
                // Yields null rather than throwing when the item at that index is not a
                // ChangeRequestSeverity.
                return List[index] as ChangeRequestSeverity;
            }
        }
        public void Add(ChangeRequestSeverity changeRequestSeverity)
        {
            base.Add(changeRequestSeverity);
        }

        public void Remove(ChangeRequestSeverity changeRequestSeverity)
        {
            base.Remove(changeRequestSeverity);
        }

        public bool Contains(ChangeRequestSeverity item)
        {
            return base.Contains(item);
        }




        #endregion

        #region Factory Methods

        private ChangeRequestSeverityList()
        { /* require use of factory methods */ }

        public static ChangeRequestSeverityList NewChangeRequestSeverityList()
        {
            ChangeRequestSeverityList returnValue = new ChangeRequestSeverityList();
            returnValue.RegisterToChannel("ChangeRequestSeverity");
            return returnValue;
        }

        public static ChangeRequestSeverityList GetChangeRequestSeverityList()
        {
            return GetChangeRequestSeverityList(null);
        }

        public static ChangeRequestSeverityList GetChangeRequestSeverityList(Condition searchCondition )
        {
            // The session result must be a ChangeRequestSeverityList. Otherwise the cast gives
            // null and the RegisterToChannel call below throws NullReferenceException.
            ChangeRequestSeverityList returnValue = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(ChangeRequestSeverityList))) as ChangeRequestSeverityList;
            returnValue.RegisterToChannel("ChangeRequestSeverity");
            return returnValue;
        }

        public override ManagedListItemBase AddNew()
        {
            // Creates an item with a fresh session ID; this method itself does not put it into the
            // list.
            return ChangeRequestSeverity.NewChangeRequestSeverity();
        }


        #endregion

        #region Data Access Methods


        protected override FieldCollection GetSelectFields()
        {
            return ChangeRequestSeverity.GetSelectProperties();
        }
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return ChangeRequestSeverity.GetChangeRequestSeverity(reader);
        }
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through the factory so a list built by the base class is registered on the
            // channel like fetched ones.
            return NewChangeRequestSeverityList();
        }
        protected override string GetFetchContext()
        {
            return "ChangeRequestSeverity";
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            // The parent item is not used: every parent gets the same unfiltered list from the
            // session.
            return ChangeRequestSeverityList.GetChangeRequestSeverityList();
        }
        #endregion

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // Same as the IReferenceItem overload, and parentID is likewise not used.
            return ChangeRequestSeverityList.GetChangeRequestSeverityList();
        }


   }
}
