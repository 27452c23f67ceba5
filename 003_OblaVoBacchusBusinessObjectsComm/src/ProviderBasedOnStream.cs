/*
 * Serves a stream's bytes in successive portions, together with a fixed modification date, as
 * IStreamableContent. As a MarshalByRefObject it can be reached by reference across remoting
 * boundaries.
 */
using System;
using System.Data.SqlClient;
using CSLA;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public partial class ProviderBasedOnStream : System.MarshalByRefObject, IStreamableContent
    {
        /// <summary>
        /// Callers share the stream's position through this field, and each GetNextPortion call
        /// moves that position forward.
        /// </summary>
        public System.IO.Stream mStream;
        private DateTime mModifiedDate;

        public ProviderBasedOnStream(System.IO.Stream stream, DateTime modifiedDate)
        {
            mStream = stream;
            mModifiedDate = modifiedDate;
        }

        #region IStreamable Members

        /// <summary>
        /// Returns 0 for a null stream, otherwise the stream length cast to int.
        /// </summary>
        public int StreamSize
        {
            get
            {
                if (mStream == null)
                    return 0;
                else
                    return (int)mStream.Length;
            }
        }

        public DateTime ModifiedDate
        {
            get
            {
                return mModifiedDate;
            }
        }

        /// <summary>
        /// Each call reads from the current position and advances it, so the portions arrive in
        /// order. The request is capped at the bytes left: length 100, position 90 and portionSize
        /// 32 give a 10-byte buffer, and at the end of the stream the result is an empty array. If
        /// Read returns fewer bytes than requested, they are copied into an array of exactly that
        /// size.
        /// </summary>
        public byte[] GetNextPortion(int portionSize)
        {
            portionSize = Math.Min((int)(mStream.Length - mStream.Position), portionSize);
            byte[] buffer = new byte[portionSize];

            portionSize = mStream.Read(buffer, 0, buffer.Length);

            if (portionSize != buffer.Length)
            {
                byte[] smallerBuffer = new byte[portionSize];
                Buffer.BlockCopy(buffer, 0, smallerBuffer, 0, portionSize);
                return smallerBuffer;
            }
            return buffer;
        }

        #endregion
    }
}
