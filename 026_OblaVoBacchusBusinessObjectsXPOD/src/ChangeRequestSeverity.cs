/*
 * Maps a change request severity lookup row to the zChangeRequestSeverity table, with a name of up
 * to 200 characters and the change requests that point at it.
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
    [Persistent("zChangeRequestSeverity")]
    public class ChangeRequestSeverity : DocumentBaseObject
    {
        public ChangeRequestSeverity(Session session) : base(session) { }

        private string _fName;
        [Size(200)]
        public string Name
        {
            get
            {
                return _fName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref _fName, value);
            }
        }

        #region Mappings

        /// <summary>
        /// The association name must match the one on ChangeRequest's severity reference. XPO fills
        /// this report-hidden collection with the change requests whose severity is this object.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("ChangeRequestReferenceszChangeRequestSeverity", typeof(ChangeRequest))]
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
