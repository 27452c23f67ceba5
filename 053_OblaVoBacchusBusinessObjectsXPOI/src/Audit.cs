/*
 * Persists an audit record through XPO: a title, a number, a link to an AuditStatus stored in
 * column StatusID, and the incidents joined by the IncidentReferencesAudit association. Setters go
 * through SetPropertyValue so XPO sees each change, and AuditStatus exposes the linked status's
 * key without loading extra code paths.
 */
using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    public class Audit : IncidentBaseObject
    {
        public Audit(Session session)
            : base(session)
        {

        }

        private string fTitle;

        [Size(2000)]
        public string Title
        {
            get { return fTitle; }
            // Raises XPO's change notification and marks the object modified, unlike a plain field
            // write.
            set { SetPropertyValue<string>("Title", ref fTitle, value); }
        }

        private string fNumber;

        [Size(200)]
        public string Number
        {
            get { return fNumber; }
            set { SetPropertyValue<string>("Number", ref fNumber, value); }
        }

        AuditStatus _fStatus;

        [Association("AuditReferenceszAuditStatus"), Persistent("StatusID")]
        public AuditStatus Status
        {
            get
            {
                return _fStatus;
            }
            set
            {
                SetPropertyValue("Status", ref _fStatus, value);
            }
        }

        /// <summary>
        /// With no Status the alias yields null and Convert.ToInt32 turns it into 0, so a
        /// status-less audit reads as 0.
        /// </summary>
        [PersistentAlias("Iif(Status is null, null, Status.ID)")]
        public int AuditStatus
        {
            get
            {
                return Convert.ToInt32(EvaluateAlias("AuditStatus"));
            }
        }
        [Common.ReportBrowsable(false)]
        [Association("IncidentReferencesAudit", typeof(Incident))]
        public XPCollection<Incident> Incidents
        {
            get
            {
                return GetCollection<Incident>("Incidents");
            }
        }
    }
}
