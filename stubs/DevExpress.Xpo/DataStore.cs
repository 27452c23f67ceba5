// Stands in for DevExpress XPO's data layers and stores (DevExpress.Xpo.DB, SimpleDataLayer, ThreadSafeDataLayer,
// XpoDefault), written from the calls this product makes: select and modification statements over tables, an
// in-memory store that keeps the rows, and a SQL Server provider that runs them through SqlClient.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }
    public enum UpdateSchemaResult { SchemaExists, FirstTableNotExists }
    public enum SortingDirection { Ascending, Descending }

    public class DBColumn
    {
        public DBColumn() { }
        public DBColumn(string name) { Name = name; }
        public string Name { get; set; }
    }

    public class DBTable
    {
        public DBTable() { Columns = new List<DBColumn>(); }
        public DBTable(string name) : this() { Name = name; }
        public string Name { get; set; }
        public List<DBColumn> Columns { get; set; }
    }

    /// <summary>A column of the table a statement reads or writes.</summary>
    [Serializable]
    public class QueryOperand : CriteriaOperator
    {
        public QueryOperand() { }
        public QueryOperand(string columnName, string nodeAlias) { ColumnName = columnName; NodeAlias = nodeAlias; }
        public string ColumnName { get; set; }
        public string NodeAlias { get; set; }

        internal override object Eval(EvaluatorContext context) { return context.GetPropertyValue(ColumnName); }
        internal override void Write(StringBuilder text) { text.Append('[').Append(ColumnName).Append(']'); }
    }

    [Serializable]
    public class ParameterValue : OperandValue
    {
        public ParameterValue() { }
        public ParameterValue(int tag) { Tag = tag; }
        public int Tag { get; set; }
    }

    [Serializable]
    public class SprocParameter : ParameterValue
    {
        public SprocParameter() { }
        public SprocParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }
        public string ParameterName { get; set; }
    }

    public class QueryParameterCollection : List<OperandValue>
    {
        public QueryParameterCollection() { }
        public QueryParameterCollection(params OperandValue[] parameters) : base(parameters) { }
    }

    [Serializable]
    public abstract class JoinNode
    {
        protected JoinNode() { }
        protected JoinNode(string tableName) { TableName = tableName; }
        public string TableName { get; set; }
        public CriteriaOperator Condition { get; set; }
    }

    [Serializable]
    public class SelectStatement : JoinNode
    {
        public SelectStatement() { Operands = new CriteriaOperatorCollection(); }
        public SelectStatement(string tableName, IEnumerable<string> columns, CriteriaOperator condition) : base(tableName)
        {
            Operands = new CriteriaOperatorCollection();
            Operands.AddRange(columns.Select(c => new QueryOperand(c, null)));
            Condition = condition;
        }
        public CriteriaOperatorCollection Operands { get; set; }
        public SortingCollection SortProperties { get; set; }
        public int SkipSelectedRecords { get; set; }
        public int TopSelectedRecords { get; set; }
    }

    [Serializable]
    public abstract class ModificationStatement : JoinNode
    {
        protected ModificationStatement() { Operands = new CriteriaOperatorCollection(); Parameters = new QueryParameterCollection(); }
        protected ModificationStatement(string tableName, IDictionary<string, object> values) : base(tableName)
        {
            Operands = new CriteriaOperatorCollection();
            Parameters = new QueryParameterCollection();
            if (values == null) return;
            foreach (var value in values)
            {
                Operands.Add(new QueryOperand(value.Key, null));
                Parameters.Add(new OperandValue(value.Value));
            }
        }
        public CriteriaOperatorCollection Operands { get; set; }
        public QueryParameterCollection Parameters { get; set; }

        internal Dictionary<string, object> Values()
        {
            var values = new Dictionary<string, object>();
            for (int i = 0; i < Operands.Count; i++) values[((QueryOperand)Operands[i]).ColumnName] = Parameters[i].Value;
            return values;
        }
    }

    [Serializable]
    public class InsertStatement : ModificationStatement
    {
        public InsertStatement() { }
        public InsertStatement(string tableName, IDictionary<string, object> values, string identityColumn) : base(tableName, values)
        {
            IdentityColumn = identityColumn;
            if (identityColumn != null) IdentityParameter = new ParameterValue(0);
        }
        public string IdentityColumn { get; set; }
        public ParameterValue IdentityParameter { get; set; }
    }

    [Serializable]
    public class UpdateStatement : ModificationStatement
    {
        public UpdateStatement() { }
        public UpdateStatement(string tableName, IDictionary<string, object> values, CriteriaOperator condition) : base(tableName, values) { Condition = condition; }
    }

    [Serializable]
    public class DeleteStatement : ModificationStatement
    {
        public DeleteStatement() { }
        public DeleteStatement(string tableName, CriteriaOperator condition) : base(tableName, null) { Condition = condition; }
    }

    [Serializable]
    public class ModificationResult
    {
        public ModificationResult() { Identities = new ParameterValue[0]; }
        public ModificationResult(IEnumerable<ParameterValue> identities) { Identities = identities.ToArray(); }
        public ParameterValue[] Identities { get; set; }
    }

    [Serializable]
    public class SelectStatementResultRow
    {
        public SelectStatementResultRow() { }
        public SelectStatementResultRow(object[] values) { Values = values; }
        public object[] Values { get; set; }
    }

    [Serializable]
    public class SelectStatementResult
    {
        public SelectStatementResult() { Rows = new SelectStatementResultRow[0]; }
        public SelectStatementResult(IEnumerable<SelectStatementResultRow> rows) { Rows = rows.ToArray(); }
        public SelectStatementResultRow[] Rows { get; set; }
    }

    [Serializable]
    public class SelectedData
    {
        public SelectedData() { ResultSet = new SelectStatementResult[0]; }
        public SelectedData(params SelectStatementResult[] resultSet) { ResultSet = resultSet; }
        public SelectStatementResult[] ResultSet { get; set; }
    }

    /// <summary>The result a data service hands back: the value, or the error it met.</summary>
    [Serializable]
    public class OperationResult<R>
    {
        public OperationResult() { }
        public OperationResult(R result) { Result = result; }
        public OperationResult(string errorCode, string error) { ErrorCode = errorCode; Error = error; }
        public R Result { get; set; }
        public string ErrorCode { get; set; }
        public string Error { get; set; }
    }

    public interface IDataStore
    {
        AutoCreateOption AutoCreateOption { get; }
        UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params DBTable[] tables);
        SelectedData SelectData(params SelectStatement[] selects);
        ModificationResult ModifyData(params ModificationStatement[] dmlStatements);
    }

    /// <summary>A store that keeps each table's rows in memory, for as long as the store lives.</summary>
    public class InMemoryDataStore : IDataStore
    {
        private readonly Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

        public InMemoryDataStore() : this(AutoCreateOption.DatabaseAndSchema) { }
        public InMemoryDataStore(AutoCreateOption autoCreateOption) { AutoCreateOption = autoCreateOption; }

        public AutoCreateOption AutoCreateOption { get; private set; }

        private List<Dictionary<string, object>> Table(string name)
        {
            List<Dictionary<string, object>> rows;
            if (!tables.TryGetValue(name, out rows)) tables.Add(name, rows = new List<Dictionary<string, object>>());
            return rows;
        }

        private static IEnumerable<Dictionary<string, object>> Where(IEnumerable<Dictionary<string, object>> rows, CriteriaOperator condition)
        {
            var evaluator = new ExpressionEvaluator(condition);
            return rows.Where(r => evaluator.Fit(r)).ToList();
        }

        public UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params DBTable[] tables)
        {
            lock (this.tables)
            {
                // The AutoCreateOption is never checked in this stub, so every missing table is
                // created. XPO instead refuses to create a missing table when the option forbids
                // schema changes.
                if (dontCreateIfFirstTableNotExist && tables.Length > 0 && !this.tables.ContainsKey(tables[0].Name)) return UpdateSchemaResult.FirstTableNotExists;
                foreach (var table in tables) Table(table.Name);
                return UpdateSchemaResult.SchemaExists;
            }
        }

        public SelectedData SelectData(params SelectStatement[] selects)
        {
            lock (tables)
            {
                return new SelectedData(selects.Select(s =>
                {
                    var rows = SortingCollection.Sort(Where(Table(s.TableName), s.Condition), s.SortProperties).Cast<Dictionary<string, object>>();
                    if (s.SkipSelectedRecords > 0) rows = rows.Skip(s.SkipSelectedRecords);
                    if (s.TopSelectedRecords > 0) rows = rows.Take(s.TopSelectedRecords);
                    return new SelectStatementResult(rows.Select(r => new SelectStatementResultRow(s.Operands.Select(o => new ExpressionEvaluator(o).Evaluate(r)).ToArray())));
                }).ToArray());
            }
        }

        public ModificationResult ModifyData(params ModificationStatement[] dmlStatements)
        {
            lock (tables)
            {
                var identities = new List<ParameterValue>();
                foreach (var statement in dmlStatements)
                {
                    var rows = Table(statement.TableName);
                    var insert = statement as InsertStatement;
                    if (insert != null)
                    {
                        var row = statement.Values();
                        if (insert.IdentityColumn != null)
                        {
                            object last = rows.Select(r => { object v; return r.TryGetValue(insert.IdentityColumn, out v) ? v : null; }).Where(v => v != null).OrderBy(v => Convert.ToInt64(v)).LastOrDefault();
                            int next = last == null ? 1 : Convert.ToInt32(last) + 1;
                            row[insert.IdentityColumn] = next;
                            identities.Add(new ParameterValue(insert.IdentityParameter.Tag) { Value = next });
                        }
                        rows.Add(row);
                    }
                    else if (statement is UpdateStatement)
                    {
                        var values = statement.Values();
                        foreach (var row in Where(rows, statement.Condition))
                            foreach (var value in values) row[value.Key] = value.Value;
                    }
                    else
                        foreach (var row in Where(rows, statement.Condition)) rows.Remove(row);
                }
                return new ModificationResult(identities);
            }
        }
    }

    /// <summary>The SQL Server store: statements become T-SQL with parameters, run through SqlClient on the connection.</summary>
    public class MSSqlConnectionProvider : IDataStore, ICommandChannel
    {
        public const string XpoProviderTypeString = "MSSqlServer";

        public MSSqlConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            Connection = connection;
            AutoCreateOption = autoCreateOption;
        }

        public IDbConnection Connection { get; private set; }
        public AutoCreateOption AutoCreateOption { get; private set; }

        public static string GetConnectionString(string server, string userId, string password, string database)
        {
            return string.Format("XpoProvider={0};data source={1};user id={2};password={3};initial catalog={4};Persist Security Info=true", XpoProviderTypeString, server, userId, password, database);
        }

        private void Open()
        {
            if (Connection.State == ConnectionState.Open) return;
            try
            {
                Connection.Open();
            }
            catch (Exception ex)
            {
                throw new Exceptions.UnableToOpenDatabaseException(ex);
            }
        }

        private IDbCommand Command(string sql, IEnumerable<object> parameters)
        {
            Open();
            var command = Connection.CreateCommand();
            command.CommandText = sql;
            int i = 0;
            foreach (var value in parameters)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i++;
                parameter.Value = value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>Writes a condition of column comparisons joined by And/Or as a WHERE clause, its values as parameters.</summary>
        private static string Where(CriteriaOperator condition, List<object> parameters)
        {
            if (ReferenceEquals(condition, null)) return "";
            return " where " + Sql(condition, parameters);
        }

        /// <summary>
        /// This stub writes only a column compared for equality with a value, nested in And/Or
        /// groups. Any other condition throws NotSupportedException, unlike XPO, which translates
        /// its full criteria language to SQL.
        /// </summary>
        private static string Sql(CriteriaOperator criteria, List<object> parameters)
        {
            var group = criteria as GroupOperator;
            if (group != null) return "(" + string.Join(group.OperatorType == GroupOperatorType.And ? " and " : " or ", group.Operands.Select(o => Sql(o, parameters))) + ")";
            var binary = criteria as BinaryOperator;
            if (binary != null && binary.LeftOperand is QueryOperand && binary.RightOperand is OperandValue && binary.OperatorType == BinaryOperatorType.Equal)
            {
                parameters.Add(((OperandValue)binary.RightOperand).Value);
                return "[" + ((QueryOperand)binary.LeftOperand).ColumnName + "] = @p" + (parameters.Count - 1);
            }
            throw new NotSupportedException("The condition " + criteria + " is not supported by this provider.");
        }

        public UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params DBTable[] tables)
        {
            // This stub only opens the connection and reports SchemaExists, ignoring the tables
            // and the AutoCreateOption. XPO instead creates missing tables and columns when the
            // option allows it.
            Open();
            return UpdateSchemaResult.SchemaExists;
        }

        public SelectedData SelectData(params SelectStatement[] selects)
        {
            return new SelectedData(selects.Select(s =>
            {
                var parameters = new List<object>();
                // SkipSelectedRecords and TopSelectedRecords never reach the SQL in this stub, so
                // every matching row comes back. XPO applies both, and so does the in-memory store
                // above.
                string sql = "select " + string.Join(", ", s.Operands.Cast<QueryOperand>().Select(o => "[" + o.ColumnName + "]")) + " from [" + s.TableName + "]" + Where(s.Condition, parameters);
                if (s.SortProperties != null && s.SortProperties.Count > 0)
                    sql += " order by " + string.Join(", ", s.SortProperties.Select(p => "[" + p.PropertyName + "]" + (p.Direction == SortingDirection.Descending ? " desc" : "")));
                using (var command = Command(sql, parameters))
                    return Read(command.ExecuteReader())[0];
            }).ToArray());
        }

        private static SelectStatementResult[] Read(IDataReader reader)
        {
            var results = new List<SelectStatementResult>();
            using (reader)
                do
                {
                    var rows = new List<SelectStatementResultRow>();
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(new SelectStatementResultRow(values.Select(v => v is DBNull ? null : v).ToArray()));
                    }
                    results.Add(new SelectStatementResult(rows));
                } while (reader.NextResult());
            return results.ToArray();
        }

        public ModificationResult ModifyData(params ModificationStatement[] dmlStatements)
        {
            var identities = new List<ParameterValue>();
            foreach (var statement in dmlStatements)
            {
                var values = statement.Values();
                var parameters = values.Values.ToList();
                string sql;
                if (statement is InsertStatement)
                {
                    var insert = (InsertStatement)statement;
                    sql = "insert into [" + statement.TableName + "] (" + string.Join(", ", values.Keys.Select(k => "[" + k + "]")) + ") values ("
                        + string.Join(", ", values.Keys.Select((k, i) => "@p" + i)) + ")" + (insert.IdentityColumn != null ? "; select scope_identity()" : "");
                    using (var command = Command(sql, parameters))
                    {
                        object identity = command.ExecuteScalar();
                        if (insert.IdentityColumn != null) identities.Add(new ParameterValue(insert.IdentityParameter.Tag) { Value = Convert.ToInt32(identity) });
                    }
                    continue;
                }
                if (statement is UpdateStatement)
                    sql = "update [" + statement.TableName + "] set " + string.Join(", ", values.Keys.Select((k, i) => "[" + k + "] = @p" + i)) + Where(statement.Condition, parameters);
                else sql = "delete from [" + statement.TableName + "]" + Where(statement.Condition, parameters);
                using (var command = Command(sql, parameters)) command.ExecuteNonQuery();
            }
            return new ModificationResult(identities);
        }

        /// <summary>Runs a stored procedure with the given values as its parameters, in order, and returns its result sets.</summary>
        public object Do(string command, object args)
        {
            var sproc = args as CommandChannelHelper.SprocQuery;
            if (command != CommandChannelHelper.Command_ExecuteStoredProcedure || sproc == null) throw new NotSupportedException("The command " + command + " is not supported.");
            Open();
            using (var sqlCommand = (SqlCommand)Connection.CreateCommand())
            {
                sqlCommand.CommandText = sproc.SprocName;
                sqlCommand.CommandType = CommandType.StoredProcedure;
                SqlCommandBuilder.DeriveParameters(sqlCommand);
                var inputs = sqlCommand.Parameters.Cast<SqlParameter>().Where(p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput).ToList();
                for (int i = 0; i < inputs.Count; i++)
                    inputs[i].Value = i < sproc.Parameters.Length && sproc.Parameters[i].Value != null ? sproc.Parameters[i].Value : DBNull.Value;
                return new SelectedData(Read(sqlCommand.ExecuteReader()));
            }
        }
    }
}

namespace DevExpress.Xpo.DB.Exceptions
{
    /// <summary>The store could not open its database; the provider's own error is the inner exception.</summary>
    public class UnableToOpenDatabaseException : Exception
    {
        public UnableToOpenDatabaseException(Exception innerException) : base("Unable to open database: " + innerException.Message, innerException) { }
    }
}

namespace DevExpress.Xpo
{
    public interface IDataLayer : IDisposable, IDataLayerProvider
    {
        AutoCreateOption AutoCreateOption { get; }
        IDbConnection Connection { get; }
        UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types);
        SelectedData SelectData(params SelectStatement[] selects);
        ModificationResult ModifyData(params ModificationStatement[] dmlStatements);
    }

    /// <summary>The data layer over one store, for one thread at a time.</summary>
    public class SimpleDataLayer : IDataLayer, ICommandChannel
    {
        public SimpleDataLayer(IDataStore provider) : this(null, provider) { }
        public SimpleDataLayer(XPDictionary dictionary, IDataStore provider)
        {
            Dictionary = dictionary ?? XpoDefault.GetDictionary();
            ConnectionProvider = provider;
        }

        public XPDictionary Dictionary { get; private set; }
        public IDataStore ConnectionProvider { get; private set; }
        IDataLayer IDataLayerProvider.DataLayer { get { return this; } }
        public AutoCreateOption AutoCreateOption { get { return ConnectionProvider.AutoCreateOption; } }
        public IDbConnection Connection { get { var sql = ConnectionProvider as MSSqlConnectionProvider; return sql == null ? null : sql.Connection; } }

        public virtual UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types)
        {
            return ConnectionProvider.UpdateSchema(dontCreateIfFirstTableNotExist, types.Select(t => RowMapper.Table(t.RootClass)).ToArray());
        }

        public virtual SelectedData SelectData(params SelectStatement[] selects) { return ConnectionProvider.SelectData(selects); }

        public virtual ModificationResult ModifyData(params ModificationStatement[] dmlStatements) { return ConnectionProvider.ModifyData(dmlStatements); }

        public object Do(string command, object args)
        {
            var channel = ConnectionProvider as ICommandChannel;
            if (channel == null) throw new NotSupportedException("The store does not run the command " + command + ".");
            return channel.Do(command, args);
        }

        public void Dispose()
        {
            var disposable = ConnectionProvider as IDisposable;
            if (disposable != null) disposable.Dispose();
        }
    }

    /// <summary>A data layer shared by threads: each call to the store runs alone.</summary>
    public class ThreadSafeDataLayer : SimpleDataLayer
    {
        private readonly object sync = new object();

        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }

        public override UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types) { lock (sync) return base.UpdateSchema(dontCreateIfFirstTableNotExist, types); }
        public override SelectedData SelectData(params SelectStatement[] selects) { lock (sync) return base.SelectData(selects); }
        public override ModificationResult ModifyData(params ModificationStatement[] dmlStatements) { lock (sync) return base.ModifyData(dmlStatements); }
    }

    /// <summary>The defaults of XPO: the dictionary, data layer and session used when none is given, and stores made from connection strings.</summary>
    public static class XpoDefault
    {
        private static XPDictionary dictionary;
        private const string ProviderKey = "XpoProvider";

        public static string ConnectionString { get; set; }
        public static IDataLayer DataLayer { get; set; }
        public static Session Session { get; set; }

        public static XPDictionary Dictionary
        {
            get { return GetDictionary(); }
            set { dictionary = value; }
        }

        internal static XPDictionary GetDictionary() { return dictionary ?? (dictionary = new ReflectionDictionary()); }

        internal static Session GetSession() { return Session ?? (Session = new Session()); }

        internal static IDataLayer GetDataLayer(XPDictionary forDictionary)
        {
            if (DataLayer != null && (forDictionary == null || DataLayer.Dictionary == forDictionary)) return DataLayer;
            if (ConnectionString == null) throw new InvalidOperationException("XpoDefault has neither a data layer nor a connection string.");
            var layer = new SimpleDataLayer(forDictionary, GetConnectionProvider(ConnectionString, AutoCreateOption.DatabaseAndSchema));
            if (forDictionary == null) DataLayer = layer;
            return layer;
        }

        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption defaultAutoCreateOption)
        {
            return new SimpleDataLayer(GetConnectionProvider(connectionString, defaultAutoCreateOption));
        }

        public static IDataLayer GetDataLayer(string connectionString, XPDictionary dictionary, AutoCreateOption defaultAutoCreateOption)
        {
            return new SimpleDataLayer(dictionary, GetConnectionProvider(connectionString, defaultAutoCreateOption));
        }

        /// <summary>The store a connection string names by its XpoProvider part: InMemoryDataStore, or SQL Server (also when no provider is named).</summary>
        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption defaultAutoCreateOption)
        {
            var builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            string provider = builder.ContainsKey(ProviderKey) ? (string)builder[ProviderKey] : MSSqlConnectionProvider.XpoProviderTypeString;
            builder.Remove(ProviderKey);
            // This stub knows only the in-memory store and SQL Server, and any other XpoProvider
            // value throws. XPO itself recognises providers for many more databases.
            if (string.Equals(provider, "InMemoryDataStore", StringComparison.OrdinalIgnoreCase)) return new InMemoryDataStore(defaultAutoCreateOption);
            if (string.Equals(provider, MSSqlConnectionProvider.XpoProviderTypeString, StringComparison.OrdinalIgnoreCase))
                return new MSSqlConnectionProvider(new SqlConnection(builder.ConnectionString), defaultAutoCreateOption);
            throw new NotSupportedException("The XPO provider " + provider + " is not supported.");
        }
    }
}
