using System;
using System.IO;
using System.Threading;
using Csla;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.FieldDescriptorsRegistrars;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.ReferenceListCache;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Filters.Conditions;
using Velnozo.Threading;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon.Tests
{
    /// <summary>A lookup list registered by name; its Get methods stand in for the database fetch.</summary>
    public class ProbeLookupList : BacchusLookupCollectionBase
    {
        /// <summary>
        /// Set by the parameterless Get, so a test can wait for a fetch that may finish after
        /// GetList returns.
        /// </summary>
        public static readonly ManualResetEvent Fetched = new ManualResetEvent(false);
        /// <summary>
        /// Static, so the test can see the last condition passed in.
        /// </summary>
        public static Condition LastCondition;
        public static ProbeLookupList NewProbeLookupList() { return new ProbeLookupList(); }
        public static ProbeLookupList GetProbeLookupList() { Fetched.Set(); return new ProbeLookupList(); }
        public static ProbeLookupList GetProbeLookupList(Condition condition) { LastCondition = condition; return new ProbeLookupList(); }
    }

    /// <summary>A CSLA .NET object with a foreign key, as 007's stages and costs carry.</summary>
    public class Stage : BusinessBase<Stage>
    {
        public int StageTypeID { get; set; }
        public string TargetDate { get; set; }
        protected override void AddBusinessRules()
        {
            // The message names "Stage Type". The tests expect -1 to count as no value and 4 as a
            // value.
            ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("StageTypeID", "Stage Type"));
        }
        public void Check(RuleMethod rule = null)
        {
            // With no rule given, every rule is checked; otherwise only the one passed in.
            if (rule == null) ValidationRules.CheckRules(); else ValidationRules.CheckRule(rule);
        }
    }

    /// <summary>
    /// IClassFixture makes xunit build one Startup for all tests in this class and dispose of it
    /// after them.
    /// </summary>
    public class JobTests : IClassFixture<JobTests.Startup>
    {
        /// <summary>What 068's Global does at start (FieldDescriptorsRegistrar.Register), run once; stops the work manager at exit.</summary>
        public class Startup : IDisposable
        {
            public Startup()
            {
                // The cache opens async operations on the current context, which xunit's context waits for.
                var t = new Thread(() => GC.KeepAlive(LookupListFactory.Instance));
                // A new thread has no synchronization context, so the instance is created away
                // from xunit's. Joining makes it exist before Register runs.
                t.Start();
                t.Join();
                FieldDescriptorsRegistrar.Register();
            }
            public void Dispose() { WorkManager.Instance.Dispose(); }
        }

        public JobTests(Startup startup) { }

        [Fact]
        public void StartupRegistration_LoadsTheIncidentsAssemblyBesideThisOne()
        {
            // CodeBase is a URI. LocalPath turns it into a file path to compare with the base
            // directory.
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OblaVo.Bacchus.BusinessObjects.Incidents.dll"),
                new Uri(ObjectTypeFactory.Instance.GetType("Incident").Assembly.CodeBase).LocalPath);
        }

        [Fact]
        public void StartupRegistration_RegistersDescriptorsAndListsReachableByName()
        {
            var store = ObjectDescriptorStore.Instance;
            Assert.Equal("Location.Name", store.GetObjectDescriptor("Location").DefaultSearchFields);
            Assert.Equal("DepartmentName", store.GetFieldDescriptor("UserAccount", "DepartmentID").DisplayFieldName);
            Assert.Equal("SupplierName", store.GetFieldDescriptor("UserAccount", "SupplierID").DisplayFieldName);
            Assert.Equal("PersonName", store.GetFieldDescriptor("AnalysisFolderPublishedToItem", "PersonID").DisplayFieldName);
            Assert.NotNull(store.GetObjectDescriptor("Document"));
            Assert.NotNull(store.GetObjectDescriptor("Customer"));

            Assert.IsType<GroupLookupList>(LookupListFactory.Instance.NewLookupList("Group"));
            Assert.Equal(SecurableCommandID.CurrencyAddEdit, LookupListFactory.Instance.GetListDescriptor("Currency").SecurableCommandID);
            Assert.Equal(typeof(Currency), ObjectTypeFactory.Instance.GetType("Currency"));
            Assert.Equal(typeof(Title), ObjectTypeFactory.Instance.GetType("Title"));
            Assert.IsType<CurrencyList>(ListFactory.Instance.NewList("Currency"));
            Assert.Equal("Area of Standard", ListFactory.Instance.GetManagedListDescriptorByKey("AreaOfStandard").DisplayName);
            // A name that was never registered gives null, not an exception.
            Assert.Null(ListFactory.Instance.NewList("Nothing"));
        }

        [Fact]
        public void LookupListFactory_IsTheReferenceListCachesFactory_NewByNameThenFetchedByGetLookupList()
        {
            LookupListFactory.Instance.Register("Probe", typeof(ProbeLookupList), SecurableCommandID.None, FieldDataSubType.None);
            // Registering with LookupListFactory is enough for the cache, because the cache's
            // factory is that same instance.
            Assert.Same(LookupListFactory.Instance, ReferenceListCache.Instance.ReferenceListFactory);

            // With no context, the cache's async fetch does not queue on xunit's context.
            SynchronizationContext.SetSynchronizationContext(null);
            Assert.IsType<ProbeLookupList>(ReferenceListCache.Instance.GetList("Probe"));
            // The fetch can still be running after GetList returns, so the test waits up to 10
            // seconds for Fetched.
            Assert.True(ProbeLookupList.Fetched.WaitOne(TimeSpan.FromSeconds(10)));

            var condition = new SimpleCondition("Name", Operator.Equal, "x");
            Assert.IsType<ProbeLookupList>(LookupListFactory.Instance.GetLookupList("Probe", condition));
            // The condition object reaches the Get method as the same instance.
            Assert.Same(condition, ProbeLookupList.LastCondition);
            Assert.Null(LookupListFactory.Instance.GetLookupList("Nothing", condition));
        }

        [Fact]
        public void CommonRules_OnACslaObject_ForeignKeyRequiredAndAssertedErrorsAndWarnings()
        {
            // A key of -1 counts as missing, so ForeignKeyRequired breaks.
            var stage = new Stage { StageTypeID = -1 };
            stage.Check();
            Assert.False(stage.IsValid);
            Assert.Equal("You must enter a value for Stage Type", stage.BrokenRulesCollection.GetFirstBrokenRule("StageTypeID").Description);
            stage.StageTypeID = 4;
            stage.Check();
            Assert.True(stage.IsValid);

            stage.Check(CommonRuleFactory.AssertWarning("TargetDate", "Overdue"));
            // AssertWarning breaks as a warning and leaves the error count at zero.
            Assert.Equal(1, stage.BrokenRulesCollection.WarningCount);
            Assert.Equal(0, stage.BrokenRulesCollection.ErrorCount);
            stage.Check(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", "Changed by {0}"));
            Assert.Equal(1, stage.BrokenRulesCollection.ErrorCount);
            // Here {0} stays in the description as written, unlike the warning below.
            Assert.Equal("Changed by {0}", stage.BrokenRulesCollection.GetFirstBrokenRule("ObjectConcurrency").Description);

            // A warning's {0} shows the value of its property, as 007's overdue warning expects.
            stage.TargetDate = "01/05/2020";
            stage.Check(CommonRuleFactory.AssertWarning("TargetDate", "Overdue since {0}"));
            Assert.Contains(stage.BrokenRulesCollection, rule => rule.Description == "Overdue since 01/05/2020");
        }

        [Fact]
        public void SmartDateFormat_ShowsTimeOnlyWhenThereIsOne()
        {
            var raised = new SmartDate(new DateTime(2020, 5, 1, 14, 30, 0));
            // A value with a time of day gets "g" and a date at midnight gets "d", through either
            // form of ApplyFormat.
            raised.ApplyFormat();
            Assert.Equal("g", raised.FormatString);
            var due = new SmartDate(new DateTime(2020, 5, 1));
            SmartDateFormat.ApplyFormat(ref due);
            Assert.Equal("d", due.FormatString);
            // An empty SmartDate keeps whatever format it had.
            var empty = new SmartDate(true);
            string format = empty.FormatString;
            empty.ApplyFormat();
            Assert.Equal(format, empty.FormatString);
        }
    }
}
