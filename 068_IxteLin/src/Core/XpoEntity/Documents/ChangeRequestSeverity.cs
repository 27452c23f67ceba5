/*
 * Maps the zChangeRequestSeverity lookup table: a severity Name of up to 200 characters, plus the
 * ChangeRequests that reference it, collected through the matching association.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("zChangeRequestSeverity")]
    public class ChangeRequestSeverity : DocumentBaseObject
    {
        public ChangeRequestSeverity(Session session) : base(session) { }

        private string _fName;
        [Size(200)]
        public string Name
        {
            get { return _fName; }
            set { SetPropertyValue<string>("Name", ref _fName, value); }
        }

        [Association("ChangeRequestReferenceszChangeRequestSeverity", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequests { get { return GetCollection<ChangeRequest>("ChangeRequests"); } }
    }
}
