using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Defines basic behavior of the 
    /// Data Field
    /// </summary>
    public interface IDataField
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        object Value { get; set; }

        /// <summary>
        /// The DataType defining the data field
        /// </summary>
        string DataType { get; set; }

        /// <summary>
        /// Gets Name of data field
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the XML for the data field
        /// </summary>
        /// <returns>The Xml for the field</returns>
        string GetXml();

        /// <summary>
        /// Gets the string representation
        /// </summary>
        string StringValue { get; }
    }
}
