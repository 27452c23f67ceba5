/*
 * Disposable sink that accepts content portions by index and holds the file size. It raises an
 * event for each chunk and one on completion.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IStreamableContentWriter : IDisposable
	{
		event EventHandler StreamingComplete;
		event EventHandler<ContentChunkReceivedEventArgs> ChunkReceived;
		long FileSize { get; set; }
		void StreamComplete();

		void SetNextPortion( byte[] portionData, int portionSize, long portionIndex );
	}
}
