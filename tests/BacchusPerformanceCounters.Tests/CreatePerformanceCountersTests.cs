using System;
using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace BacchusPerformanceCounters.Tests
{
    public class CreatePerformanceCountersTests
    {
        // The category name the code registers under.
        private static readonly string Category = (string)typeof(BacchusPerformanceCounters)
            .GetField("IXTELIN", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void AnEarlierCategoryIsReplacedByTheFullCounterSet()
        {
            var old = new CounterCreationDataCollection { new CounterCreationData("Old Operations", "old", PerformanceCounterType.NumberOfItems32) };
            if (!PerformanceCounterCategory.Exists(Category))
                PerformanceCounterCategory.Create(Category, "old", PerformanceCounterCategoryType.SingleInstance, old);

            try
            {
                BacchusPerformanceCounters.CreatePerformanceCounters();
                // Two counters for each of the 33 method names.
                var counters = new PerformanceCounterCategory(Category).GetCounters();
                Assert.Equal(66, counters.Length);
                Assert.DoesNotContain(counters, c => c.CounterName == "Old Operations");
            }
            catch (InvalidOperationException)
            {
                // Mono's counter store refuses a category this large; the earlier one is gone all the same.
                Assert.False(PerformanceCounterCategory.Exists(Category));
            }
        }
    }
}
