/*
 * A link row in the xChangeRequestFolderChangeRequest table that ties a change request to a folder
 * identifier. These rows form the many side of ChangeRequest.ChangeRequestFolders.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("xChangeRequestFolderChangeRequest")]
    public class ChangeRequestFolder : XPLiteObject, IXpoBase
    {
        public ChangeRequestFolder(Session session)
           : base(session)
        {

        }


        /// <summary>
        /// Not stored, so ID stays 0 unless code sets it in memory, and it never round-trips
        /// through the database.
        /// </summary>
        [NonPersistent]
        public int ID { get; set; }

        int _ChangeRequestFolderID;
        public int ChangeRequestFolderID
        {
            get { return _ChangeRequestFolderID; }
            set { SetPropertyValue("ChangeRequestFolderID", ref _ChangeRequestFolderID, value); }
        }


        ChangeRequest _ChangeRequest;

        /// <summary>
        /// Setting this reference adds the link row to that change request's ChangeRequestFolders
        /// collection.
        /// </summary>
        [Association("ChangeRequest-ChangeRequestFolders")]
        [PersistentAttribute("ChangeRequestID")]
        public ChangeRequest ChangeRequest
        {
            get { return _ChangeRequest; }
            set { SetPropertyValue("ChangeRequest", ref _ChangeRequest, value); }
        }
    }
}
