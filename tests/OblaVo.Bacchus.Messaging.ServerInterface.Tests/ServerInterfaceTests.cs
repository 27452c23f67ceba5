using System.Collections;
using System.IO;
using OblaVo.Bacchus.Messaging.ServerInterface;
using Xunit;

namespace OblaVo.Bacchus.Messaging.ServerInterface.Tests
{
	public class ServerInterfaceTests
	{
		// MessageSettingsCache keys its settings by ConnectionInfo; each caller builds a new one.
		[Fact]
		public void ConnectionInfosForOneDatabaseAreOneCacheKey()
		{
			Hashtable cache = new Hashtable();
			cache.Add(new ConnectionInfo("QA", "Server=localhost", "Sql", "Sql", "en-GB"), "settings");

			Assert.Equal("settings", cache[new ConnectionInfo("QA", "Server=localhost", "Sql", "Sql", "fr-FR")]);
			Assert.Null(cache[new ConnectionInfo("QA", "Server=127.0.0.1", "Sql", "Sql", "en-GB")]);
		}

		// The generator names image attachments by their img src; the dispatcher reads them back.
		[Fact]
		public void ImageAttachmentCarriesTheImageItsSourceNames()
		{
			string name = Path.GetRandomFileName();
			File.WriteAllBytes(name, new byte[] { 1, 2, 3 });
			try
			{
				MessageAttachment attachment = new MessageImageAttachment(name);
				File.Delete(name);

				Assert.Equal(name, attachment.AttachmentName);
				for (int i = 0; i < 2; i++)
					Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)attachment.GetFileData()).ToArray());
			}
			finally
			{
				File.Delete(name);
			}
		}
	}
}
