/*
 * Answers, read-only, whether any document already uses a given document number.
 * GetDocumentNumberStatus goes through Session2 when running on the client and straight to the
 * CSLA data portal otherwise. Either way, DataPortal_Fetch counts matching documents with a stored
 * procedure and sets NumberExists when the count is above zero.
 */
using System;
using System.Data;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;
using DataAccess = GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentNumberStatus : GQ.BacchusReadOnlyBase {

        bool mNumberExists;
        #region Contrusctors

        private DocumentNumberStatus() { }
        #endregion

        #region properties

        public bool NumberExists {
            get { return mNumberExists; }
        }

        #endregion

        #region Factory methods

        public static DocumentNumberStatus GetDocumentNumberStatus(string docNumber) {
            // Both branches build the same Criteria; only the route to DataPortal_Fetch differs.
            if (CSLA.CodeRunning.OnClient()) return CSLAUtils.Session.Session2.Instance().GetObject(new Criteria(docNumber)) as DocumentNumberStatus;
            return CSLA.DataPortal.Fetch(new Criteria(docNumber)) as DocumentNumberStatus;
        }

        #endregion

        protected override void DataPortal_Fetch(object criteria) {
            Criteria crit = criteria as Criteria;

            using (IDbConnection cn = CreateConnection()) {
                cn.Open();
                try {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
                    // The scalar is cast directly to int, so the procedure must return an integer
                    // count; a count of 0 leaves NumberExists false.
                    int docCount = (int)helper.ExecuteScalar(cn, "CountDocumentsByDocumentNumber", crit.mDocumentNumber);
                    mNumberExists = (docCount > 0);
                }
                finally {
                    cn.Close();
                }
            }

        }

        [Serializable()]
        public class Criteria : CSLA.CriteriaBase {
            /// <summary>
            /// Holds the number being checked; DataPortal_Fetch passes it as the procedure's only
            /// argument.
            /// </summary>
            public string mDocumentNumber = string.Empty;
            public Criteria(string docNumber)
                : base(typeof(DocumentNumberStatus)) {
                mDocumentNumber = docNumber;
            }
        }
    }
}
