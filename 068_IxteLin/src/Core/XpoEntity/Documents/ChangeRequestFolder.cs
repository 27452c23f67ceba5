/*
 * Maps rows of the xChangeRequestFolderChangeRequest table, each linking one change request to a
 * folder identified only by the number ChangeRequestFolderID. The ChangeRequest reference pairs
 * with ChangeRequest.ChangeRequestFolders through their shared association name.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("xChangeRequestFolderChangeRequest")]
    public class ChangeRequestFolder : XPLiteObject, IXpoBase
    {
        /// <summary>
        /// The folder is kept as a plain int rather than a reference, so no folder object is loaded
        /// with this row.
        /// </summary>
        int _ChangeRequestFolderID;
        ChangeRequest _ChangeRequest;


        /// <summary>
        /// Auto-generated key of the row, assigned when the row is first saved.
        /// </summary>
        [Key(true)]
        public int ID { get; set; }

        [Association("ChangeRequest-ChangeRequestFolders")]
        [Persistent("ChangeRequestID")]
        public ChangeRequest ChangeRequest
        {
            get { return _ChangeRequest; }
            set { SetPropertyValue<ChangeRequest>("ChangeRequest", ref _ChangeRequest, value); }
        }

        public int ChangeRequestFolderID
        {
            get { return _ChangeRequestFolderID; }
            set { SetPropertyValue("ChangeRequestFolderID", ref _ChangeRequestFolderID, value); }
        }

        public ChangeRequestFolder(Session session)
            : base(session)
        {
        }

    }
}
