/*
 * Reads a file's content from an IContentProvider in chunks and either returns it as one byte
 * array or streams it to the attachment manager piece by piece. PrepareFile must be called first
 * to pick the file; each upload method then consumes that content and clears it in a finally
 * block, so every prepared file is uploaded at most once. Progress is sent to the provider after
 * each chunk as a percentage of TotalSize, which the caller sets. The provider is told when
 * uploading starts once for the whole instance, and EndUpload tells it the upload is complete.
 */
using System;
using System.IO;

using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class ContentUploader
	{
		private readonly IContentProvider mProvider;
		/// <summary>
		/// Name passed with each progress report; it is reset to empty when an upload finishes or
		/// fails.
		/// </summary>
		private string mCurrentFileName = string.Empty;
		private IStreamableContent mStreamableContent;
		private int mTotalSize;
		/// <summary>
		/// Only ReportProgress adds to this, and nothing here resets it, so percentages cover every
		/// file this instance has sent against TotalSize.
		/// </summary>
		private int mTotalBytesTransferred;
		private bool mUploadStarted;

		private const int DefaultUploadChunkSize = 65536; //bytes

		public ContentUploader(IContentProvider provider)
		{
			if (provider == null)
			{
				// A null provider is rejected here, so later members can use mProvider without
				// checks.
				throw new ArgumentException("provider");
			}
			mProvider = provider;
		}

		private void ReportProgress(int bytesTransferred)
		{
			TotalBytesTransferred += bytesTransferred;

			// The percentage comes from the running total. ReportProgress gets the size of each
			// chunk, so a 200-byte file sent as 100 and then 100 bytes reports 50 and then 100.
			int percentProgress = (int)(((long)TotalBytesTransferred * 100) / Math.Max(100, TotalSize));
			mProvider.OneWayProgress(percentProgress, mCurrentFileName);
		}

		private int TotalBytesTransferred
		{
			get { return mTotalBytesTransferred; }
			set { mTotalBytesTransferred = value; }
		}

		public int TotalSize
		{
			get { return mTotalSize; }
			set { mTotalSize = value; }
		}

		private int UploadChunkSize
		{
			get
			{
				// The setting is read again each time the property is used; if it is missing or
				// not a number, 65,536 bytes are used.
				string sBufferSize = System.Configuration.ConfigurationManager.AppSettings["UploadChunkSize"];
				int uploadChunkSize;
				if (Int32.TryParse(sBufferSize, out uploadChunkSize))
				{
					return uploadChunkSize;
				}
				return DefaultUploadChunkSize;
			}
		}

		/// <summary>
		/// Returns false when the provider cannot supply content; both upload methods then do
		/// nothing.
		/// </summary>
		public bool PrepareFile(string fileName)
		{
			mCurrentFileName = fileName;

			mStreamableContent = mProvider.PrepareContent(fileName);

			return mStreamableContent != null;
		}

		public byte[] UploadFile()
		{
			if (mStreamableContent == null)
			{
				return null;
			}

			try
			{
				StartUpload();

				int totalFileSize = mStreamableContent.StreamSize;

				// The stream starts with room for the whole file, so it does not need to grow
				// while chunks are written.
				using (MemoryStream outStream = new MemoryStream(totalFileSize))
				{

					int currentOffset = 0;

					while (currentOffset < totalFileSize)
					{
						int segmentSize = Math.Min(UploadChunkSize, totalFileSize - currentOffset);
						byte[] fileData = mStreamableContent.GetNextPortion(segmentSize);
						// The offset advances by the bytes actually returned, not by the size
						// requested.
						currentOffset += fileData.Length;
						outStream.Write(fileData, 0, fileData.Length);
						ReportProgress(fileData.Length);
					}
					return outStream.ToArray();
				}
			}
			finally
			{
				mStreamableContent = null;
				mCurrentFileName = string.Empty;
			}
		}

		public void UploadLargeFile(int parentId, CommonTypes.Attachment.Module module, CommonTypes.Attachment.ObjectType objectType, string attachmentName)
		{
			// Nothing is sent when no file is prepared or when both module and object type are
			// None; one of them may still be None.
			if (mStreamableContent == null
				|| module == CommonTypes.Attachment.Module.None && objectType == CommonTypes.Attachment.ObjectType.None)
			{
				return;
			}

			try
			{
				StartUpload();

				int totalFileSize = mStreamableContent.StreamSize;

				int currentOffset = 0;

				while (currentOffset < totalFileSize)
				{
					// With a 65,536-byte chunk size, a 150,000-byte file is sent at offsets 0,
					// 65,536 and 131,072, and the last chunk is 18,928 bytes.
					int segmentSize = Math.Min(AttachmentConfiguration.UploadChunkSize, totalFileSize - currentOffset);
					byte[] fileData = mStreamableContent.GetNextPortion(segmentSize);

					UploadAttachmentContract uploadArgs = new UploadAttachmentContract();
					uploadArgs.ParentID = parentId;
					uploadArgs.Module = module;
					uploadArgs.ObjectType = objectType;
					uploadArgs.FileName = attachmentName;
					uploadArgs.FileData = fileData;
					// The offset is recorded before it is advanced, so each chunk carries the
					// position of its first byte.
					uploadArgs.OffSet = currentOffset;

					AttachmentManager.Instance.UploadAttachment(uploadArgs);

					currentOffset += fileData.Length;

					ReportProgress(fileData.Length);
				}
			}
			finally
			{
				mStreamableContent = null;
				mCurrentFileName = string.Empty;
			}
		}

		internal bool DownloadFile(byte[] data, string fileName, IStreamableContentWriter contentProvider)
		{
			return false;
		}

		/// <summary>
		/// Returns 0 when no file is prepared, including right after either upload method finishes.
		/// </summary>
		public int UploadFileSize
		{
			get
			{
				if (mStreamableContent == null)
				{
					return 0;
				}
				return mStreamableContent.StreamSize;
			}
		}

		public DateTime UploadFileModifiedDate
		{
			get
			{
				if (mStreamableContent == null)
				{
					return DateTime.MinValue;
				}
				return mStreamableContent.ModifiedDate;
			}
		}

		/// <summary>
		/// mUploadStarted is never reset, so the provider's StartUpload runs only before the first
		/// upload of this instance.
		/// </summary>
		private void StartUpload()
		{
			if (!mUploadStarted)
			{
				mProvider.StartUpload();
				mUploadStarted = true;
			}
		}

		public void EndUpload()
		{
			mProvider.UploadComplete();
		}

		public void DeleteFile(string path)
		{
			// The provider is told the upload is complete before the file is deleted.
			mProvider.UploadComplete();
			mProvider.DeleteFile(path);
		}
	}
}
