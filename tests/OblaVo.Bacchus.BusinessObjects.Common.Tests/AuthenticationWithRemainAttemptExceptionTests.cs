using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class AuthenticationWithRemainAttemptExceptionTests
	{
		[Fact]
		public void Serialized_AsRemotingDoes_KeepsTheRemainingAttempts()
		{
			var formatter = new BinaryFormatter();
			var stream = new MemoryStream();

			formatter.Serialize(stream, new AuthenticationWithRemainAttemptException(2));
			// Rewinds so that Deserialize reads from the start.
			stream.Position = 0;

			// RemainAttempt survives the round trip, so the type's serialization carries it.
			Assert.Equal(2, ((AuthenticationWithRemainAttemptException)formatter.Deserialize(stream)).RemainAttempt);
		}
	}
}
