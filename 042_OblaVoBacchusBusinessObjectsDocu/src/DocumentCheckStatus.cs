using System;
using System.Data;
using System.Text;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    #region DocumentCheckStatus
    /// <summary>
    /// Encapsulate the version status of a document and its revision
    /// </summary>
    /// <remarks>
    /// There are legacy reasons for defining this BO and not using the more generic BacchusRevisionDateInfo:
    /// Documents, like a few other features, has some "alt" functionality in the data layer.
    /// Some time will be needed to make the BO more generic.
    /// </remarks>
    [Serializable()]
    public class DocumentCheckStatus : BacchusReadOnlyBase
    {
        [NotUndoable()]
        private byte[] mDocVersion = new byte[8];
        [NotUndoable()]
        private byte[] mRevVersion = new byte[8];

        #region Constructors/Destructors/Statics/Factory Methods
        private DocumentCheckStatus() { }

        /// <summary>
        /// Static factory method for obtaining an instance of the object.
        /// </summary>
        public static DocumentCheckStatus GetDocumentVersionStatus(int ID)
        {
            return Session2.Instance().GetObject(
              new Criteria(ID)) as DocumentCheckStatus;
        }
        #endregion Constructors/Destructors/Statics/Factory Methods
        #region Properites
        public long Version
        {
            // Adds the two 8-byte row versions into one number. It changes whenever either the
            // document row or the revision row changes, which is enough to notice an edit but
            // cannot tell which row changed.
            get { return BitConverter.ToInt64(mRevVersion,0) + BitConverter.ToInt64(mDocVersion,0); }
        }
        #endregion Properites
        #region Data access
        /// <summary>
        /// See the appropriate Fetch overload in the super-class 
        /// for full details.
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            this.Fetch(crit.mID);
            
        }
        protected override void Fetch(int fetchID)
        {

            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectDocumentUpdateStatus", fetchID)))
                    {
                        try
                        {
                            if (reader.Read())
                            {
                                Fetch(reader, true);
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// When textBased is true, columns are read by name. Otherwise the document version must be
        /// ordinal 0 and the revision version ordinal 1.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                // Cast is the only way to use long to reference byte arrays in GetBytes(colName, ...) variety.
                reader.GetBytes("DocumentVersion", 0L, mDocVersion, 0, 8);
                reader.GetBytes("RevisionVersion", 0L, mRevVersion, 0, 8);
            }
            else
            {
                // Cast is the only way to use long to reference byte arrays in GetBytes(colName, ...) variety.
                reader.GetBytes(0, 0L, mDocVersion, 0, 8);
                reader.GetBytes(1, 0L, mRevVersion, 0, 8);
            }
        }
        #endregion

        #region Criteria

        /// <summary> 
        /// CSLA Criteria 
        /// </summary> 
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID;

            /// <summary> 
            /// Default constructor. 
            /// </summary> 
            public Criteria(int ID) : base(typeof(DocumentCheckStatus)) { mID = ID; }
        } 
        #endregion
    }
    #endregion
}
