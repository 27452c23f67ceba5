using System.Linq;
using System.Threading;
using Bacchus.Tests;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Server;
using OblaVo.Observer;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class UIElementListTests
	{
		static UIElementListTests()
		{
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		public UIElementListTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
			IdentityUtils.Setidentity(new TestIdentity());
			Session.Instance().SetOnline(true);
		}

		[Fact]
		public void AddedEventRepeatingAName_IndexesTheLaterElement()
		{
			UIElementList list = UIElementList.NewUIElementList();
			UIElement cause = UIElement.NewUIElement();
			list.Add(cause);

			EventChannels.Publish("UIElement", null, "Added", cause);

			Assert.Equal(2, list.Count);
			Assert.Same(cause, list.GetUIElementByName(cause.ElementName));
		}
	}
}
