/*
 * Provides the managed list of editable ReportType objects, fetched through Session with
 * DefaultCriteria and an optional search condition. Base-class hooks delegate field selection and
 * row reading to ReportType's static members. Child fetches build a condition on the base class's
 * parent ID path, treating -1 as "no parent".
 */
using System;
using System.Collections.Generic;

using OblaVo.ActiveObjects; // Register,Subscribe
using OblaVo.QueryBuilder; // FieldCollection
using OblaVo.Bacchus.BusinessObjects.CommonTypes; // ModuleKey
using OblaVo.Bacchus.BusinessObjects.Core; // BacchusListBase, BacchusContext
using OblaVo.Bacchus.BusinessObjects.Attributes; // List Attribute
using OblaVo.Bacchus.Core.Components; // Session
using OblaVo.Filters.Conditions; // Condition, SimpleCondition

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [List("Occurrence Type", typeof(ReportType), ModuleKey.ReportTypes, true)]
    [Subscribe(typeof(ReportType))]
    [Register(Observer.Constants.CAllEvents)]
    public class ReportTypesList : ManagedListBase<ReportTypesList, ReportType>
    {
        #region Factory Methods

        /// <summary>
        /// All construction goes through this private constructor, which calls RegisterAndSubscribe
        /// on each new list.
        /// </summary>
        private ReportTypesList() { RegisterAndSubscribe(); }

        public static ReportTypesList NewReportTypesList()
        {
            return new ReportTypesList();
        }

        public static ReportTypesList GetReportTypesList()
        {
            // A null condition is passed through unchanged, so this fetches with no search filter.
            return GetReportTypesList(null);
        }

        public static ReportTypesList GetReportTypesList(Condition searchCondition)
        {
            return (ReportTypesList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(ReportTypesList)));
        }

        #endregion

        /// <summary>
        /// The new ReportType is only created and returned; this method does not add it to the
        /// list.
        /// </summary>
        public override ReportType AddNewItem()
        {
            return ReportType.NewReportType();
        }

        #region ManagedListBase Implmenetations

        protected override FieldCollection GetSelectFields()
        {
            return ReportType.GetSelectProperties();
        }

        protected override ReportType PopulateObject(Csla.Data.SafeDataReader reader)
        {
            return ReportType.GetReportType(reader);
        }

        protected override ReportTypesList GetNewList()
        {
            return ReportTypesList.NewReportTypesList();
        }

        protected override string GetFetchContext()
        {
            return "ReportType";
        }

        protected override IList<ReportType> DoFetchChildren(OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem parentItem)
        {
            // Children are matched by equality on the parent ID path, using the parent item's ID.
            return GetReportTypesList(new SimpleCondition(
                GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ReportTypesList DoFetchChildren(int parentID)
        {
            // -1 stands for "no parent", so it becomes an IS NULL test and returns top-level
            // types. Any other value, such as 7, gives a path = 7 condition.
            if (parentID == -1)
                return GetReportTypesList(new SimpleCondition(
                    GetParentIDPath(), Operator.IsNull));
            else
                return GetReportTypesList(new SimpleCondition(
                    GetParentIDPath(), "=", parentID));
        }

        #endregion
    }

}
