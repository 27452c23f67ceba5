using System.Collections.Specialized;
using OblaVo.Bacchus.Audits;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Audits;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Adds the Audit Closure and Audit Report Acceptance electronic signatures when an audit is
    /// saved, by comparing the saved audit with the server state.
    /// </summary>
    public class AuditSignatureBuilder : IModuleSignatureBuilder
    {

        /// <summary>
        /// These names are both the keys into signaturePoints and the names recorded on the
        /// signatures, so they must match the configured signature points.
        /// </summary>
        private const string CAuditClosedSignatureName = "Audit Closure";
        private const string CAuditReportAcceptedSignatureName = "Audit Report Acceptance";

        #region IModuleSignatureBuilder Members

        public void BuildSignatures (object saveObject, object serverState, ListDictionary signaturePoints)
        {
            // Both objects must be audits. This means serverAudit is never null below, although
            // the null checks remain.
            if (!(saveObject is Audit) ||
                !(serverState is Audit))
                return;

            Audit saveAudit = saveObject as Audit;
            Audit serverAudit = serverState as Audit;

            // Throws later if a signature point is not configured, because the lookup would return
            // null.
            SignaturePointInfo auditClose = signaturePoints[CAuditClosedSignatureName] as SignaturePointInfo;
            SignaturePointInfo reportAccepted = signaturePoints[CAuditReportAcceptedSignatureName] as SignaturePointInfo;

            // Closure is signed on the transition into Closed, or when the closer or closed date
            // changes while the audit stays Closed.
            if (auditClose.IsActive && saveAudit.StatusID == AuditStatus.Closed)
            {                
                // Sign if the audit just transitioned into the closed state from another, or if it was
                // already closed but the closing person or date changed
                if (serverAudit == null || serverAudit.StatusID < AuditStatus.Closed
                    || serverAudit.StatusID == AuditStatus.Closed && (saveAudit.ClosedByPersonID != serverAudit.ClosedByPersonID || saveAudit.ClosedDate != serverAudit.ClosedDate))
                {
                    saveAudit.SignatureData.AddNewSignature(saveAudit.ID, CAuditClosedSignatureName, Attributes.FriendlyNameHelper.GetFriendlyName(saveAudit), saveAudit.FriendlyName, auditClose.Meaning, (int)AuditActionSubTypes.ClosedSignature);
                }
            }

            // Requires the audit to be past Scheduled and not deleted. The status comparisons rely
            // on the numeric order of AuditStatus values.
            if (reportAccepted.IsActive && saveAudit.StatusID > AuditStatus.ScheduledConfirmed && !saveAudit.IsDeleted)
            {                
                // Report Accepted is different, because its not a change in this object's status, but rather a by-product of a 
                // child object's status.  Also, a lot more significant events need to have happened for this signature to be 
                // taken than when the object is re-fetched from the server at the end of a save.
                if (saveAudit.HasBeenAgreed && (serverAudit == null || !serverAudit.HasBeenAgreed || 
                    serverAudit.AgreedByPersonID != saveAudit.AgreedByPersonID || serverAudit.AgreedOnDate != saveAudit.AgreedOnDate ||
                     saveAudit.AuditFindingsCollection.IsDirty))
                {
                    saveAudit.SignatureData.AddNewSignature(saveAudit.ID, CAuditReportAcceptedSignatureName, Attributes.FriendlyNameHelper.GetFriendlyName(saveAudit), saveAudit.FriendlyName, reportAccepted.Meaning, (int)AuditActionSubTypes.ReportClosedSignature);
                }
            }
        }

        #endregion
    }
}
