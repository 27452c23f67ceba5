/*
 * Event argument types for content streaming. One carries received whole content with an ID, data
 * and file extension. Another carries one received chunk with its size and index, and the last
 * carries a memory stream as it is being created.
 */
using System;
using System.IO;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class ContentReceivedEventArgs : EventArgs
	{
		public int ID { get; private set; }
		public MemoryStream Data { get; private set; }
		public string Extension { get; private set; }

		public ContentReceivedEventArgs( int id, MemoryStream data, string extension )
		{
			this.ID = id;
			this.Data = data;
			this.Extension = extension;
		}
	}

	public class ContentChunkReceivedEventArgs : EventArgs
	{
		public byte[] Data { get; private set; }
		public long PortionIndex { get; private set; }
		/// <summary>
		/// Size is passed separately from Data, so it need not equal Data.Length.
		/// </summary>
		public int Size { get; private set; }

		public ContentChunkReceivedEventArgs(byte[] data, int size, long portionIndex)
		{
			this.Data = data;
			this.Size = size;
			this.PortionIndex = portionIndex;
		}
	}

	public class StreamCreatingEventArgs : EventArgs
	{
		public MemoryStream Data { get; private set; }

		public StreamCreatingEventArgs( MemoryStream data )
		{
			this.Data = data;
		}
	}
}
