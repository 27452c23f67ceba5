/*
 * Holds the check-out details of a document revision: the person, date, reason, location and an
 * external ID. An instance is filled in one of three ways: Fetch loads the first row the check-out
 * procedure returns for a document, UpdateState copies a DocumentRevisionCheckOut, and
 * UpdateCheckOutInfo copies another instance. Clear puts every field back to its empty value, with
 * -1 as the ID and person ID, and Fetch calls it when no check-out row exists.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.IO;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    #region DocumentCheckOutInfo
    /// <summary>
    /// Encapsulate a DocumentRevisionCheckOut info.
    /// </summary>
    [Serializable()]
    public class DocumentCheckOutInfo : BacchusReadOnlyBase
    {
        #region Member Variables
        /// <summary>
        /// -1 stands for no person; Clear sets it back to this value.
        /// </summary>
        private int mCheckOutPersonID = -1;
        private string mCheckOutPersonName = string.Empty;
        /// <summary>
        /// Created with empty-is-min set to true. Fetch passes this flag on when it reads the date,
        /// so the value it loads keeps the same setting.
        /// </summary>
        private SmartDate mCheckOutDate = new SmartDate(true);
        private string mCheckOutReason = string.Empty;
        private string mCheckOutLocation = string.Empty;
        private string mExternalID = string.Empty;

        #endregion

        #region Constructors/Destructors/Statics/Factory Methods
        /// <summary>
        /// Private constructor
        /// </summary>
        private DocumentCheckOutInfo() { }

        /// <summary>
        /// Static factory method for obtaining an instance of the object.
        /// </summary>
        /// <returns></returns>
        public static DocumentCheckOutInfo NewDocumentCheckOutInfo()
        {
            return new DocumentCheckOutInfo();
        }

        /// <summary>
        /// Copies every field, ID included, from a DocumentRevisionCheckOut. The date arrives as
        /// text and goes through the SmartDate Text setter, which parses it.
        /// </summary>
        public void UpdateState(DocumentRevisionCheckOut info)
        {
            SetID(info.ID);

            mCheckOutPersonID = info.CheckOutPersonID;
            mCheckOutPersonName = info.CheckOutPersonName;
            mCheckOutReason = info.CheckOutReason;
            mCheckOutDate.Text = info.CheckOutDate;
            mCheckOutLocation = info.CheckOutLocation;
            mExternalID = info.ExternalID;
        }

        /// <summary>
        /// Does the same field-by-field copy as UpdateState, but takes another DocumentCheckOutInfo
        /// as the source.
        /// </summary>
        public void UpdateCheckOutInfo(DocumentCheckOutInfo info)
        {
            SetID(info.ID);

            mCheckOutPersonID = info.CheckOutPersonID;
            mCheckOutPersonName = info.CheckOutPersonName;
            mCheckOutReason = info.CheckOutReason;
            mCheckOutDate.Text = info.CheckOutDate;
            mCheckOutLocation = info.CheckOutLocation;
            mExternalID = info.ExternalID;
        }


        /// <summary>
        /// Returns the object to its not-checked-out state; setting the date text to an empty
        /// string gives an empty SmartDate.
        /// </summary>
        internal void Clear()
        {
            SetID(-1);
            mCheckOutPersonID = -1;
            mCheckOutPersonName = string.Empty;
            mCheckOutDate.Text = "";
            mCheckOutReason = string.Empty;
            mCheckOutLocation = string.Empty;
            mExternalID = string.Empty;
        }


        #endregion Constructors/Destructors/Statics/Factory Methods

        #region Properties

        /// <summary>
        /// This is the only property with a setter. Every other value changes only through
        /// UpdateState, UpdateCheckOutInfo, Clear or Fetch.
        /// </summary>
        public int CheckOutPersonID
        {
            get
            {

                return mCheckOutPersonID;
            }

            set
            {
                mCheckOutPersonID = value;
            }
        }

        public string CheckOutPersonName
        {
            get
            {
                return mCheckOutPersonName;
            }
        }

        public string CheckOutDate
        {
            get
            {
                return mCheckOutDate.Text;
            }
        }
        public string CheckOutReason
        {
            get
            {
                return mCheckOutReason;
            }
        }

        public string CheckOutLocation
        {
            get { return mCheckOutLocation; }
        }

        public string ExternalID
        {
            get
            {
                return mExternalID;
            }
        }

        /// <summary>
        /// Returns the Check Out Location without the Check out folder GUID name.
        /// </summary>
        public string CheckOutLocationWithoutGUID
        {
            // Cuts the location at its last directory separator. Example with a backslash
            // separator: "D:\CheckOut\Folder1" gives "D:\CheckOut". A blank or whitespace-only
            // location is returned as stored.
            get {

                if (mCheckOutLocation.Trim().Length > 0)
                {
                    return mCheckOutLocation.Substring(0, mCheckOutLocation.LastIndexOf(Path.DirectorySeparatorChar));
                }
                else
                {
                    return mCheckOutLocation;
                }
            }
        }

        #endregion Properites

        #region Data access

        /// <summary>
        /// Loads the check out details of the given document.
        /// </summary>
        /// <param name="document"></param>
        internal void Fetch(Document document)
        {
            
            // Opens its own connection and closes the reader and the connection in finally blocks,
            // so both are released even if reading throws.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader reader =
                               new SafeDataReader(helper.ExecuteReader(conn, "SelectDocumentRevisionCheckOutByRevisionID", document.ID)))
                    {
                        try
                        {
                            // Only the first row is read; any further rows are ignored.
                            if (reader.Read())
                            {
                                this.SetID(reader.GetInt32("ID"));
                                mCheckOutPersonID = reader.GetInt32("CheckOutPersonID");
                                mCheckOutPersonName = reader.GetString("CheckOutPersonName");
                                mCheckOutDate = reader.GetSmartDate("CheckOutDate", mCheckOutDate.EmptyIsMin);
                                mCheckOutReason = reader.GetString("CheckOutReason");
                                mCheckOutLocation = reader.GetString("CheckOutLocation");
                                this.mExternalID = reader.GetString("ExternalID");
                            }
                            else
                            {
                                // No row means the document is not checked out, so the values
                                // already held are reset instead of being left over from an
                                // earlier load.
                                Clear();
                            }
                        }
                        finally
                        {
                            //drain the result set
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
        #endregion

    }
    #endregion

}
