/*
 * Writes streamed portions into a wrapped Stream and raises events for progress and completion.
 * SetNextPortion appends each portion. StreamComplete rewinds the stream to its start so the
 * caller can read it, then raises StreamingComplete. It uses the stream without a null check, so
 * it must be called before Dispose, which disposes the stream and clears it; after that, portions
 * are ignored. As a MarshalByRefObject, an instance is passed by reference across application
 * domain boundaries.
 */
using System;
using System.IO;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class StreamContentWriter: MarshalByRefObject, IStreamableContentWriter
    {
        public StreamContentWriter(Stream stream)
        {
            Stream = stream;
        }

        public void SetNextPortion(Byte[] portionData, int portionSize, long portionIndex)
        {
            if (Stream == null)
                return;
            Stream.Write(portionData, 0, portionSize);
            OnChunkReceived(portionIndex);
        }

        public void StreamComplete()
        {
            Stream.Seek(0, SeekOrigin.Begin);
            OnStreamingComplete();            
        }

        public void Dispose()
        {
            if (Stream == null)
                return;
            Stream.Dispose();
            Stream = null;
        }

        public Stream Stream { get; private set; }

        public long FileSize { get; set; }
        
        public event EventHandler StreamingComplete;
        public event EventHandler<ContentChunkReceivedEventArgs> ChunkReceived;

        private void OnStreamingComplete()
        {
            if (StreamingComplete != null)
                StreamingComplete(this, EventArgs.Empty);
        }

        /// <summary>
        /// The bytesReceived value is the portionIndex passed to SetNextPortion, which
        /// AttachmentFileData supplies as the offset where the portion starts.
        /// </summary>
        private void OnChunkReceived(long bytesReceived)
        {
            if (ChunkReceived != null && FileSize > 0)
                ChunkReceived(this, new ContentChunkReceivedEventArgs(FileSize, bytesReceived));
        }
    }
}
