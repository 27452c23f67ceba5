/*
 * Holds the root list of occurrence incidents and limits what a user may see. Fetches go through
 * the session either as a whole list or in pages, and paging runs either synchronously with a
 * callback or as a Begin/End pair. Viewing needs the static incident-visibility permission.
 * ReplaceViewCondition ANDs the caller's filter with an OR of person-field matches, built from the
 * dynamic roles that hold incident read permission and from the user and their active deputors.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using static OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils;
using Condition = OblaVo.Filters.Conditions.Condition;
using DynamicRoleID = Garnoro.BusinessObjects.XPO.Security.DynamicRoleEnum;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  [List("Occurrence Incident", typeof(OccurrenceIncident), ModuleKey.Occurrences, false)]
  [Subscribe("OccurrenceIncident")]
  [Register(OblaVo.Observer.Constants.CAllEvents)]
  public class OccurrenceIncidentsList : BacchusRootListBase<OccurrenceIncidentsList, OccurrenceIncident>
  {
    #region Construction

    private OccurrenceIncidentsList()
    {
      RegisterAndSubscribe();
    }

    public static OccurrenceIncidentsList NewOccurrenceIncidentsList()
    {
      return new OccurrenceIncidentsList();
    }

    #endregion

    #region Data Access

    public static OccurrenceIncidentsList GetOccurrenceIncidentsList() => GetOccurrenceIncidentsList(null);

    public static OccurrenceIncidentsList GetOccurrenceIncidentsList(Condition searchCondition)
    {
      return (OccurrenceIncidentsList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentsList)));
    }

    public static void PageOccurrenceIncidentsList(Condition condition, ListPagedCallback listPaged, object state)
    {
      // Each page is handed to listPaged together with state instead of being returned.
      Session.Instance().PageList(new DefaultCriteria(condition, typeof(OccurrenceIncidentsList)), listPaged, state);
    }

    public static IAsyncResult BeginPageOccurrenceIncidentsList(Condition condition, ListPagedCallback listPaged, AsyncCallback completed, object state)
    {
      // Pair this with EndPageOccurrencesList, passing back the IAsyncResult it returns.
      return Session.Instance().BeginPageList(new DefaultCriteria(condition, typeof(OccurrenceIncidentsList)), listPaged, completed, state);
    }

    public static void EndPageOccurrencesList(IAsyncResult ar)
    {
      Session.Instance().EndPageList(ar);
    }

    #endregion

    #region Overrides

    protected override FieldCollection GetSelectFields()
    {
      // The columns come from the generic incident base, closed over OccurrenceIncident.
      return OccurrenceIncidentBase<OccurrenceIncident>.GetSelectProperties();
    }

    protected override OccurrenceIncident PopulateObject(SafeDataReader reader)
    {
      return OccurrenceIncident.GetOccurrenceIncident(reader);
    }

    protected override OccurrenceIncidentsList GetNewList() => NewOccurrenceIncidentsList();

    protected override string GetFetchContext() => "OccurrenceIncident";

    #endregion


    #region Security Overrides

    protected override bool CanViewList() => HasStaticPermission(SecurableCommandID.OccurrenceIncidentVisibility);
    protected override Condition ReplaceViewCondition(Condition fetchCondition, int userID)
    {
      // The result is fetchCondition AND (any of the matches). A null fetchCondition leaves only
      // the OR part.
      Conjunction completeCondition = new Conjunction();
      if (fetchCondition != null)
        completeCondition.Add(fetchCondition);

      Disjunction disj = new Disjunction();
      // Deputors are looked up for the current session's user, not for the userID parameter, which
      // is only appended afterwards.
      int[] activeDeputorIDs =
         SecurityClient.GetInstance().GetActiveDeputorIDs(GetCurrentUserSessionID(),
                                                           SecurableCommandID.OccurrenceIncident_Read,
                                                           GetCurrentUserID());
      var activeDeputorIDList = new List<int>(activeDeputorIDs);

      // Only dynamic roles that carry incident read permission come back, and each role checked
      // below adds its match only when it is present here.
      var relatedRoleIDs = SecurityClient.GetInstance().GetDynamicRolesWithPermission(GetCurrentUserSessionID(), SecurableCommandID.OccurrenceIncident_Read);
      var relatedRoleIDList = new List<int>(relatedRoleIDs);

      activeDeputorIDList.Add(userID);

      // Example: user 10 has active deputor 4, and the read roles are incident owner and incident
      // creator. This yields OwnerPersonID = 4, CreatedByPersonID = 4, OwnerPersonID = 10 and
      // CreatedByPersonID = 10, all ORed, with the deputor's matches first.
      for (int i = 0; i < activeDeputorIDList.Count; i++)
      {
        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentStageOwner))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OccurrenceIncidentStage.OwnerPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentStageCreator))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OccurrenceIncidentStage.CreatedByPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentRiskAssessmentOwner))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OccurrenceIncidentRiskAssessment.OwnerPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentRiskAssessmentCreator))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OccurrenceIncidentRiskAssessment.CreatedByPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentOwner))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OwnerPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentNoteCreator))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OccurrenceIncidentNote.CreatedByPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentCreator))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.CreatedByPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentActionOwner))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OccurrenceIncidentStage.OccurrenceIncidentAction.OwnerPersonID");

        if (relatedRoleIDList.Contains((int)DynamicRoleID.OccurrenceIncidentActionCreator))
          AddMatch(ref disj, activeDeputorIDList[i], "OccurrenceIncident.OccurrenceIncidentStage.OccurrenceIncidentAction.CreatedByPersonID");
      }

      completeCondition.Add(disj);
      return completeCondition;
    }

    /// <summary>
    /// Appends one equality test of the field path against the given ID.
    /// </summary>
    private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
    {
      SimpleCondition match = new SimpleCondition(metadataFieldName, Operator.Equal, userID);
      condition.Add(match);
    }

    #endregion
  }
}
