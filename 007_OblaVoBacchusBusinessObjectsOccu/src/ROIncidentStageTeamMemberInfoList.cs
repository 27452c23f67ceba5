namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives

    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Core;
    using Csla.Data;

    using OblaVo.Filters.Conditions;
    using OblaVo.Bacchus.Core.Components;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.Core;
    using OblaVo.Bacchus.DataAccess;
    using OblaVo.Bacchus.ServiceClient;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.QueryBuilder;

    #endregion // Using Directives
    /// <summary>
    /// Displays the team members (ROIncidentStageActionInfo) of an investigation 
    /// report (an OccurrenceIncidentStage with a report type = investigation)
    /// </summary>
    [Serializable()]
    public class ROIncidentStageTeamMemberInfoList : BacchusReadOnlyListBase<ROIncidentStageTeamMemberInfoList,
        ROIncidentStageTeamMemberInfo>
    {
        /// <summary>
        /// The columns selected are those of ROIncidentStageActionInfo, so each row handed to
        /// PopulateROObject has that column layout; keep both in step if either changes.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return ROIncidentStageActionInfo.GetSelectProperties();
        }

        /// <summary>
        /// Builds one team member per row; textBased is passed through so the item reads columns by
        /// name or by position to match the query that produced the reader.
        /// </summary>
        protected override ROIncidentStageTeamMemberInfo PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROIncidentStageTeamMemberInfo.GetROIncidentStageTeamMemberInfo(reader, textBased);
        }

        #region Factory Methods

        /// <summary />
        public static ROIncidentStageTeamMemberInfoList NewROIncidentStageTeamMemberInfoList() { return new ROIncidentStageTeamMemberInfoList(); }

        /// <summary />
        public static ROIncidentStageTeamMemberInfoList GetROIncidentStageTeamMemberInfoList(Condition searchCondition)
        {
            // The result is cast directly, so a session returning a list of another type throws
            // InvalidCastException here rather than returning null.
            return (ROIncidentStageTeamMemberInfoList)Session.Instance().GetList(
                new DynamicCriteria(searchCondition, typeof(ROIncidentStageTeamMemberInfoList)));
        }

        /// <summary>
        /// Gets a ROIncidentStageTeamMemberInfoList for the supplied object.
        /// </summary>
        /// <param name="parent">The object that is the parent of the list.</param>
        /// <returns></returns>
        public static ROIncidentStageTeamMemberInfoList GetROIncidentStageTeamMemberInfoList(ROIncidentStageInfo parent)
        {
            // Only the parent's ID is used; a null parent throws NullReferenceException before any
            // query runs.
            ParentCriteria criteria = new ParentCriteria(parent.ID, typeof(ROIncidentStageTeamMemberInfoList));
            // Unlike the condition overload, this uses "as", so a list of an unexpected type comes
            // back as null instead of throwing.
            return Session.Instance().GetList(criteria) as ROIncidentStageTeamMemberInfoList;
        }

        /// <summary>
        /// Pages a ROIncidentStageTeamMemberInfoList for the supplied condition.
        /// </summary>
        /// <param name="condition">The search condition.</param>
        /// <param name="listPaged">Callback for completion</param>
        /// <param name="state">State to pass to callback</param>
        public static void PageROIncidentStageTeamMemberInfoList(
            Condition condition,
            ListPagedCallback listPaged,
            object state)
        {
            // Returns at once; results arrive through listPaged, with state handed back unchanged
            // so the caller can match the reply to its request.
            Session.Instance().PageList(
                new DynamicCriteria(condition, typeof(ROIncidentStageTeamMemberInfoList)),
                listPaged,
                state);
        }


        /// <summary>
        /// Creates a new instance of the object
        /// </summary>
        protected override ROIncidentStageTeamMemberInfoList CreateNewList() { return NewROIncidentStageTeamMemberInfoList(); }

        #endregion // Factory Methods

        #region Constructors

        /// <summary>
        /// Public constructor of ROIncidentStageTeamMemberInfoList()
        /// </summary>
        public ROIncidentStageTeamMemberInfoList() : base() { }

        #endregion // Constructors

        #region DataPortal Hooks
        /// <summary>
        /// Team members are fetched under the stage's context, not a context of their own.
        /// </summary>
        protected override string FetchContext
        {
            get { return "OccurrenceIncidentStage"; }
        }

        /// <summary>
        /// Stored procedure used for parent-based fetches; it is expected to take the stage ID as
        /// its parent key.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectROTeamMembersByStageID"; }
        }
        #endregion

        #region Security Overrides

        /// <summary>
        /// Viewing team members needs the same permission as viewing the stage, so no separate team
        /// permission applies.
        /// </summary>
        protected override bool CanViewList()
        {
            return HasStaticPermission(SecurableCommandID.ViewOccurrenceIncidentStage);
        }
        #endregion
    }
}
