/*
 * Reads the first column of the first row a query returns as raw bytes and checks whether it
 * matches an expected string, either as stored or after BZip2 decompression. Both public methods
 * size a buffer from the reader, fill it, and pass the bytes to CompareBody, which compares the
 * UTF-8 text of both sides with ordinal string equality. Either method returns false when the
 * query yields no row or a zero-length field.
 */
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    public class BinaryColumnDataComparer
    {
        /// <summary>
        /// Compares the binary data in a single record in a single column in the database against
        /// the original binary data that was incorrectly written to the database, after it has
        /// been decompressed.
        /// </summary>
        public static bool Compare(ITransformationProvider database, string selectCurrentDataQuery, string origDefectiveData)
        {
            // The reader is disposed when the using block exits, including on the early return
            // from inside it.
            using (var currentDataReader = database.ExecuteQuery(selectCurrentDataQuery))
            {
                if (currentDataReader.Read())
                {
                    // Passing a null buffer asks the reader for the field's total length in bytes
                    // without copying any data.
                    var bufferLength = currentDataReader.GetBytes(0, 0, null, 0, 0);
                    // A zero-length field skips the comparison and falls through to return false.
                    if (bufferLength > 0)
                    {
                        var buffer = new byte[bufferLength];
                        currentDataReader.GetBytes(0, 0, buffer, 0, (int)bufferLength);

                        return CompareBody(buffer, origDefectiveData);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the expected string into UTF-8 bytes and back, so both sides go through the same
        /// decoding before the ordinal Equals compares them.
        /// </summary>
        private static bool CompareBody(byte[] dbBodyBytes, string origDefectiveData)
        {
            var origDefectiveDataBytes = Encoding.UTF8.GetBytes(origDefectiveData);
            return Encoding.UTF8.GetString(dbBodyBytes).Equals(Encoding.UTF8.GetString(origDefectiveDataBytes));
        }

        /// <summary>
        /// Read any compressed data from the DB and compare against the original defective data.
        /// </summary>
        public static bool CompareCompressed(ITransformationProvider database, string selectCurrentDataQuery, string origDefectiveData)
        {
            using (var currentDataReader = database.ExecuteQuery(selectCurrentDataQuery))
            {
                if (currentDataReader.Read())
                {
                    var bufferLength = currentDataReader.GetBytes(0, 0, null, 0, 0);
                    if (bufferLength > 0)
                    {
                        var buffer = new byte[bufferLength];
                        currentDataReader.GetBytes(0, 0, buffer, 0, (int)bufferLength);

                        System.IO.Stream stream = new MemoryStream(buffer);
                        stream.Seek(0, SeekOrigin.Begin);

                        byte[] bytes = null;
                        const int chunkSize = 2048;

                        if (stream.Length > 0)
                        {
                            // Decompresses the whole BZip2 payload into a fresh MemoryStream, so
                            // the buffer read from the database is no longer used after this
                            // point.
                            var inputStream = new BZip2InputStream(stream);
                            // Reset memory stream to new stream instance
                            stream = new MemoryStream();

                            bytes = new byte[chunkSize];

                            int count;
                            do
                            {
                                // Read returns 0 at the end of the decompressed data, which ends
                                // the loop. For example, 5000 decompressed bytes arrive as reads
                                // of 2048, 2048 and 904, then 0, and writing zero bytes on the
                                // last pass changes nothing.
                                count = inputStream.Read(bytes, 0, bytes.Length);
                                stream.Write(bytes, 0, count);
                            }
                            while (count > 0);
                        }

                        buffer = new byte[stream.Length];
                        // Rewinds the stream after writing, because the position sits at the end
                        // and a read from there would return no bytes.
                        stream.Seek(0, SeekOrigin.Begin);
                        stream.Read(buffer, 0, buffer.Length);

                        return CompareBody(buffer, origDefectiveData);
                    }
                }
            }

            return false;
        }
    }
}
