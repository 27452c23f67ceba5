/*
 * Defines two event-argument types that carry a stream: one whose Stream a handler can set, and a
 * serializable one whose stream is fixed when it is constructed.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    using System;

    public sealed class StreamCreatingEventArgs : EventArgs
    {
        public System.IO.Stream Stream { get; set; }
    }

    [Serializable]
    public sealed class ContentReceivedEventArgs : EventArgs
    {
        public ContentReceivedEventArgs(System.IO.Stream stream)
        {            
            Stream = stream;           
        }

        public System.IO.Stream Stream { get; private set; }
    }
}
