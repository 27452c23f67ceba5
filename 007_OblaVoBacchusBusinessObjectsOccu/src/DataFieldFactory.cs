/*
 * Creates the typed field subclass for a data type name and fills it in as a named, initialized
 * field.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    public static class DataFieldFactory
    {
        public static BaseDataField GetDataField(string name, string dataType, object value)
        {
            BaseDataField dataField = null;

            // "list" shares StringDataField with "string"; an unknown data type leaves the result
            // null, and that null is returned to the caller.
            switch (dataType)
            {
                case "list":
                case "string":
                    dataField = new StringDataField();
                    break;
                case "date":
                    dataField = new DateTimeDataField();
                    break;
                case "boolean":
                    dataField = new BooleanDataField();
                    break;
                case "numeric":
                    dataField = new NumericDataField();
                    break;
                case "list-reference":
                    dataField = new ReferenceListDataField();
                    break;
                default:
                    break;
            }

            if (dataField != null)
            {
                dataField.Name = name;
                // Value is set before IsInitialized, so the subclass conversion runs first;
                // IsInitialized then lets ApplyValidators attach rules.
                dataField.Value = value;
                dataField.IsInitialized = true;
                dataField.CallAfterFetch();
            }

            return dataField;
        }
    }
}
