using System;
using System.IO;
using System.Security.Cryptography;
using OblaVo;
using OblaVo.Utilities;
using Xunit;

namespace OblaVo.Utilities.Tests
{
	public class UtilitiesTests
	{
		/// <summary>
		/// The non-ASCII Ü checks that the text survives encryption byte for byte.
		/// </summary>
		private const string Xml = "<ServerConfiguration xmlns=\"http://schemas.datacontract.org/2004/07/x\"><Name>Ü</Name></ServerConfiguration>";

		[Fact]
		public void AnEncryptedFileReadsBackOnlyWithItsPassPhrase()
		{
			// GetTempFileName creates the file; the finally removes it whatever fails.
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, Xml);
				Cryptography.EncryptFile<AesManaged>(file, "phrase");

				Assert.DoesNotContain("ServerConfiguration", File.ReadAllText(file));
				Assert.Equal(Xml, Cryptography.DecryptFileToString<AesManaged>(file, "phrase"));
				// ThrowsAny because a wrong pass phrase may surface as any CryptographicException
				// subtype.
				Assert.ThrowsAny<CryptographicException>(() => Cryptography.DecryptFileToString<AesManaged>(file, "other"));

				File.WriteAllText(file, Xml);
				// A file that was never encrypted fails to decrypt too, here through the overload
				// without a type argument.
				Assert.ThrowsAny<CryptographicException>(() => Cryptography.DecryptFileToString(file, "phrase"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void DatesAreOverdueOnceTheirDayOrMomentHasPassed()
		{
			// Midnight today is not overdue though that moment has passed, while a minute ago is:
			// a bare date counts by day, a time by moment.
			Assert.False(DateUtilities.DateIsOverdue(DateTime.Today));
			Assert.True(DateUtilities.DateIsOverdue(DateTime.Today.AddDays(-1)));
			Assert.True(DateUtilities.DateIsOverdue(DateTime.Now.AddMinutes(-1)));
			Assert.False(DateUtilities.DateIsOverdue(DateTime.Now.AddMinutes(1)));
		}

		[Fact]
		public void PathsSplitAtTheLastBackslash()
		{
			Assert.Equal("Pharmacy", PathUtilities.GetPathLeaf(@"Site\Ward\Pharmacy"));
			Assert.Equal(@"Site\Ward", PathUtilities.GetPathMinusLeaf(@"Site\Ward\Pharmacy"));
			Assert.Equal("Site", PathUtilities.GetPathLeaf("Site"));
			// With no backslash the whole path is the leaf and the rest is empty.
			Assert.Equal("", PathUtilities.GetPathMinusLeaf("Site"));
		}

		[Fact]
		public void OnlyAbsoluteWebAddressesAreUrls()
		{
			Assert.True(FileUtilities.IsURLValid("http://www.example.com/a?b=1"));
			// Only absolute addresses with a scheme pass; a bare host, a drive path or a rooted
			// path does not.
			Assert.False(FileUtilities.IsURLValid("www.example.com"));
			Assert.False(FileUtilities.IsURLValid(@"C:\Docs\Policy.docx"));
			Assert.False(FileUtilities.IsURLValid("/home/docs/Policy.docx"));
			Assert.True(FileUtilities.IsUNC(@"\\server\share\Policy.docx"));
			Assert.False(FileUtilities.IsUNC(@"C:\Docs\Policy.docx"));
		}

		/// <summary>
		/// The last run of digits or letters is bumped with carry, keeping width and case: R09 to
		/// R10, Az to Ba, Z to AA. A reference ending in neither gets 1 appended.
		/// </summary>
		[Theory]
		[InlineData("1", "2")]
		[InlineData("9", "10")]
		[InlineData("1.9", "1.10")]
		[InlineData("R09", "R10")]
		[InlineData("A", "B")]
		[InlineData("Az", "Ba")]
		[InlineData("Z", "AA")]
		[InlineData("2-", "2-1")]
		public void RevisionReferencesCountUp(string reference, string next)
		{
			Assert.Equal(next, StringBumper.Bump(reference));
		}

		/// <summary>
		/// Its members are private to Base and reached through a Derived instance, so the helper
		/// has to search base types.
		/// </summary>
		private class Base
		{
			private bool _isChild = true;
			public bool IsChild { get { return _isChild; } }
			private string Echo(object sender, EventArgs e) { return "base"; }
		}

		private class Derived : Base
		{
		}

		[Fact]
		public void PrivateMembersOfBaseClassesAreReached()
		{
			var target = new Derived();
			ReflectionHelper.SetPrivateFieldValue(target, "_isChild", false);

			Assert.False(target.IsChild);
			Assert.False(ReflectionHelper.GetPrivateFieldValue<bool>(target, "_isChild"));
			Assert.Equal("base", ReflectionHelper.GetMethodInfo(target, "Echo", new object[] { this, EventArgs.Empty }).Invoke(target, new object[] { this, EventArgs.Empty }));
			// A name found on no type in the chain throws MissingFieldException.
			Assert.Throws<MissingFieldException>(() => ReflectionHelper.SetPrivateFieldValue(target, "mMissing", 1));
		}
	}
}
