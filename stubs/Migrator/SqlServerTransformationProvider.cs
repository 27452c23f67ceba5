// Stands in for Migrator.NET's SqlServer2005 provider (Migrator.Providers.SqlServer): writes T-SQL for
// each schema operation and runs it through System.Data.SqlClient on one connection, inside the
// migrator's transaction, and keeps the applied versions in the SchemaInfo table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Migrator.Framework;

namespace Migrator.Providers.SqlServer
{
    public class SqlServerTransformationProvider : ITransformationProvider
    {
        private const string SchemaInfoTable = "SchemaInfo";

        private readonly SqlConnection mConnection;
        private SqlTransaction mTransaction;
        private List<long> mAppliedMigrations;

        public SqlServerTransformationProvider(string connectionString)
        {
            mConnection = new SqlConnection(connectionString);
            mConnection.Open();
        }

        public ILogger Logger { get; set; }

        #region Migrator's own use: transaction and applied versions

        public List<long> AppliedMigrations
        {
            get
            {
                if (mAppliedMigrations == null)
                {
                    CreateSchemaInfoTable();
                    mAppliedMigrations = new List<long>();
                    using (var reader = ExecuteQuery("SELECT Version FROM " + SchemaInfoTable))
                    {
                        while (reader.Read())
                            mAppliedMigrations.Add(Convert.ToInt64(reader.GetValue(0), CultureInfo.InvariantCulture));
                    }
                    mAppliedMigrations.Sort();
                }
                return mAppliedMigrations;
            }
        }

        public void MigrationApplied(long version)
        {
            Insert(SchemaInfoTable, new[] { "Version" }, new[] { version.ToString(CultureInfo.InvariantCulture) });
            AppliedMigrations.Add(version);
        }

        public void BeginTransaction()
        {
            if (mTransaction == null)
                mTransaction = mConnection.BeginTransaction();
        }

        public void Commit()
        {
            if (mTransaction != null)
                mTransaction.Commit();
            mTransaction = null;
        }

        public void Rollback()
        {
            if (mTransaction != null && mTransaction.Connection != null)
                mTransaction.Rollback();
            mTransaction = null;
        }

        private void CreateSchemaInfoTable()
        {
            var exists = ExecuteScalar("SELECT OBJECT_ID(@p0, 'U')", SchemaInfoTable);
            if (exists == null || exists == DBNull.Value)
                AddTable(SchemaInfoTable, new Column("Version", DbType.Int64, ColumnProperty.PrimaryKey));
        }

        #endregion

        #region Tables and columns

        public void AddTable(string name, params Column[] columns)
        {
            var primaryKeys = columns.Where(c => c.IsPrimaryKey).Select(c => c.Name).ToArray();
            var compound = primaryKeys.Length > 1;
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "CREATE TABLE {0} ({1})",
                name, string.Join(", ", columns.Select(c => ColumnSql(c, !compound)))));
            if (compound)
                AddPrimaryKey("PK_" + name, name, primaryKeys);
        }

        public void RemoveTable(string name)
        {
            ExecuteNonQuery("DROP TABLE " + name);
        }

        public void AddColumn(string table, Column column)
        {
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD {1}", table, ColumnSql(column, true)));
        }

        public void AddColumn(string table, string column, DbType type)
        {
            AddColumn(table, new Column(column, type));
        }

        public void AddColumn(string table, string column, DbType type, int size)
        {
            AddColumn(table, new Column(column, type, size));
        }

        public void AddColumn(string table, string column, DbType type, ColumnProperty property)
        {
            AddColumn(table, new Column(column, type, property));
        }

        public void AddColumn(string table, string column, DbType type, object defaultValue)
        {
            AddColumn(table, new Column(column, type, defaultValue));
        }

        public void AddColumn(string table, string column, DbType type, int size, ColumnProperty property, object defaultValue)
        {
            AddColumn(table, new Column(column, type, size, property, defaultValue));
        }

        public void ChangeColumn(string table, Column column)
        {
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ALTER COLUMN {1}", table, ColumnSql(column, false)));
        }

        public void RemoveColumn(string table, string column)
        {
            // SQL Server refuses to drop a column while a default constraint is bound to it.
            var constraints = new List<string>();
            using (var reader = ExecuteReader(
                "SELECT d.name FROM sys.default_constraints d JOIN sys.columns c ON c.object_id = d.parent_object_id AND c.column_id = d.parent_column_id WHERE d.parent_object_id = OBJECT_ID(@p0) AND c.name = @p1",
                table, column))
            {
                while (reader.Read())
                    constraints.Add(reader.GetString(0));
            }
            foreach (var constraint in constraints)
                RemoveConstraint(table, "[" + constraint + "]");
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} DROP COLUMN {1}", table, column));
        }

        #endregion

        #region Constraints

        public void AddPrimaryKey(string name, string table, params string[] columns)
        {
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD CONSTRAINT {1} PRIMARY KEY ({2})",
                table, name, string.Join(", ", columns)));
        }

        public void AddForeignKey(string name, string foreignTable, string foreignColumn, string primaryTable, string primaryColumn)
        {
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD CONSTRAINT {1} FOREIGN KEY ({2}) REFERENCES {3} ({4})",
                foreignTable, name, foreignColumn, primaryTable, primaryColumn));
        }

        public void RemoveForeignKey(string table, string name)
        {
            RemoveConstraint(table, name);
        }

        public void AddUniqueConstraint(string name, string table, params string[] columns)
        {
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD CONSTRAINT {1} UNIQUE ({2})",
                table, name, string.Join(", ", columns)));
        }

        public void RemoveConstraint(string table, string name)
        {
            ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} DROP CONSTRAINT {1}", table, name));
        }

        #endregion

        #region SQL and data

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, new string[0]);
        }

        public object ExecuteScalar(string sql)
        {
            return ExecuteScalar(sql, new string[0]);
        }

        public IDataReader ExecuteQuery(string sql)
        {
            return ExecuteReader(sql);
        }

        public IDataReader Select(string what, string from, string where)
        {
            return ExecuteQuery(string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} WHERE {2}", what, from, where));
        }

        public object SelectScalar(string what, string from, string where)
        {
            return ExecuteScalar(string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} WHERE {2}", what, from, where));
        }

        public int Insert(string table, string[] columns, string[] values)
        {
            return ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}) VALUES ({2})",
                table, string.Join(", ", columns), string.Join(", ", values.Select((v, i) => "@p" + i))), values);
        }

        public int Update(string table, string[] columns, string[] values)
        {
            return Update(table, columns, values, null);
        }

        public int Update(string table, string[] columns, string[] values, string where)
        {
            var sql = string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1}",
                table, string.Join(", ", columns.Select((c, i) => c + " = @p" + i)));
            if (!string.IsNullOrEmpty(where))
                sql += " WHERE " + where;
            return ExecuteNonQuery(sql, values);
        }

        public int Delete(string table, string whereColumn, string whereValue)
        {
            return ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} WHERE {1} = @p0", table, whereColumn), whereValue);
        }

        #endregion

        private int ExecuteNonQuery(string sql, params string[] values)
        {
            Logger.Trace(sql);
            Logger.ApplyingDBChange(sql);
            using (var cmd = BuildCommand(sql, values))
            {
                try
                {
                    return cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex.Message);
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Error executing sql: {0}", sql), ex);
                }
            }
        }

        private object ExecuteScalar(string sql, params string[] values)
        {
            Logger.Trace(sql);
            using (var cmd = BuildCommand(sql, values))
                return cmd.ExecuteScalar();
        }

        private IDataReader ExecuteReader(string sql, params string[] values)
        {
            Logger.Trace(sql);
            using (var cmd = BuildCommand(sql, values))
                return cmd.ExecuteReader();
        }

        private SqlCommand BuildCommand(string sql, string[] values)
        {
            var cmd = mConnection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = mTransaction;
            for (var i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, (object) values[i] ?? DBNull.Value);
            return cmd;
        }

        private static string ColumnSql(Column column, bool inlinePrimaryKey)
        {
            var sql = column.Name + " " + TypeName(column.Type, column.Size);
            if ((column.ColumnProperty & ColumnProperty.Identity) == ColumnProperty.Identity)
                sql += " IDENTITY";
            if (inlinePrimaryKey && column.IsPrimaryKey)
                sql += " PRIMARY KEY";
            if ((column.ColumnProperty & ColumnProperty.NotNull) == ColumnProperty.NotNull)
                sql += " NOT NULL";
            else if ((column.ColumnProperty & ColumnProperty.Null) == ColumnProperty.Null)
                sql += " NULL";
            if (column.DefaultValue != null)
                sql += " DEFAULT " + (column.DefaultValue is bool
                    ? ((bool) column.DefaultValue ? "1" : "0")
                    : Convert.ToString(column.DefaultValue, CultureInfo.InvariantCulture));
            return sql;
        }

        private static string TypeName(DbType type, int size)
        {
            switch (type)
            {
                case DbType.Boolean: return "BIT";
                case DbType.Int32: return "INT";
                case DbType.Int64: return "BIGINT";
                case DbType.DateTime: return "DATETIME";
                case DbType.String: return SizedType("NVARCHAR", size, 255, 4000);
                case DbType.Binary: return SizedType("VARBINARY", size, 8000, 8000);
                // Types other than these six throw here; Migrator.NET's SQL Server dialect also
                // maps others, such as Guid and Decimal.
                default: throw new NotSupportedException("No SQL Server type for " + type);
            }
        }

        private static string SizedType(string name, int size, int defaultSize, int maxSize)
        {
            if (size <= 0)
                size = defaultSize;
            return size > maxSize ? name + "(MAX)" : string.Format(CultureInfo.InvariantCulture, "{0}({1})", name, size);
        }
    }
}
