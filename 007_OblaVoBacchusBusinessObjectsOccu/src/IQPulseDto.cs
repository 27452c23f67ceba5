namespace OblaVo.Bacchus.Core.Utilities
{
    /// <summary>
    /// A record whose fields are read and written by name, data fields included.
    /// </summary>
    public interface IQPulseDto
    {
        object GetFieldValue(string fieldName);

        bool SetFieldValue(string fieldName, object value, IReferenceListItemResolver itemResolver, string columnName = null);
    }
}
