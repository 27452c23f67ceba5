/*
 * Holds the editable list of incident statuses, fetched through the session with an optional
 * filter condition. The overrides tell the base list which columns to select and build each row
 * with the status's reader factory. The two DoFetchChildren overloads filter on the parent ID
 * path. The list registers and subscribes on construction, and the attributes tie it to
 * OccurrenceIncidentStatus notifications.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using IReferenceItem = OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using Csla;
using Csla.Core;
using OblaVo.ActiveObjects;
using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  [Subscribe("OccurrenceIncidentStatus")]
  [Register(OblaVo.Observer.Constants.CAllEvents)]
  [List("Incident Status", typeof(OccurrenceIncidentStatus), ModuleKey.Occurrences, true)]
  public class OccurrenceIncidentStatusList :
    ManagedListBase<OccurrenceIncidentStatusList, OccurrenceIncidentStatus>
  {

    #region Constructors

    private OccurrenceIncidentStatusList()
        {
            // Every instance, however it is created, registers and subscribes here.
            RegisterAndSubscribe();
        }

        #endregion
        #region Construction

        public static OccurrenceIncidentStatusList NewOccurrenceIncidentStatusList()
    {
      return new OccurrenceIncidentStatusList();
    }

    #endregion

    #region DataAccess

    public static OccurrenceIncidentStatusList GetOccurrenceIncidentStatusList() => GetOccurrenceIncidentStatusList(null);

        public static OccurrenceIncidentStatusList GetOccurrenceIncidentStatusList(Condition searchCondition)
    {
      return (OccurrenceIncidentStatusList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentStatusList)));
    }

    #endregion

    /// <summary>
    /// Returns a new status with a fresh ID; this method does not add it to the list itself.
    /// </summary>
    public override OccurrenceIncidentStatus AddNewItem() => OccurrenceIncidentStatus.NewOccurrenceIncidentStatus();

        #region Overrides
        protected override QueryBuilder.FieldCollection GetSelectFields() => OccurrenceIncidentStatus.GetSelectProperties();

    protected override OccurrenceIncidentStatus PopulateObject(SafeDataReader reader) => OccurrenceIncidentStatus.GetOccurrenceIncidentStatus(reader);

    protected override OccurrenceIncidentStatusList GetNewList() => NewOccurrenceIncidentStatusList();

    protected override string GetFetchContext() => "OccurrenceIncidentStatus";

    protected override IList<OccurrenceIncidentStatus> DoFetchChildren(IReferenceItem parentItem)
    {
      // Filters on the parent ID path equal to the given item's ID and returns the fetched list as
      // an IList.
      return GetOccurrenceIncidentStatusList(new SimpleCondition(GetParentIDPath(), "=",
                                                                 parentItem.ID));
    }

    protected override OccurrenceIncidentStatusList DoFetchChildren(int parentID)
    {
      // A parentID of -1 selects top-level statuses, whose parent ID is null, and any other value
      // is matched exactly. For example, parentID 12 gives the condition parent = 12.
      return parentID == -1 ? GetOccurrenceIncidentStatusList(new SimpleCondition(GetParentIDPath(),
                                                                                                        Operator.IsNull)) : GetOccurrenceIncidentStatusList(new SimpleCondition(GetParentIDPath(), "=", parentID));
    }

        #endregion
    }
}
