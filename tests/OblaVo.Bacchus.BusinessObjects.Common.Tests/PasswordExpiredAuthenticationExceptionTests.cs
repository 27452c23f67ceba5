using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class PasswordExpiredAuthenticationExceptionTests
	{
		[Fact]
		public void Serialized_AsRemotingDoes_KeepsTheUserId()
		{
			var formatter = new BinaryFormatter();
			var stream = new MemoryStream();

			// Exception implements ISerializable, so UserId survives only if the exception writes
			// it in GetObjectData and reads it back in its serialization constructor.
			formatter.Serialize(stream, new PasswordExpiredAuthenticationException(7));
			stream.Position = 0;

			Assert.Equal(7, ((PasswordExpiredAuthenticationException)formatter.Deserialize(stream)).UserId);
		}
	}
}
