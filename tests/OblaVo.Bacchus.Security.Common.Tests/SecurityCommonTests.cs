using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using OblaVo.Bacchus.Security.Common;
using Xunit;

namespace OblaVo.Bacchus.Security.Common.Tests
{
    public class SQLExceptionHelperTests
    {
        // SqlException has no public constructor: built the way SqlClient builds it.
        private static SqlException Sql(byte errorClass, int number)
        {
            const BindingFlags np = BindingFlags.NonPublic | BindingFlags.Instance;
            // Only the number and class vary between cases; the other SqlError arguments stay
            // fixed.
            var error = (SqlError)typeof(SqlError).GetConstructors(np).First(c => c.GetParameters().Length == 8)
                .Invoke(new object[] { number, (byte)0, errorClass, "srv", "msg", "", 0, null });
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", np).Invoke(errors, new object[] { error });
            return (SqlException)typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static,
                null, new[] { typeof(SqlErrorCollection), typeof(string) }, null).Invoke(null, new object[] { errors, "11.0" });
        }

        [Fact]
        public void UnreachableServer_IsTranslatedToAFriendlyMessage()
        {
            var exception = Record.Exception(() =>
            {
                // Port 1 on loopback is expected to refuse the connection. The 2-second timeout
                // keeps the failure quick.
                using (var connection = new SqlConnection("Data Source=127.0.0.1,1;Initial Catalog=Bacchus;User ID=u;Password=p;Connect Timeout=2"))
                {
                    connection.Open();
                }
            });

            var type = SQLExceptionHelper.GetSQLExceptionType(exception);
            Assert.IsType<SqlException>(exception);
            Assert.NotEqual(SQLExceptionType.None, type);
            Assert.False(string.IsNullOrEmpty(SQLExceptionHelper.GetFriendlySQLError(type)));
        }

        /// <summary>
        /// The same number can classify differently by class: -2 is a timeout at class 11 but a
        /// failure to connect at class 20. Number 1 is Unknown at class 14 but None at class 17.
        /// </summary>
        [Theory]
        [InlineData(11, 4060, SQLExceptionType.FailureToConnect)]
        [InlineData(11, -2, SQLExceptionType.CommandTimeout)]
        [InlineData(14, 18456, SQLExceptionType.FailedLogin)]
        [InlineData(14, 1, SQLExceptionType.Unknown)]
        [InlineData(16, 208, SQLExceptionType.CommandExecution)]
        [InlineData(20, 233, SQLExceptionType.FailedLogin)]
        [InlineData(20, 53, SQLExceptionType.FailureToConnect)]
        [InlineData(20, -2, SQLExceptionType.FailureToConnect)]
        [InlineData(20, 0, SQLExceptionType.Unknown)]
        [InlineData(17, 1, SQLExceptionType.None)]
        public void SqlErrors_AreClassifiedByClassAndNumber(byte errorClass, int number, SQLExceptionType expected)
        {
            Assert.Equal(expected, SQLExceptionHelper.GetSQLExceptionType(Sql(errorClass, number)));
        }

        [Fact]
        public void OtherExceptions_AreClassifiedByType()
        {
            // An InvalidOperationException of any kind counts as a pool timeout. A null exception
            // gives None rather than throwing.
            Assert.Equal(SQLExceptionType.ConnectionPoolTimeout, SQLExceptionHelper.GetSQLExceptionType(new InvalidOperationException()));
            Assert.Equal(SQLExceptionType.None, SQLExceptionHelper.GetSQLExceptionType(new Exception()));
            Assert.Equal(SQLExceptionType.None, SQLExceptionHelper.GetSQLExceptionType(null));
        }

        [Fact]
        public void FriendlyMessages_ComeFromTheSQLErrorsResource()
        {
            var texts = new[] { SQLExceptionType.FailedLogin, SQLExceptionType.FailureToConnect, SQLExceptionType.CommandTimeout,
                SQLExceptionType.CommandExecution, SQLExceptionType.Unknown }.Select(SQLExceptionHelper.GetFriendlySQLError).ToList();

            Assert.All(texts, t => Assert.False(string.IsNullOrEmpty(t)));
            // Each error kind must map to its own text.
            Assert.Equal(texts.Count, texts.Distinct().Count());
            Assert.Null(SQLExceptionHelper.GetFriendlySQLError(SQLExceptionType.None));
            Assert.Null(SQLExceptionHelper.GetFriendlySQLError(SQLExceptionType.ConnectionPoolTimeout));
        }

        [Theory]
        [InlineData("Data Source=srv;Initial Catalog=db;Integrated Security=True", "srv", "db")]
        [InlineData("User ID=u;INITIAL CATALOG=db;data source=srv\\inst", "srv\\inst", "db")]
        [InlineData("Server=srv;Database=db", "", "")]
        public void ParseConnectionString_FindsServerAndDatabase(string connectionString, string server, string database)
        {
            string serverName, databaseName;
            SQLExceptionHelper.ParseConnectionString(connectionString, out serverName, out databaseName);
            Assert.Equal(server, serverName);
            Assert.Equal(database, databaseName);
        }
    }

    public class ResourceTextTests
    {
        [Fact]
        public void UnknownLabel_IsEmptyFromTheLabelStore()
        {
            Assert.Equal(string.Empty, ResourceText.GetString("Incident.NoSuchLabel", "en"));
        }

        [Theory]
        [InlineData("Order.OrderDate", "Date")]
        [InlineData("Incident.ReceiptDate", "Receipt Date")]
        [InlineData("CustomerName", "Customer Name")]
        public void DefaultLabel_IsMadeReadableFromTheKey(string key, string expected)
        {
            Assert.Equal(expected, ResourceText.GetDefault(key));
        }
    }

    public class ActiveDirectoryServiceTests
    {
        [Fact]
        public void OffTheDomain_NoUserIsFoundOrAuthenticated()
        {
            var service = new ActiveDirectoryService();
            // Off the domain, a lookup returns null and authentication fails instead of throwing.
            Assert.Null(service.GetADUserInfo("CORP\\jsmith"));
            Assert.False(service.Authenticate("jsmith", "secret"));
        }

        [Fact]
        public void GroupIntegration_StartsAndStopsTheRefreshTimer()
        {
            using (var service = new ActiveDirectoryService())
            {
                // Switching group integration on or off starts or stops the refresh timer at once.
                service.GroupIntegrationEnabled = true;
                Assert.True(service.Started);
                service.GroupIntegrationEnabled = false;
                Assert.False(service.Started);
            }
        }
    }

    public class BaseTimerServiceTests
    {
        private sealed class CountingService : BaseTimerService
        {
            public int Ticks;

            protected override System.Collections.Generic.List<double> GetIntervals()
            {
                return new System.Collections.Generic.List<double> { 50 };
            }

            protected override void OnTimer()
            {
                // Interlocked is used because OnTimer runs on the timer thread while the test
                // reads Ticks. Stop is called inside the second tick.
                if (Interlocked.Increment(ref Ticks) == 2)
                {
                    Stop();
                }
            }
        }

        [Fact]
        public void Timer_RearmsAfterEachTick_UntilStoppedInsideOnTimer()
        {
            using (var service = new CountingService())
            {
                service.Start();
                // This polls for up to about 2 seconds for the second tick.
                for (var i = 0; i < 100 && service.Ticks < 2; i++)
                {
                    Thread.Sleep(20);
                }

                // The extra wait gives a third tick time to happen, proving that Stop inside
                // OnTimer keeps the timer from re-arming.
                Thread.Sleep(300);
                Assert.Equal(2, service.Ticks);
                Assert.False(service.Started);
            }
        }
    }

    public class EnumTests
    {
        [Theory]
        [InlineData(typeof(SecurableCommandID))]
        [InlineData(typeof(SecurableObjectType))]
        [InlineData(typeof(AuthenticationMode))]
        [InlineData(typeof(ClientType))]
        public void EveryMember_HasItsOwnValue(Type enumType)
        {
            // Permissions and object kinds are stored and switched on by number.
            var values = Enum.GetValues(enumType).Cast<object>().Select(Convert.ToInt64).ToList();
            Assert.Equal(values.Count, values.Distinct().Count());
        }
    }
}
