using System.Collections;
using OblaVo.Filters.Conditions;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Tests
{
    public class ConditionTests
    {
        [Fact]
        public void IsEmployeeTrue_BecomesNoSupplierAndNoCustomer()
        {
            var filter = new CompoundCondition(new SimpleCondition("Person.IsEmployee", Operator.IsTrue));

            ConditionUtils.ReplacePersonIsEmployeeCondition(filter);

            var replaced = (CompoundCondition)filter.Conditions[0];
            Assert.Equal(Junction.And, replaced.Junction);
            Assert.Equal("Person.SupplierID", ((SimpleCondition)replaced.Conditions[0]).FieldName);
            Assert.Equal(Operator.IsNull, ((SimpleCondition)replaced.Conditions[1]).Code);
        }

        [Fact]
        public void Comparers_SeeChangedConditionsAndViews()
        {
            var comparer = new ConditionComparer();
            Assert.True(comparer.AreEqual(new SimpleCondition("A.Name", Operator.Equality, "x"), new SimpleCondition("A.Name", Operator.Equality, "x")));
            Assert.False(comparer.AreEqual(new SimpleCondition("A.Name", Operator.Equality, "x"), new SimpleCondition("A.Name", Operator.Equality, "y")));

            // Only a change in the middle view differs.
            var views = new ViewInfoComparer();
            Assert.False(views.AreEqual(new ArrayList { "a", "b", "c" }, new ArrayList { "a", "B", "c" }));
            Assert.True(views.AreEqual(new ArrayList { "a", "b", "c" }, new ArrayList { "a", "b", "c" }));
        }

        [Fact]
        public void GridViews_WrittenToXmlStringsTwice_KeepTheirStreamsOpen()
        {
            var grids = ViewUtils.GetGridDataList(new ArrayList { "<grid/>DefaultRelationIndex2" });

            ViewUtils.GetXmlStringsList(grids);

            Assert.Equal(new ArrayList { "<grid/>DefaultRelationIndex2" }, ViewUtils.GetXmlStringsList(grids));
        }
    }
}
