using System;
using System.Data;
using System.Data.SqlClient;
using OblaVo.Bacchus.DataAccess;
using Xunit;

namespace OblaVo.Bacchus.DataAccess.Tests
{
    public class ConnectionFactoryTests
    {
        [Fact]
        public void NullAndTheNullStandInAreSentAsDatabaseNull()
        {
            // The third argument is the value that stands for null; a value equal to it is sent as
            // DBNull.
            Assert.Equal(DBNull.Value, ConnectionFactory.GetParameter("@a", null, 0).Value);
            Assert.Equal(DBNull.Value, ConnectionFactory.GetParameter("@a", 0, 0).Value);
            Assert.Equal(5, ConnectionFactory.GetParameter("@a", 5, 0).Value);
            // A long 0 is not the int 0 given as the null stand-in.
            Assert.Equal(0L, ConnectionFactory.GetParameter("@a", 0L, 0).Value);
        }

        [Fact]
        public void TheGivenTypeReplacesTheTypeTakenFromTheValue()
        {
            // The type is given because a DBNull value carries no type of its own from which
            // DateTime could be taken.
            var param = ConnectionFactory.GetParameter("@when", DateTime.MinValue, DateTime.MinValue, DbType.DateTime);
            Assert.Equal(DBNull.Value, param.Value);
            Assert.Equal(DbType.DateTime, param.DbType);
        }

        [Fact]
        public void EmptyParametersAndConnectionsAreSqlServerOnes()
        {
            // One SqlParameter per name, each starting as DBNull.
            var list = ConnectionFactory.GetEmptyParametersList(new[] { "@a", "@b" });
            Assert.Equal(2, list.Count);
            Assert.All(list.ToArray(), p => Assert.Equal(DBNull.Value, ((SqlParameter)p).Value));
            // "Sql" selects SqlConnection. The connection is only built, never opened.
            Assert.IsType<SqlConnection>(ConnectionFactory.GetConnection("Server=localhost", "Sql"));
        }
    }
}
