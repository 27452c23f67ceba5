/*
 * Holds one named block of metadata text, read by GetROMetadata from the Session2 instance through
 * a Criteria object. DataPortal_Fetch, the CSLA data-portal hook, opens a connection and reads the
 * first row of the SelectMetadata procedure. The text is kept BZip2-compressed in a serializable
 * byte array. The plain-text field is not serialized and is rebuilt on demand by the Metadata
 * getter.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using cslabase = Csla;
using csla = Csla.Core;
using CSLA.Data;
using Observer;
using System.Text;
using System.IO;
using OblaVo.CSLAUtils.Session;
using ICSharpCode.SharpZipLib.BZip2;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class ROMetadata : BacchusReadOnlyBase
    {
        #region ROMetadata Members

        string mName = string.Empty;
        /// <summary>
        /// Not serialized, so after deserialization this is null; the getter treats null or empty
        /// as "not yet decompressed".
        /// </summary>
        [NonSerialized]
        string mMetadata = string.Empty;
        /// <summary>
        /// Stays null when no row was read, in which case the getter simply returns the cached text
        /// field.
        /// </summary>
        byte[] mCompressedMetadata;

        #endregion

        #region Constructor

        private ROMetadata() { }

        #endregion

        #region Properties

        public string Name
        {
            get { return this.mName; }
        }

        public string Metadata
        {
            get
            {
                // Decompresses on first access and caches the text, keeping the bytes so the
                // object still serializes; later reads return the cached string. Without
                // compressed data the cached value is returned.
                if (mCompressedMetadata != null && mCompressedMetadata.Length != 0
                    && (this.mMetadata == null || this.mMetadata.Length == 0))
                {
                    using (MemoryStream inputStream = new MemoryStream(this.mCompressedMetadata))
                    {
                        using (MemoryStream outputStream = new MemoryStream())
                        {
                            using (BZip2InputStream stream2 = new BZip2InputStream(inputStream))
                            {
                                // The stream is copied in 2048-byte chunks until Read returns 0;
                                // the final zero-length Write does nothing.
                                byte[] buffer = new byte[2048];
                                int count;
                                do
                                {
                                    count = stream2.Read(buffer, 0, buffer.Length);
                                    outputStream.Write(buffer, 0, count);
                                }
                                while (count > 0);
                                stream2.Close();
                            }
                            inputStream.Close();
                            // Decoded as UTF-8 to match the encoding used when compressing.
                            this.mMetadata = Encoding.UTF8.GetString(outputStream.ToArray());
                            outputStream.Close();
                        }
                    }
                }
                return this.mMetadata;
            }
        }
        #endregion
        #region Static Methods

        /// <summary>
        /// The session result is cast with "as", so any other kind of object comes back as null.
        /// </summary>
        public static ROMetadata GetROMetadata()
        {
            CSLAUtils.Session.Session2 lSession;
            lSession = CSLAUtils.Session.Session2.Instance();
            ROMetadata metadata;
            metadata = lSession.GetObject(new Criteria()) as ROMetadata;

            return metadata;
        }

        #endregion

        #region DataPortal Hooks

        /// <summary>
        /// Carries only the target type and no filter values; the fetch reads the single metadata
        /// row regardless.
        /// </summary>
        [Serializable]
        private class Criteria : CSLA.CriteriaBase
        {
            public Criteria() : base(typeof(ROMetadata)) { }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // A criteria object of any other type throws here.
            Criteria crit = (Criteria)criteria;
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    this.Fetch(conn, crit);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn, Criteria crit)
        {
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectMetadata")))
            {
                try
                {
                    // Only the first row is used; with no rows, the ID, name and compressed bytes
                    // keep their defaults.
                    if (reader.Read())
                    {
                        this.mID = reader.GetInt32("ID");
                        this.mName = reader.GetString("Name");

                        using (MemoryStream MemStream = new MemoryStream())
                        {
                            using (BZip2OutputStream zipper = new BZip2OutputStream(MemStream))
                            {
                                // The field holds the raw UTF-8 bytes only for a moment and is
                                // then replaced by the compressed bytes below.
                                this.mCompressedMetadata = Encoding.UTF8.GetBytes(reader.GetString("Metadata"));
                                zipper.Write(this.mCompressedMetadata, 0, this.mCompressedMetadata.Length);
                                // Closing the compressor flushes the final BZip2 block, so the
                                // bytes must be taken only after this; MemoryStream.ToArray still
                                // works once the stream is closed.
                                zipper.Close();
                            }
                            this.mCompressedMetadata = MemStream.ToArray();
                        }

                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        #endregion
    }
}
