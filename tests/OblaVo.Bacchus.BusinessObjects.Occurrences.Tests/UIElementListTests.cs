using System.Linq;
using OblaVo.Observer;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class UIElementListTests : StandInTests
	{
		[Fact]
		public void AddedEventRepeatingAName_IndexesTheLaterElement()
		{
			UIElementList list = UIElementList.NewUIElementList();
			UIElement cause = UIElement.NewUIElement();
			list.Add(cause);

			// The Added event adds the element a second time, and its name still finds it.
			EventChannels.Publish("UIElement", null, "Added", cause);

			Assert.Equal(2, list.Count);
			Assert.Same(cause, list.GetUIElementByName(cause.ElementName));
		}
	}
}
