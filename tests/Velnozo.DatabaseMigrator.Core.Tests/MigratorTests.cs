using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations;
using Xunit;

namespace Velnozo.DatabaseMigrator.Core.Tests
{
    public class MigratorTests
    {
        // No SQL Server runs here: the upgrade ends at the connection.
        private const string LocalConnection = "Data Source=localhost;Initial Catalog=LorbeLia5;User ID=sa;Password=x;Connect Timeout=3";

        private static Assembly Migrations
        {
            get { return typeof(M20091111103000_UpdateDatabaseInfoMigration).Assembly; }
        }

        [Fact]
        public void UpgradeAgainstAnUnreachableServerEndsAtTheConnectionError()
        {
            // As the program runs it: version check first (friendly message), then the migration.
            var checkError = Assert.Throws<DatabaseException>(() => new SqlServerDatabaseFinder().ValidateDatabaseVersion(LocalConnection));
            Assert.Contains(checkError.Message, new[] { ErrorStrings.SErrorConnectingToServer, ErrorStrings.SUnknownErrorConnecting });

            // The controller takes the migrations' assembly name rather than the assembly, plus a
            // provider name.
            var controller = new MigrationController(Migrations.GetName().Name, "SqlServer2005", new MigrationLogger());
            // The migration itself gets no mapping, so the raw SqlException reaches the caller.
            Assert.Throws<SqlException>(() => controller.PerformMigration(LocalConnection));
        }

        [Theory]
        [InlineData(11, 4060, "SErrorConnectingToDatabase")]
        [InlineData(14, 18456, "SErrorAuthenticatingToDatabase")]
        [InlineData(20, -2, "SErrorConnectingToServer")]
        [InlineData(20, 53, "SErrorConnectingToServer")]
        [InlineData(14, 4060, "SUnknownErrorConnecting")]
        public void SqlErrorsMapToTheirMessages(byte errorClass, int number, string expectedKey)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            // SqlError has no public constructor, so the one with the fewest parameters is used.
            // Every argument starts as a zero or null default.
            var errorCtor = typeof(SqlError).GetConstructors(flags).OrderBy(c => c.GetParameters().Length).First();
            var args = errorCtor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            // These indexes assume that constructor takes the number first and the class third.
            args[0] = number;
            args[2] = errorClass;
            // Passing true allows the non-public parameterless constructor.
            var errors = (SqlErrorCollection) Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", flags).Invoke(errors, new[] { errorCtor.Invoke(args) });
            // CreateException is static and non-public. The second argument is passed as the
            // server version string.
            var exception = typeof(SqlException).GetMethod("CreateException", flags, null, new[] { typeof(SqlErrorCollection), typeof(string) }, null)
                .Invoke(null, new object[] { errors, "11.0" });

            var message = typeof(SqlServerDatabaseFinder).GetMethod("MapSqlExceptionMessage", flags).Invoke(null, new[] { exception });

            // The expected text is looked up by key, so the test follows the resource strings. The
            // 4060 rows show that the class as well as the number picks the message.
            Assert.Equal(ErrorStrings.ResourceManager.GetString(expectedKey), message);
        }

        [Fact]
        public void LoggerPublishesEachLogLine()
        {
            var logger = new MigrationLogger();
            var lines = new List<string>();
            // Subscribe before logging: only lines raised after this point are collected.
            logger.MigrationMessageLogged += (s, e) => lines.Add(e.LogMessage);

            logger.Started(new List<long> { 20091111103000 }, 20120808112556);
            logger.MigrateUp(20091111140345, "M20091111140345_AddOccurrenceFolderTable");
            // The placeholder is published as "<Formatted String>", not left as {0}.
            logger.ApplyingDBChange("SET IDENTITY_INSERT {0} ON");
            // Trace publishes nothing, so it takes no index below.
            logger.Trace("not published");
            // One exception publishes several lines: a header, the version, the message and more.
            // The inner exception appears as "Caused by:" at index 7; index 6 is not checked.
            logger.Exception(20091111140345, "M20091111140345_AddOccurrenceFolderTable", new Exception("boom", new Exception("cause")));

            Assert.Equal("Latest version applied : 20091111103000.  Target version : 20120808112556", lines[0]);
            Assert.Equal("Applying 20091111140345: M20091111140345_AddOccurrenceFolderTable", lines[1]);
            Assert.Equal("SET IDENTITY_INSERT <Formatted String> ON", lines[2]);
            Assert.Equal("============ Error Detail ============", lines[3]);
            Assert.Equal("Error in migration: 20091111140345", lines[4]);
            Assert.Equal("boom", lines[5]);
            Assert.StartsWith("Caused by: System.Exception: cause", lines[7]);
        }

        [Fact]
        public void MigrationsRunInTheOrderOfTheirFourteenDigitVersions()
        {
            // Only exported types carrying MigrationAttribute count as migrations.
            var versions = Migrations.GetExportedTypes()
                .Select(t => new { Type = t, Attribute = (MigrationAttribute) Attribute.GetCustomAttribute(t, typeof(MigrationAttribute)) })
                .Where(m => m.Attribute != null)
                .OrderBy(m => m.Attribute.Version)
                .ToList();

            // With every version 14 digits long, numeric order and the text order of the type
            // names agree.
            Assert.All(versions, m => Assert.Equal(14, m.Attribute.Version.ToString().Length));
            Assert.Equal(typeof(M20091111103000_UpdateDatabaseInfoMigration), versions[0].Type);
        }

        [Fact]
        public void PublishedToItemTableGetsItsOwnPrimaryKey()
        {
            var database = new RecordingProvider();
            // Database is a transparent proxy, so Up runs with no server and every provider call
            // is recorded.
            new M20091111163059_AddOccurrenceFolderPublishedToItemTable { Database = (ITransformationProvider) database.GetTransparentProxy() }.Up();

            // Single requires exactly one AddPrimaryKey call. Its second argument must name this
            // table.
            var primaryKey = database.Calls.Single(c => c.MethodName == "AddPrimaryKey");
            Assert.Equal("OccurrenceFolderPublishedToItem", primaryKey.Args[1]);
        }

        // Records the calls a migration makes on its Database.
        private class RecordingProvider : RealProxy
        {
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();

            /// <summary>
            /// Built over the interface type, so GetTransparentProxy can be cast to
            /// ITransformationProvider.
            /// </summary>
            public RecordingProvider() : base(typeof(ITransformationProvider)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage) msg;
                Calls.Add(call);
                var returnType = ((MethodInfo) call.MethodBase).ReturnType;
                // A value-type return gets its default, because a null there could not be unboxed
                // by the caller. Void and reference returns give null.
                var result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                // No out arguments: null with a count of zero.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
