/*
 * Maps a change request status lookup row to the zChangeRequestStatus table, exposing its name and
 * the change requests that carry it. Some status rows are also named by fixed IDs held as
 * constants.
 */
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("zChangeRequestStatus")]
    public class ChangeRequestStatus : DocumentBaseObject
    {
        public ChangeRequestStatus(Session session) : base(session) { }

        // Fixed row IDs of zChangeRequestStatus that Revision's change request filter names.
        public const int Rejected = 1, Implemented = 2, Reviewed = 3;

        private string fName;
        [Size(200)]
        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref fName, value);
            }
        }

        #region Mappings
        /// <summary>
        /// Reverse side of ChangeRequest's status reference. XPO pairs the two ends by this exact
        /// association name, so renaming only one end breaks the link.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("ChangeRequestReferenceszChangeRequestStatus", typeof(ChangeRequest))]
        public XPCollection<ChangeRequest> ChangeRequests
        {
            get
            {
                return GetCollection<ChangeRequest>("ChangeRequests");
            }
        }
        #endregion
    }
}
