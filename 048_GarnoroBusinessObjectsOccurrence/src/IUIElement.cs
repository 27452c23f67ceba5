/*
 * Describes one configurable form field: its category, element and field names, label, data and
 * control types, tooltip, display flags, prefix, suffix, default value and an optional list
 * register with its items.
 */
using System;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    public interface IUIElement
    {
        /// <summary>
        /// ID
        /// </summary>
        int ID { get; }

        int CategoryID { get; }

        string CategoryName { get; }

        string ElementName { get; }

        string FieldName { get; }

        string DefaultLabel { get; }

        string DataType { get; }

        string ControlType { get; }

        string Tooltip { get; }

        bool IsMultiSelect { get; }

        bool IsConfidential { get; }

        bool IsSummaryField { get; }

        bool IsMatchingField { get; }

        bool OfficeUseOnly { get; }

        string Prefix { get; }

        string Suffix { get; }

        string DefaultValue { get; }

        int ListRegisterID { get; }

        string ListName { get; }

        string ListItems { get; }

        bool Archived { get; }

        /// <summary>
        /// The only member of this interface with a setter.
        /// </summary>
        bool HasValidators { get; set; }

        DateTime LastUpdated { get; }

        /// <summary>
        /// Exposed as a byte array, unlike the other scalar members.
        /// </summary>
        byte[] Version { get; }
    }
}
