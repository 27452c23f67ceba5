// Stands in for Migrator.NET's Migrator.Framework: the Migration base class, the Migration attribute,
// the ILogger callbacks, ColumnProperty and Column, as the migrations and the migrator core use them.
using System;
using System.Collections.Generic;
using System.Data;

namespace Migrator.Framework
{
    /// <summary>One schema change; the migrator hands it the provider in Database and calls Up or Down.</summary>
    public abstract class Migration
    {
        public ITransformationProvider Database { get; set; }

        public abstract void Up();

        public abstract void Down();
    }

    /// <summary>Marks a public Migration class with the version it migrates to.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class MigrationAttribute : Attribute
    {
        public MigrationAttribute(long version)
        {
            Version = version;
        }

        public long Version { get; private set; }
    }

    public interface ILogger
    {
        void Started(List<long> currentVersion, long finalVersion);
        void MigrateUp(long version, string migrationName);
        void MigrateDown(long version, string migrationName);
        void Skipping(long version);
        void RollingBack(long originalVersion);
        void ApplyingDBChange(string sql);
        void Exception(long version, string migrationName, Exception ex);
        void Exception(string message, Exception ex);
        void Finished(List<long> currentVersion, long finalVersion);
        void Log(string format, params object[] args);
        void Warn(string format, params object[] args);
        void Trace(string format, params object[] args);
    }

    /// <summary>
    /// Migrator.NET also defines None, Unique, Indexed and Unsigned, and folds Unsigned into
    /// ForeignKey and PrimaryKey; this stub has neither, so its values differ from the library's.
    /// </summary>
    [Flags]
    public enum ColumnProperty
    {
        Null = 1,
        NotNull = 2,
        Identity = 4,
        ForeignKey = Null,
        PrimaryKey = 64 | NotNull,
        PrimaryKeyWithIdentity = PrimaryKey | Identity
    }

    public class Column
    {
        public Column(string name, DbType type)
            : this(name, type, 0, default(ColumnProperty), null) { }

        public Column(string name, DbType type, int size)
            : this(name, type, size, default(ColumnProperty), null) { }

        public Column(string name, DbType type, ColumnProperty property)
            : this(name, type, 0, property, null) { }

        public Column(string name, DbType type, object defaultValue)
            : this(name, type, 0, default(ColumnProperty), defaultValue) { }

        public Column(string name, DbType type, int size, ColumnProperty property)
            : this(name, type, size, property, null) { }

        public Column(string name, DbType type, int size, ColumnProperty property, object defaultValue)
        {
            Name = name;
            Type = type;
            Size = size;
            ColumnProperty = property;
            DefaultValue = defaultValue;
        }

        public string Name { get; private set; }
        public DbType Type { get; private set; }
        public int Size { get; private set; }
        public ColumnProperty ColumnProperty { get; private set; }
        public object DefaultValue { get; private set; }

        public bool IsPrimaryKey
        {
            get { return (ColumnProperty & ColumnProperty.PrimaryKey) == ColumnProperty.PrimaryKey; }
        }
    }
}
