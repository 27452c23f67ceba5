/*
 * Links a change request to a change request folder, as a child entry in the folder's
 * related-objects collection. Its ID is the linked change request's ID rather than a new session
 * ID, and the folder's ID is exposed as ChangeRequestFolderID.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.TypeFactory;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestFolderChangeRequest : FolderRelatedObject
    {
        #region Constructors

        private ChangeRequestFolderChangeRequest()
        {
            MarkAsChild();
        }

        /// <summary>
        /// The ID stored is the change request's ID, so one entry identifies one linked change
        /// request.
        /// </summary>
        private ChangeRequestFolderChangeRequest(int changeRequestID)
            : this()
        {
            SetID(changeRequestID);
        }

        #endregion

        #region Public Properties

        public int ChangeRequestFolderID
        {
            get
            {
                // The parent ID is the owning folder's ID.
                return ParentID;
            }
        }

        #endregion

        #region Factory Methods

        internal static ChangeRequestFolderChangeRequest NewChangeRequestFolderChangeRequest(int changeRequestID)
        {
            return new ChangeRequestFolderChangeRequest(changeRequestID);
        }

        internal static ChangeRequestFolderChangeRequest GetChangeRequestFolderChangeRequest(SafeDataReader reader)
        {
            ChangeRequestFolderChangeRequest changeRequestFolderChangeRequest = new ChangeRequestFolderChangeRequest();
            // The base Fetch fills the entry from the current reader row.
            changeRequestFolderChangeRequest.Fetch(reader);

            return changeRequestFolderChangeRequest;
        }

        #endregion
    }
}
