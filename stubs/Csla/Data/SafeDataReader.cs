// Stands in for CSLA .NET's Csla.Data.SafeDataReader, written from the calls this product makes.
using System;
using System.Data;

namespace Csla.Data
{
    /// <summary>
    /// Wraps a data reader so that a DBNull column reads as the type's empty value ("" for text,
    /// 0, false, MinValue, an empty SmartDate) instead of throwing. Columns can be given by ordinal
    /// or by name.
    /// </summary>
    public class SafeDataReader : IDataReader
    {
        private readonly IDataReader mDataReader;

        public SafeDataReader(IDataReader dataReader)
        {
            mDataReader = dataReader;
        }

        protected IDataReader DataReader
        {
            get { return mDataReader; }
        }

        public string GetString(int i) { return mDataReader.IsDBNull(i) ? string.Empty : mDataReader.GetString(i); }
        public string GetString(string name) { return GetString(GetOrdinal(name)); }

        public int GetInt32(int i) { return mDataReader.IsDBNull(i) ? 0 : mDataReader.GetInt32(i); }
        public int GetInt32(string name) { return GetInt32(GetOrdinal(name)); }

        public short GetInt16(int i) { return mDataReader.IsDBNull(i) ? (short)0 : mDataReader.GetInt16(i); }
        public short GetInt16(string name) { return GetInt16(GetOrdinal(name)); }

        public long GetInt64(int i) { return mDataReader.IsDBNull(i) ? 0 : mDataReader.GetInt64(i); }
        public long GetInt64(string name) { return GetInt64(GetOrdinal(name)); }

        public bool GetBoolean(int i) { return !mDataReader.IsDBNull(i) && mDataReader.GetBoolean(i); }
        public bool GetBoolean(string name) { return GetBoolean(GetOrdinal(name)); }

        public byte GetByte(int i) { return mDataReader.IsDBNull(i) ? (byte)0 : mDataReader.GetByte(i); }
        public byte GetByte(string name) { return GetByte(GetOrdinal(name)); }

        /// <summary>
        /// Unlike CSLA, which has a by-name overload for each typed getter, this stub has none for
        /// GetChar, GetDouble, GetFloat, GetGuid or GetChars.
        /// </summary>
        public char GetChar(int i) { return mDataReader.IsDBNull(i) ? char.MinValue : mDataReader.GetChar(i); }

        public decimal GetDecimal(int i) { return mDataReader.IsDBNull(i) ? 0 : mDataReader.GetDecimal(i); }
        public decimal GetDecimal(string name) { return GetDecimal(GetOrdinal(name)); }

        public double GetDouble(int i) { return mDataReader.IsDBNull(i) ? 0 : mDataReader.GetDouble(i); }

        public float GetFloat(int i) { return mDataReader.IsDBNull(i) ? 0 : mDataReader.GetFloat(i); }

        public Guid GetGuid(int i) { return mDataReader.IsDBNull(i) ? Guid.Empty : mDataReader.GetGuid(i); }

        public DateTime GetDateTime(int i) { return mDataReader.IsDBNull(i) ? DateTime.MinValue : mDataReader.GetDateTime(i); }
        public DateTime GetDateTime(string name) { return GetDateTime(GetOrdinal(name)); }

        public SmartDate GetSmartDate(int i) { return GetSmartDate(i, true); }
        public SmartDate GetSmartDate(string name) { return GetSmartDate(GetOrdinal(name), true); }
        public SmartDate GetSmartDate(string name, bool minIsEmpty) { return GetSmartDate(GetOrdinal(name), minIsEmpty); }

        public SmartDate GetSmartDate(int i, bool minIsEmpty)
        {
            return mDataReader.IsDBNull(i) ? new SmartDate(minIsEmpty) : new SmartDate(mDataReader.GetDateTime(i), minIsEmpty);
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            return mDataReader.IsDBNull(i) ? 0 : mDataReader.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
        }

        public long GetBytes(string name, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            return GetBytes(GetOrdinal(name), fieldOffset, buffer, bufferOffset, length);
        }

        public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length)
        {
            return mDataReader.IsDBNull(i) ? 0 : mDataReader.GetChars(i, fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// The column's value, or null for DBNull.
        /// </summary>
        public object GetValue(int i) { return mDataReader.IsDBNull(i) ? null : mDataReader.GetValue(i); }
        public object GetValue(string name) { return GetValue(GetOrdinal(name)); }

        public int GetValues(object[] values) { return mDataReader.GetValues(values); }
        public bool IsDBNull(int i) { return mDataReader.IsDBNull(i); }
        public bool IsDBNull(string name) { return mDataReader.IsDBNull(GetOrdinal(name)); }
        public int GetOrdinal(string name) { return mDataReader.GetOrdinal(name); }
        public string GetName(int i) { return mDataReader.GetName(i); }
        public string GetDataTypeName(int i) { return mDataReader.GetDataTypeName(i); }
        public string GetDataTypeName(string name) { return GetDataTypeName(GetOrdinal(name)); }
        public Type GetFieldType(int i) { return mDataReader.GetFieldType(i); }
        public IDataReader GetData(int i) { return mDataReader.GetData(i); }
        public DataTable GetSchemaTable() { return mDataReader.GetSchemaTable(); }
        public object this[int i] { get { return GetValue(i); } }
        public object this[string name] { get { return GetValue(name); } }
        public int FieldCount { get { return mDataReader.FieldCount; } }
        public int Depth { get { return mDataReader.Depth; } }
        public bool IsClosed { get { return mDataReader.IsClosed; } }
        public int RecordsAffected { get { return mDataReader.RecordsAffected; } }
        public bool Read() { return mDataReader.Read(); }
        public bool NextResult() { return mDataReader.NextResult(); }
        public void Close() { mDataReader.Close(); }
        public void Dispose() { mDataReader.Dispose(); }
    }
}
