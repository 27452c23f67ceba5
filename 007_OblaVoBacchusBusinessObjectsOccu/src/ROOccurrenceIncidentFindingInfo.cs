/*
 * Abstract read-only base shared by observation and non-conformance findings. Subclasses set the
 * protected-set properties from a reader row in their own Fetch and return a fixed Type string.
 * UpdateFromFinding refreshes the display values from an editable finding. ApplySecurity loads
 * permissions specific to this finding's ID and then grants view access.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using Csla;
    using Csla.Core;
    using Csla.Data;

    using OblaVo.Filters.Conditions;
    using OblaVo.Bacchus.Core.Components;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.Core;
    using OblaVo.Bacchus.ServiceClient;
    using OblaVo.Bacchus.DataAccess;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.QueryBuilder;

    #endregion

    /// <summary>
    /// This baseclass provides all the display properties of both OccurrenceIncidentObservationFinding, OccurrenceIncidentNCFinding.
    /// The class with all the appropriate properties can be obtained using the OccurrenceIncidentFindingList
    /// </summary>
    [Serializable]
    public abstract class ROOccurrenceIncidentFindingInfo : BacchusReadOnlyBase<ROOccurrenceIncidentFindingInfo>
    {
        #region Properties

        /// <summary>
        /// The shown subclasses set IncidentID and StageID in Fetch; UpdateFromFinding leaves them
        /// and the ID unchanged.
        /// </summary>
        public int IncidentID { get; protected set; }
        public int StageID { get; protected set; }
        public string FindingNumber { get; protected set; }
        public string Status { get; protected set; }
        public string Description { get; protected set; }
        public FindingType FindingType { get; protected set; }
        public string DisplayValue { get; protected set; }
        public string RaisedBy { get; protected set; }
        public DateTime RaisedDateTime { get; protected set; }
        /// <summary>
        /// Each subclass returns a constant string naming its kind of finding, so the list can show
        /// mixed findings with a type label.
        /// </summary>
        public abstract string Type { get; }

        #endregion

        #region Internal interfaces
        /// <summary>
        /// Copies seven display values from the editable finding. It calls Notify with "EndUpdate"
        /// and this item only after all seven are assigned, so a listener reacting to it sees the
        /// finished state. The method is virtual so a subclass can copy more.
        /// </summary>
        internal virtual void UpdateFromFinding(OccurrenceIncidentFinding finding)
        {
            this.FindingNumber = finding.FindingNumber;
            this.Status = finding.Status;
            this.Description = finding.Description;
            this.FindingType = finding.FindingType;
            this.DisplayValue = finding.DisplayValue;
            this.RaisedBy = finding.RaisedBy;
            this.RaisedDateTime = finding.RaisedDateTime;
            this.Notify("EndUpdate", this);
        }
        #endregion

        #region Security
        /// <summary>
        /// Permissions are requested for this finding's ID, keyed by the current user's session ID
        /// and user ID and by ConnectionID. The result is stored in ExtendedSecurityInfo.
        /// </summary>
        protected override void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();

            // Extended Security for the Team (Observation findings have no Team ... but don't expect those to apply security)
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(
                IdentityUtils.GetCurrentUserSessionID(),
                SecurableObjectType.OccurrenceIncidentFinding,
                IdentityUtils.GetCurrentUserID(),
                ID,
                ConnectionID);

            // View access is set to true whatever the returned permissions contain.
            mCanView = true;
        }
        #endregion
    }
}
