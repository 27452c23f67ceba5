/*
 * Provides a read-only lookup of incident statuses. It holds ROOccurrenceIncidentStatus entries
 * fetched through the session, either unfiltered or with a condition. The overrides supply the
 * select columns, the stored procedure name and the row factory. NewROFromRootObject turns a
 * quick-added editable status into a lookup entry. Like the editable list, it registers and
 * subscribes on construction.
 */
using System;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using Condition = OblaVo.Filters.Conditions.Condition;

using OblaVo.Bacchus.BusinessObjects.Common;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable]
  [Subscribe("OccurrenceIncidentStatus")]
  [Register(OblaVo.Observer.Constants.CAllEvents)]
  [ReferenceList(typeof(OccurrenceIncidentStatus), SecurableCommandID.DocumentRelationshipTypeAdminVisibility, FieldDataSubType.ReferenceListForeign)]
  public class OccurrenceIncidentStatusLookupList : BacchusLookupListBase<OccurrenceIncidentStatusLookupList, ROOccurrenceIncidentStatus, OccurrenceIncidentStatus>
  {
    #region Construction

    private OccurrenceIncidentStatusLookupList()
    {
      RegisterAndSubscribe();
    }

    public static OccurrenceIncidentStatusLookupList NewOccurrenceIncidentStatusLookupList()
    {
      return new OccurrenceIncidentStatusLookupList();
    }

    #endregion

    #region DataAccess

    public static OccurrenceIncidentStatusLookupList GetOccurrenceIncidentStatusLookupList()
    {
      // The unfiltered fetch uses DefaultCriteria, while the overload below uses DynamicCriteria
      // with the condition.
      return (OccurrenceIncidentStatusLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentStatusLookupList)));
    }

    public static OccurrenceIncidentStatusLookupList GetOccurrenceIncidentStatusLookupList(Condition condition)
    {
      return (OccurrenceIncidentStatusLookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentStatusLookupList)));
    }

    #endregion

    public override bool IsHierarchical => false;

    #region Overrides

    protected override FieldCollection GetSelectFields()
    {
      return ROOccurrenceIncidentStatus.GetSelectProperties();
    }

    protected override ROOccurrenceIncidentStatus PopulateROObject(SafeDataReader reader, bool textBased)
    {
      // textBased is passed straight through to the read-only factory.
      return ROOccurrenceIncidentStatus.GetROOccurrenceIncidentStatus(reader, textBased);
    }

    protected override string FetchContext => "OccurrenceIncidentStatus";

    protected override string FetchSprocName => "SelectOccurrenceIncidentStatuss";

    protected override ROOccurrenceIncidentStatus NewROFromRootObject(OccurrenceIncidentStatus quickAddedObject)
    {
      // Builds the read-only entry from a status just created by quick add, so that status gets a
      // matching lookup entry.
      return ROOccurrenceIncidentStatus.NewROOccurrenceIncidentStatus(quickAddedObject);
    }

    #endregion
  }
}
