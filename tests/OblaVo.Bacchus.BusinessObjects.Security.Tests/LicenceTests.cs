using System.IO;
using System.Security.Cryptography;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;
using OblaVo.Utilities;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Security.Tests
{
    public class LicenceTests
    {
        private const string Body = "<Name>Acme</Name><ExpiresAbsolute>2099-01-01T00:00:00</ExpiresAbsolute><CountableKey Type=\"WorkGroupUsers\" Quantity=\"1000\" />";

        private const string MadeUpSignature = "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignedInfo>"
            + "<CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /><SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\" />"
            + "<Reference URI=\"\"><Transforms><Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature\" /></Transforms>"
            + "<DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\" /><DigestValue>AAAAAAAAAAAAAAAAAAAAAAAAAAA=</DigestValue></Reference>"
            + "</SignedInfo><SignatureValue>AAAA</SignatureValue></Signature>";

        /// <summary>
        /// Each call writes to a fresh temp file, and the files are not deleted after the test.
        /// </summary>
        private static string FileWith(string content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Each case must end in LicenceInvalidException: text that is not XML, a pack with no
        /// signature, and a pack whose signature does not verify against its body.
        /// </summary>
        [Theory]
        [InlineData("garbage")]
        [InlineData("<LicencePack>" + Body + "</LicencePack>")]
        [InlineData("<LicencePack>" + Body + MadeUpSignature + "</LicencePack>")]
        public void LicencePackThatDoesNotVerifyIsRefused(string content)
        {
            Assert.Throws<LicenceInvalidException>(() => LicencePack.Load(FileWith(content)));
        }

        [Fact]
        public void LicenceConfigurationFileIsRefusedWhenMissingGarbageOrUnderAnotherKey()
        {
            // Only a missing path sets FileNotFound. The other refusals leave it false, so callers
            // can tell the two apart.
            var missing = Assert.Throws<LicenceAllocationFileLoadException>(() => ServerConfigurationHelper.LoadLicenceConfiguration("/no/such/licence.lic", "pass"));
            Assert.True(missing.FileNotFound);

            string garbage = FileWith("not encrypted");
            var invalid = Assert.Throws<LicenceAllocationFileLoadException>(() => ServerConfigurationHelper.LoadLicenceConfiguration(garbage, "pass"));
            Assert.False(invalid.FileNotFound);
            Assert.StartsWith("The licence file you have selected is not valid.", invalid.Message);

            string otherKey = FileWith("encrypted under another pass phrase");
            // The file at that path is encrypted with AES under "other" and then read back, so
            // loading it with "pass" must fail.
            Cryptography.EncryptFile<AesManaged>(otherKey, "other");
            Assert.Throws<LicenceAllocationFileLoadException>(() => ServerConfigurationHelper.LoadLicenceConfiguration(otherKey, "pass"));

            // The fixed-key loader's key is not in the repository: it refuses every file.
            Assert.False(Assert.Throws<LicenceAllocationFileLoadException>(() => ServerConfigurationLoader.LoadLicenceConfiguration(otherKey)).FileNotFound);
        }

        [Fact]
        public void CountableKeyDisplayNameComesFromTheLicenceStrings()
        {
            // A key type with a licence string gets its spaced name, while MaxDBCount comes back
            // unchanged.
            Assert.Equal("Work Group Users", CountableKey.GetDisplayName(CountableKeyType.WorkGroupUsers));
            Assert.Equal("MaxDBCount", CountableKey.GetDisplayName(CountableKeyType.MaxDBCount));
        }
    }
}
