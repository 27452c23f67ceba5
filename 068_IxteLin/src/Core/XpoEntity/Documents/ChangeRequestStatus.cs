/*
 * Maps the zChangeRequestStatus lookup table: a status Name of up to 200 characters, plus the
 * ChangeRequests whose association points at this status. ChangeRequestInfo reads this Name for
 * its status description.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("zChangeRequestStatus")]
    public class ChangeRequestStatus : DocumentBaseObject
    {
        public ChangeRequestStatus(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        [Association("ChangeRequestReferenceszChangeRequestStatus", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequests { get { return GetCollection<ChangeRequest>("ChangeRequests"); } }
    }
}
