/*
 * Event data holding a file's total size and the number of bytes received so far; both values are
 * set once by the constructor and are read-only afterward.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public sealed class ContentChunkReceivedEventArgs : EventArgs
    {
        public ContentChunkReceivedEventArgs(long fileSize, long bytesReceived)
        {
            FileSize = fileSize;
            BytesReceived = bytesReceived;
        }

        public long FileSize { get; private set; }

        public long BytesReceived { get; private set; }
    }
}
