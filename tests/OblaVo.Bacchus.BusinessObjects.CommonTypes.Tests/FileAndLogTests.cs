using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Traceability;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Tests
{
    /// <summary>
    /// CreateLogger must build this type through its (string, string) constructor. The arguments
    /// are kept to check that they arrive unchanged and in order.
    /// </summary>
    public class MemoryAuditLog : AuditLog
    {
        public readonly object[] Args;
        public MemoryAuditLog(string connectionString, string dbType) { Args = new object[] { connectionString, dbType }; }
        /// <summary>
        /// Every entry gets ID 1, and nothing is stored.
        /// </summary>
        public override AuditLogEntry BeginEntry() { return new AuditLogEntry(1); }
        public override AuditLogEntry CommitEntry(AuditLogEntry entry) { return entry; }
        public override void RollbackEntry(AuditLogEntry entry) { }
    }

    /// <summary>
    /// Only Text is marked for the audit log. Colour is marked only for the grid, so it must stay
    /// out of a change set.
    /// </summary>
    public class Note
    {
        public int ID { get; set; }
        public string FriendlyName { get { return "Note " + ID; } }
        [Visibility(VisibilityTargets.AuditLog)]
        public string Text { get; set; }
        [Visibility(VisibilityTargets.Grid)]
        public string Colour { get; set; }
    }

    public class FileAndLogTests
    {
        [Fact]
        public void GotoFile_RoundTripsItsConditions_AndRejectsOtherXml()
        {
            string path = Path.GetTempFileName();
            GotoFile gotoFile = GotoFile.Create("Bacchus", 7);
            gotoFile.AddConditionID(9);
            File.WriteAllBytes(path, gotoFile.GetData().ToArray());

            // The condition given to Create comes first, then the one added: 7, 9.
            GotoFile read = GotoFile.OpenFile(path, false);
            Assert.Equal("Bacchus", read.Database);
            Assert.Equal(new[] { 7, 9 }, read.ConditionIDS);

            // An unclosed element is not a goto file; OpenFile must wrap the failure in
            // GotoFileLoadException and give it a message.
            File.WriteAllText(path, "<goto database='x'>");
            var ex = Assert.Throws<GotoFileLoadException>(() => GotoFile.OpenFile(path, false));
            Assert.False(string.IsNullOrEmpty(ex.Message));
            File.Delete(path);
        }

        [Fact]
        public void EventLogEntry_GoesToThePublishersLog()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bacchus-eventlog-" + Guid.NewGuid().ToString("N"));
            // Mono's event log is pointed at a file-backed store in a fresh folder, so the single
            // file found below is this test's entry.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dir);

            EventLogStringWriter.WriteEntry("Server stopped", EventLogEntryType.Warning);

            string entry = File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "BacchusTests")).Single());
            Assert.Contains("BacchusCommonTypesTests", entry);
            Assert.Contains("Server stopped", entry);
        }

        [Fact]
        public void AuditLogger_IsTheConfiguredType_MadeWithTheCallersArguments()
        {
            var logger = Assert.IsType<MemoryAuditLog>(AuditLog.CreateLogger("data source=localhost", "SqlServer"));
            Assert.Equal(new object[] { "data source=localhost", "SqlServer" }, logger.Args);
        }

        [Fact]
        public void ChangeSet_HoldsOnlyAuditLogProperties()
        {
            // Colour changes from red to blue, but only AuditLog properties may appear in the
            // change set.
            var xml = new XmlChangeSetGenerator().GenerateChangeSet(
                new Note { ID = 3, Text = "old", Colour = "red" },
                new Note { ID = 3, Text = "new", Colour = "blue" });

            Assert.Contains("<propertyChange name=\"Text\"", xml);
            Assert.Contains("<from>old</from>", xml);
            Assert.Contains("<to>new</to>", xml);
            Assert.DoesNotContain("Colour", xml);
        }
    }
}
