/*
 * Defines one managed-list entry for incident statuses. An entry is created new with a fresh ID,
 * loaded by ID through the session, or built from a data reader row by the list classes. It is
 * flat, belongs to the Occurrences module, and every user can view it.
 */
using System;
using Csla.Data;
using Csla.Core;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    public class OccurrenceIncidentStatus : ManagedListItemBase<OccurrenceIncidentStatus>
    {

        #region Construction

        private OccurrenceIncidentStatus() : base(false)
    {
      // Every constructed instance gets a new ID here, including those that the reader factory
      // fills afterwards.
      SetID(NewID);
    }

    #endregion

    #region DataAccess

    public static OccurrenceIncidentStatus NewOccurrenceIncidentStatus() => new OccurrenceIncidentStatus();

    public static OccurrenceIncidentStatus GetOccurrenceIncidentStatus(int id)
    {
      // The session result is cast with as, so a result of another type gives null instead of an
      // exception.
      return Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentStatus))) as OccurrenceIncidentStatus;
    }

    internal static OccurrenceIncidentStatus GetOccurrenceIncidentStatus(SafeDataReader reader)
    {
      OccurrenceIncidentStatus occurrenceIncidentStatus = new OccurrenceIncidentStatus();
      occurrenceIncidentStatus.Fetch(reader, false);
      return occurrenceIncidentStatus;
    }

    /// <summary>
    /// Hides the base method and passes this type's name, which gives the column set that the
    /// status lists select.
    /// </summary>
    public new static QueryBuilder.FieldCollection GetSelectProperties() => GetSelectProperties(typeof(OccurrenceIncidentStatus).Name, false);

        #endregion
        #region Security Overrides

        /// <summary>
        /// View rights are granted unconditionally, with no permission check.
        /// </summary>
        protected override void ApplySecurity() => mCanView = true;

    #endregion

    #region Overrides

    public override bool IsHierarchical => false;

    protected override SecurableObjectType ObjectType => SecurableObjectType.OccurrenceIncidentStatus;

    protected override ModuleKey Module => ModuleKey.Occurrences;

    #endregion

  }
}
