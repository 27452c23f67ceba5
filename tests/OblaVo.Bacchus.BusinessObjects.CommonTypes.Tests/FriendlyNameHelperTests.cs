using OblaVo.Bacchus.BusinessObjects.Attributes;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Tests
{
    public class Contact
    {
        public string FriendlyName { get; set; }
        public override string ToString() { return "Contact/7"; }
    }

    public class FriendlyNameHelperTests
    {
        [Fact]
        public void ObjectWhoseFriendlyNameIsNotYetSet_IsNamedByItsToString()
        {
            // FriendlyName is still null on a new Contact, so GetFriendlyName falls back to
            // ToString.
            Assert.Equal("Contact/7", FriendlyNameHelper.GetFriendlyName(new Contact()));
        }
    }
}
