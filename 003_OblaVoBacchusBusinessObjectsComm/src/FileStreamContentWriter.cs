using OblaVo.Bacchus.DataAccess;
using System;
using System.IO;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Simple content writer utilising a file stream. Exposed as MarshalbyRef for remote access by
	/// the data portal during streaming of large objects
	/// </summary>
	/// <remarks>
	/// This gets tricky. I need some way of communicating back from the client, to the server BusinessObject that the stream has
	/// been completed successfully. The current implementation requires all client implementations of the 
	/// data portal to handle calling of the StreamComplete method, as the data portal doesn't know of it. I can't make the
	/// IStreamableContentWriter derive from IDisposable, as the dataportal doesn't guarantee it will call dispose.
	/// 
	/// This is non-trivial! 
	/// </remarks>
	public class FileStreamContentWriter : MarshalByRefObject, IStreamableContentWriter, IDisposable
	{
		#region Members

		private FileStream mFileStream;
		private DateTime mLastWriteTime;
		private bool mReadOnly;

		#endregion

		#region Constructors

		///<summary>
		/// Creates and opens a FileStream for writing
		///</summary>
		public FileStreamContentWriter(string filePath, long fileSize, DateTime lastWriteTime) : this(filePath, fileSize, lastWriteTime, true)
		{
		}

		///<summary>
		/// Creates and opens a FileStream for writing
		///</summary>
		public FileStreamContentWriter(string filePath, long fileSize, DateTime lastWriteTime, bool readOnly)
		{
			try
			{
				string directoryPath = Path.GetDirectoryName(filePath);
				mLastWriteTime = lastWriteTime;
				mReadOnly = readOnly;

				// Verify directory exists, and create it otherwise
				if (!Directory.Exists(directoryPath))
				{
					Directory.CreateDirectory(directoryPath);
				}

				// The size only sets the buffer size, which is capped at the default FileStream
				// buffer size of 4096 bytes.
				if (fileSize > 0)
					this.mFileStream = File.Create(filePath, (int)Math.Min(fileSize, 4096L)); // This is a best effort
				else
					this.mFileStream = File.Create(filePath);
			}
			catch (PathTooLongException)
			{
				throw new TempFileCreationException(string.Format(BOCommonStrings.GetResourceString("SPathTooLong"), filePath)); 
			}
			catch (ArgumentNullException)
			{
				throw new TempFileCreationException(string.Format(BOCommonStrings.GetResourceString("SPathSpecifiedNull"), filePath)); 
			}
			catch (ArgumentException)
			{
				throw new TempFileCreationException(string.Format(BOCommonStrings.GetResourceString("SPathSpecifiedInvalid"), filePath)); 
			}
			catch (DirectoryNotFoundException)
			{
				throw new TempFileCreationException(string.Format(BOCommonStrings.GetResourceString("SDirectoryNotFound"), filePath)); 
			}
			catch (UnauthorizedAccessException)
			{
				throw new TempFileCreationException(string.Format(BOCommonStrings.GetResourceString("SFileSecurityError"), filePath)); 
			}
			catch (NotSupportedException)
			{
				throw new TempFileCreationException(string.Format(BOCommonStrings.GetResourceString("SPathNotSupported"), filePath)); 
			}
			catch (IOException)
			{
				// Any other IO failure is reported as the file already existing.
				throw new TempFileCreationException(string.Format(BOCommonStrings.GetResourceString("SFileExists"), filePath)); 
			}
		}

		#endregion

		#region IStreamableContentWriter Members

		public void StreamComplete()
		{
			if (mFileStream != null)
			{
				// The stream must be closed before the timestamp and read-only attribute are set,
				// or the write would change them again.
				this.mFileStream.Close();

				if (File.Exists(this.mFileStream.Name))
				{
					// DateTime.MinValue means no timestamp was given, so the file keeps its
					// current one.
					if (mLastWriteTime > DateTime.MinValue)
						File.SetLastWriteTime(mFileStream.Name, mLastWriteTime);
					if(mReadOnly)
						File.SetAttributes(mFileStream.Name, FileAttributes.ReadOnly);
				}

				this.OnStreamingComplete();
			}
		}

		
		public void SetNextPortion(byte[] portionData, int portionSize, long portionIndex)
		{
			// Portions arriving after Dispose are dropped.
			if (this.mFileStream == null)
				return;

			this.mFileStream.Write(portionData, 0, portionSize);
            this.OnChunkReceived(portionIndex);
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when streaming is complete.
		/// </summary>
		public event System.EventHandler StreamingComplete;

		/// <summary>
		/// Occurs when a chunk has been received.
		/// </summary>
		public event System.EventHandler<ContentChunkReceivedEventArgs> ChunkReceived;
		
		
		private void OnStreamingComplete()
		{
			if (this.StreamingComplete != null)
				this.StreamingComplete(this, EventArgs.Empty);
		}


        /// <summary>
        /// The index is passed as the received count; no event is raised until FileSize is set
        /// above zero.
        /// </summary>
        private void OnChunkReceived(long bytesReceived)
		{
			if (this.ChunkReceived != null && this.FileSize > 0)
				this.ChunkReceived(this, new ContentChunkReceivedEventArgs(this.FileSize, bytesReceived));
		}

		#endregion

		#region Properties

		public long FileSize { get; set; }

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases the stream without setting the timestamp or attributes; only StreamComplete
		/// does that.
		/// </summary>
		public void Dispose()
		{
			if (mFileStream != null)
			{
				mFileStream.Dispose();
				mFileStream = null;
			}
		}

		#endregion
	}
}
