/*
 * Read-only record of a signature. Its constructor fills it from the current row of a reader that
 * the caller has already advanced, reading every column by name. GetROSignature simply forwards to
 * that constructor.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class ROSignature : BacchusReadOnlyBase<ROSignature>
    {
        private string mDetails = string.Empty;
        private string mSignedItem = string.Empty;
        private DateTime mSignedDate = DateTime.MinValue;
        private string mSigner = string.Empty;

                internal ROSignature(SafeDataReader reader)
        {
           
                SetID(reader.GetInt32("ID"));
                mDetails = reader.GetString("Details");
                mSignedItem = reader.GetString("SignedItem");
                // The signer is read from SignerPersonName as a person name string, not as an ID.
                mSigner = reader.GetString("SignerPersonName");
                mSignedDate = reader.GetDateTime("SignedDate");
        }

        public string SignatureName
        {
            // The signature name comes from the Details column, since there is no separate name
            // field.
            get { return mDetails; }
        }

        public string SignedItem
        {
            get { return mSignedItem; }
        }

        public DateTime SignedDate
        {
            get { return mSignedDate; }
        }

        public string Signer
        {
            get { return mSigner; }
        }

                     internal static ROSignature GetROSignature(SafeDataReader reader)
        {
            return new ROSignature(reader);
        }
    }
}
