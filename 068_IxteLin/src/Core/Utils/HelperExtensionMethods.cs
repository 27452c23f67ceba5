/*
 * Extension helpers that read a whole stream into a byte array and test whether a non-blank string
 * is a URL.
 */
using System;
using System.IO;
using OblaVo.Utilities;

namespace IxteLin.Core.Utils
{
    public static class HelperExtensionMethods
    {
        public static byte[] ToByteArray(this Stream stream)
        {
            var buffer = new byte[32768];
            int numBytesRead;
            using (var output = new MemoryStream())
            {
                // Copies 32 KB at a time from the stream's current position until Read returns 0;
                // the source stream is left open.
                while ((numBytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                    output.Write(buffer, 0, numBytesRead);
                return output.ToArray();
            }
        }

        public static bool IsURL(this string s)
        {
            if (string.IsNullOrEmpty(s) || s.Trim().Length == 0)
                return false;
            return FileUtilities.IsURLValid(s);
        }

    }
}
