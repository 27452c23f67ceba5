using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class ContentUploaderTests
	{
		[Fact]
		public void UploadFile_InSeveralChunks_ReportsProgressUpToAHundredPercent()
		{
			// UploadChunkSize is 1000 in the App.config: 2500 bytes go as 1000, 1000 and 500.
			var provider = new Provider(new byte[2500]);
			// TotalSize has to match the data length, or the percentages drift.
			var uploader = new ContentUploader(provider) { TotalSize = 2500 };

			Assert.True(uploader.PrepareFile("report.bin"));
			// All 2500 bytes come back in one array.
			Assert.Equal(2500, uploader.UploadFile().Length);

			// 1000/2500 is 40, 2000/2500 is 80, and 2500/2500 is 100.
			Assert.Equal(new[] { 40, 80, 100 }, provider.Percents);
		}

		private class Provider : IContentProvider
		{
			private readonly byte[] mData;
			public readonly List<int> Percents = new List<int>();
			public Provider(byte[] data) { mData = data; }
			public void UploadComplete() { }
			public void OneWayProgress(int percent, string currentTask) => Percents.Add(percent);
			public IStreamableContent PrepareContent(string fileName) => new Content(mData);
			public void StartUpload() { }
			public void DeleteFile(string path) { }

			private class Content : IStreamableContent
			{
				private readonly byte[] mData;
				private int mOffset;
				public Content(byte[] data) { mData = data; }
				public int StreamSize => mData.Length;
				public DateTime ModifiedDate => DateTime.Now;
				public byte[] GetNextPortion(int portionSize)
				{
					// Past the end, Skip and Take give a short portion (500 here) and then an
					// empty array, never an exception.
					byte[] portion = mData.Skip(mOffset).Take(portionSize).ToArray();
					mOffset += portion.Length;
					return portion;
				}
			}
		}
	}
}
