using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Traceability;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Tests
{
    public class WorkItem
    {
        public int ID { get; set; }
        public string FriendlyName { get { return "Item " + ID; } }
        /// <summary>
        /// Combined with other flags, AuditLog still puts Title into the change set.
        /// </summary>
        [Visibility(VisibilityTargets.AuditLog | VisibilityTargets.Reports)]
        public string Title { get; set; }
        [Visibility(VisibilityTargets.AuditLog)]
        public List<string> Tags { get; set; } = new List<string>();
    }

    public class XmlChangeSetGeneratorTests
    {
        [Fact]
        public void PropertyShownInTheAuditLogAndInReports_IsInTheChangeSet()
        {
            var xml = new XmlChangeSetGenerator().GenerateChangeSet(
                new WorkItem { ID = 3, Title = "Inspect" },
                new WorkItem { ID = 3, Title = "Inspect pump" });

            Assert.Contains("<propertyChange name=\"Title\"", xml);
            Assert.Contains("<to>Inspect pump</to>", xml);
        }

        [Fact]
        public void StringAddedToATracedList_IsRecordedAsAnAddition()
        {
            // Going from an empty list to one string records an addition named by the string
            // itself, with type String.
            var xml = new XmlChangeSetGenerator().GenerateChangeSet(
                new WorkItem { ID = 3 },
                new WorkItem { ID = 3, Tags = { "urgent" } });

            Assert.Contains("<addition typeName=\"String\" name=\"urgent\"", xml);
        }
    }
}
