// Stands in for Migrator.NET's Migrator.Framework.ITransformationProvider: the schema and data
// operations a migration calls on its Database.
using System.Data;

namespace Migrator.Framework
{
    /// <summary>
    /// Only part of Migrator.NET's interface; the real one also declares members such as
    /// TableExists and ColumnExists.
    /// </summary>
    public interface ITransformationProvider
    {
        ILogger Logger { get; set; }

        void AddTable(string name, params Column[] columns);
        void RemoveTable(string name);

        void AddColumn(string table, Column column);
        void AddColumn(string table, string column, DbType type);
        void AddColumn(string table, string column, DbType type, int size);
        void AddColumn(string table, string column, DbType type, ColumnProperty property);
        void AddColumn(string table, string column, DbType type, object defaultValue);
        void AddColumn(string table, string column, DbType type, int size, ColumnProperty property, object defaultValue);
        void ChangeColumn(string table, Column column);
        void RemoveColumn(string table, string column);

        void AddPrimaryKey(string name, string table, params string[] columns);
        void AddForeignKey(string name, string foreignTable, string foreignColumn, string primaryTable, string primaryColumn);
        void RemoveForeignKey(string table, string name);
        void AddUniqueConstraint(string name, string table, params string[] columns);
        void RemoveConstraint(string table, string name);

        int ExecuteNonQuery(string sql);
        object ExecuteScalar(string sql);
        IDataReader ExecuteQuery(string sql);
        IDataReader Select(string what, string from, string where);
        object SelectScalar(string what, string from, string where);

        int Insert(string table, string[] columns, string[] values);
        int Update(string table, string[] columns, string[] values);
        int Update(string table, string[] columns, string[] values, string where);
        int Delete(string table, string whereColumn, string whereValue);
    }
}
