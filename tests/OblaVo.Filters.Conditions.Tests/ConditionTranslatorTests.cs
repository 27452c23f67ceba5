using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.CommonInterfaces;
using OblaVo.Filters.Conditions;
using OblaVo.Metadata;
using OblaVo.Utilities;
using Velnozo.SQL;
using Xunit;

namespace OblaVo.Filters.Conditions.Tests
{
    public class Employee : XPLiteObject
    {
        public Employee(Session session) : base(session) { }

        [Key(true)]
        public int ID { get; set; }
        public string Name { get; set; }
        public int Age { get; set; }
        public bool Active { get; set; }
        public DateTime JoinedDateTime { get; set; }
        public Employee Manager { get; set; }

        /// <summary>
        /// Ann joined at 14:30 and shows date and time ("g"); Alan joined at midnight and shows the
        /// date only ("d").
        /// </summary>
        [PersistentAlias("SmartDate(JoinedDateTime)")]
        public string Joined { get { return (string)EvaluateAlias("Joined"); } }

        /// <summary>
        /// Age 35 gives "Ann (420 months)".
        /// </summary>
        [PersistentAlias("Name + ' (' + ToStr(Age * 12) + ' months)'")]
        public string Label { get { return (string)EvaluateAlias("Label"); } }
    }

    /// <summary>The metadata of "Employee.*" fields, as the host program's lookup provider gives it.</summary>
    internal class EmployeeLookup : ILookupValues
    {
        private static readonly Dictionary<string, DataType> types = new Dictionary<string, DataType>
        {
            { "Employee.Name", DataType.Text }, { "Employee.Age", DataType.Number }, { "Employee.Active", DataType.YesNo },
            { "Employee.JoinedDateTime", DataType.DateTime }, { "Employee.ManagerID", DataType.ReferenceText }
        };

        /// <summary>
        /// Any other path is Unknown; such a field is translated to CustomSql.
        /// </summary>
        public DataType GetDataType(string path) { DataType t; return types.TryGetValue(path, out t) ? t : DataType.Unknown; }
        public FieldMetadata GetFieldMetadata(string path) { return new FieldMetadata { DataType = GetDataType(path) }; }
        /// <summary>
        /// Every reference field points back to Employee.
        /// </summary>
        public string GetReferenceTypeName(string path) { return "Employee"; }
        public string GetCalculatedFieldName() { return "Name"; }
        public string GetCalculatedPath(string path, int itemId) { return string.Empty; }
        public Dictionary<int, DateTimeRange> GetPeriodValues() { return new Dictionary<int, DateTimeRange>(); }
        public IList<ILookupValueHelper> LookupHelpers { get { return new List<ILookupValueHelper>(); } }
        public void RegisterHelper(ILookupValueHelper helper) { }
    }

    internal class User : IBacchusIdentityProvider
    {
        public int GetCurrentUserID() { return 7; }
        public int GetCurrentUserDepartmentID() { return 70; }
    }

    public class ConditionTranslatorTests
    {
        private static readonly DateTime Today = DateTime.Today;
        /// <summary>
        /// A new in-memory store per test, since xunit builds a new instance for each test.
        /// </summary>
        private readonly UnitOfWork uow = new UnitOfWork(new SimpleDataLayer(new InMemoryDataStore()));

        public ConditionTranslatorTests()
        {
            // Ann, active and aged 35, joined today at 14:30, which tests whole-day dates. Alan
            // joined yesterday at midnight; Bob, inactive and managed by Ann, 40 days ago; Carl
            // 400 days ago.
            var boss = Add("Ann", 35, true, Today.AddHours(14.5));
            Add("Alan", 25, true, Today.AddDays(-1));
            Add("Bob", 40, false, Today.AddDays(-40)).Manager = boss;
            Add("Carl", 50, true, Today.AddDays(-400));
            uow.CommitChanges();
        }

        private Employee Add(string name, int age, bool active, DateTime joined)
        {
            return new Employee(uow) { Name = name, Age = age, Active = active, JoinedDateTime = joined };
        }

        private static CriteriaOperator Translate(Condition condition)
        {
            condition.LookupValues = new EmployeeLookup();
            return condition.ToCriteria("Employee");
        }

        private string[] Select(Condition condition)
        {
            // The criteria run in the data store; Kept runs the same condition in memory, and both
            // must agree.
            return new XPCollection<Employee>(uow, Translate(condition)).Select(e => e.Name).OrderBy(n => n).ToArray();
        }

        /// <summary>The same test made in memory on each record, as the recurring audits make it.</summary>
        private string[] Kept(Condition condition)
        {
            // Only these four paths are supplied, so Kept suits only conditions on them.
            return uow.Query<Employee>().ToList().Where(e => condition.Evaluate(new Hashtable {
                { "Employee.Name", e.Name }, { "Employee.Age", e.Age }, { "Employee.Active", e.Active }, { "Employee.JoinedDateTime", e.JoinedDateTime } }))
                .Select(e => e.Name).OrderBy(n => n).ToArray();
        }

        private static SimpleCondition Joined(Operator code, params object[] values)
        {
            return new SimpleCondition("Employee.JoinedDateTime", code, values);
        }

        [Fact]
        public void AndOrNotConditionSelectsItsObjectsAndItsCriteriaTextParsesBack()
        {
            Condition condition = (new SimpleCondition("Employee.Name", Operator.StartingWith, "A")
                & new SimpleCondition("Employee.Age", '>', 30))
                | !new SimpleCondition("Employee.Active", Operator.True);

            Assert.Equal("(Employee.Name starting with 'A' AND Employee.Age greater than 30) OR Employee.Active is false", condition.ToString());
            // Ann starts with A and is over 30; Bob is inactive. Alan is 25, and Carl does not
            // start with A.
            Assert.Equal(new[] { "Ann", "Bob" }, Select(condition));
            Assert.Equal(new[] { "Ann", "Bob" }, Kept(condition));

            string text = Translate(condition).ToString();
            Assert.Equal("((StartsWith([Name], 'A') And ([Age] > 30)) Or ([Active] = False))", text);
            // The criteria text parses back to the same text.
            Assert.Equal(text, CriteriaOperator.Parse(text).ToString());
        }

        [Fact]
        public void SharedBaseConditionCombinedTwiceStaysAsItWas()
        {
            Condition shared = new Conjunction(new SimpleCondition("Employee.Active", Operator.True), new SimpleCondition("Employee.Age", '>', 30));
            Condition annOnly = shared & new SimpleCondition("Employee.Name", Operator.StartingWith, "A");
            Condition carlOnly = shared & new SimpleCondition("Employee.Name", Operator.StartingWith, "C");

            // Combining it with & twice left the shared conjunction unchanged.
            Assert.Equal("Employee.Active is true AND Employee.Age greater than 30", shared.ToString());
            Assert.Equal(new[] { "Ann" }, Select(annOnly));
            Assert.Equal(new[] { "Carl" }, Select(carlOnly));
        }

        [Fact]
        public void NumberContainingSelectsTheValuesWithThoseBitsSet()
        {
            // On a number, Containing tests bits. 25 (16+8+1) and 40 (32+8) have 8 set; 35
            // (32+2+1) and 50 (32+16+2) do not.
            Condition eightSet = new SimpleCondition("Employee.Age", Operator.Containing, 8);
            Assert.Equal(new[] { "Alan", "Bob" }, Select(eightSet));
            Assert.Equal(new[] { "Ann", "Carl" }, Select(!eightSet));
        }

        [Fact]
        public void DatesMeanWholeDaysAndPeriodsResolveFromToday()
        {
            // Each date stands for its whole day. EqualTo Today keeps Ann despite her 14:30 time;
            // GreaterThan yesterday drops Alan, who joined yesterday; Between includes both end
            // days.
            var cases = new Dictionary<SimpleCondition, string[]>
            {
                { Joined(Operator.EqualTo, Today), new[] { "Ann" } },
                { Joined(Operator.GreaterThan, Today.AddDays(-1)), new[] { "Ann" } },
                { Joined(Operator.LessThan, Today.AddDays(-1)), new[] { "Bob", "Carl" } },
                { Joined(Operator.Between, Today.AddDays(-40), Today.AddDays(-1)), new[] { "Alan", "Bob" } },
                { Joined(Operator.Within, new Period(Period.Yesterday)), new[] { "Alan" } },
                { Joined(Operator.UpTo, new Period(Period.Yesterday)), new[] { "Alan", "Bob", "Carl" } },
                { Joined(Operator.Since, new Period(Period.Yesterday)), new[] { "Alan", "Ann" } },
                { Joined(Operator.NotNull), new[] { "Alan", "Ann", "Bob", "Carl" } },
            };
            foreach (var pair in cases)
            {
                Assert.Equal(pair.Value, Select(pair.Key));
                Assert.Equal(pair.Value, Kept(pair.Key));
            }
        }

        [Fact]
        public void TextNumberAndReferenceBranchesHandleEmptyAndNullValues()
        {
            // A null value becomes Is Null, while Empty compares with ''.
            Assert.Equal("[Name] Is Null", Translate(new SimpleCondition("Employee.Name", Operator.EqualTo, new object[] { null })).ToString());
            Assert.Equal("[Name] = ''", Translate(new SimpleCondition("Employee.Name", Operator.Empty)).ToString());
            Assert.Equal("Not ([Name] = '')", Translate(new SimpleCondition("Employee.Name", Operator.NotEmpty)).ToString());
            // A null StartingWith value and an ordering test on a YesNo field are both refused.
            Assert.Throws<NotSupportedException>(() => Translate(new SimpleCondition("Employee.Name", Operator.StartingWith, new object[] { null })));
            Assert.Throws<NotSupportedException>(() => Translate(new SimpleCondition("Employee.Active", Operator.LessThan, true)));
            Assert.Equal(new[] { "Alan", "Ann", "Carl" }, Select(new SimpleCondition("Employee.Active", Operator.EqualTo, true)));
            Assert.Equal(new[] { "Ann", "Bob" }, Select(new SimpleCondition("Employee.Age", Operator.Between, 30, 40)));
            Assert.Equal(new[] { "Alan", "Ann", "Carl" }, Select(new SimpleCondition("Employee.ManagerID", Operator.Null)));
            // Within on a reference field gives no criteria at all.
            Assert.Null(Translate(new SimpleCondition("Employee.ManagerID", Operator.Within, "none")));
            // Words and quoted phrases must all occur; a lone "*" condition selects everything.
            Assert.Equal("(Contains([Name], 'a') And Contains([Name], 'n n'))", Translate(new SimpleCondition("Employee.Name", Operator.Containing, "a \"n n\"")).ToString());
            Assert.Equal(4, Select(new Conjunction(new SimpleCondition("*"), new SimpleCondition("Employee.Age", Operator.NotLessThan, 0))).Length);
            // A field of no known type goes to the CustomSql function, which runs on the server only.
            var unknown = Translate(new SimpleCondition("Employee.Salary", Operator.EqualTo, new OblaVo.QueryBuilder.Field("Employee.Age")));
            Assert.Equal("CustomSql('Employee.Salary')", unknown.ToString());
            // The in-memory store cannot run CustomSql.
            Assert.Throws<NotImplementedException>(() => new XPCollection<Employee>(uow, unknown).Count);
        }

        [Fact]
        public void UserTokensAndCustomFunctionsEvaluate()
        {
            try
            {
                // A static setting, reset in finally so other tests do not see this provider.
                ConditionTranslator.IdentityProvider = new User();
                // -3 names the current user, -4 the current user's department.
                Assert.Equal("[Manager.ID] = 7", Translate(new SimpleCondition("Employee.ManagerID", Operator.EqualTo, -3)).ToString());
                Assert.Equal("[Manager.ID] = 70", Translate(new SimpleCondition("Employee.ManagerID", Operator.EqualTo, -4)).ToString());
                // The custom function evaluates in memory to the provider's user ID.
                Assert.Equal(7, new ExpressionEvaluator(CriteriaOperator.Parse("GetCurrentUserID()")).Evaluate(null));
            }
            finally
            {
                ConditionTranslator.IdentityProvider = null;
            }

            var ann = uow.Query<Employee>().Single(e => e.Name == "Ann");
            Assert.Equal(Today.AddHours(14.5).ToString("g"), ann.Joined);
            Assert.Equal(Today.AddDays(-1).ToString("d"), uow.Query<Employee>().Single(e => e.Name == "Alan").Joined);
            Assert.Equal("Ann (420 months)", ann.Label);
            // Both letters must occur, regardless of case; only Bob has b and o.
            Assert.Equal(new[] { "Bob" }, new XPCollection<Employee>(uow, CriteriaOperator.Parse("FullTextContains(Name, 'b AND o')")).Select(e => e.Name));
            // SmartDate has no formatting for the in-memory store's provider.
            Assert.Throws<NotSupportedException>(() => new SmartDateFunction().Format(typeof(InMemoryDataStore), "[JoinedDateTime]"));
        }
    }
}
