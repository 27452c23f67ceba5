using OblaVo.Bacchus.Security.Poco;
using Xunit;

namespace OblaVo.Bacchus.Security.Poco.Tests
{
    public class HierarchicalNodeTests
    {
        [Fact]
        public void ANodeDescendsFromItselfAndEveryAncestorOnly()
        {
            var root = new HierarchicalNode(null) { ID = 1 };
            var middle = new HierarchicalNode(root) { ID = 3 };
            var leaf = new HierarchicalNode(middle) { ID = 7 };

            // A node counts as its own descendant. The check walks only up through parents, so the
            // root descends from no child.
            Assert.True(leaf.IsDecendantOf(7));
            Assert.True(leaf.IsDecendantOf(3));
            Assert.True(leaf.IsDecendantOf(1));
            Assert.False(leaf.IsDecendantOf(2));
            Assert.False(root.IsDecendantOf(3));
        }
    }
}
