using System;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using IxteLin.Core.Utils.ManagedLists;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Translates occurrence data fields and the form elements that describe them. A data field
    /// is named after its element's ElementName; the element gives label, type, list and rules.
    /// </summary>
    public static class DataFieldTranslator
    {
        /// <summary>
        /// Describes one form element as a data field with no value.
        /// </summary>
        public static Contract.DataField UIElementObjectToContract(UIElement element, UIElementList elements)
        {
            return new Contract.DataField
            {
                Name = element.FieldName,
                Description = element.Tooltip,
                DisplayLabel = element.DefaultLabel,
                ElementIdentifier = element.ElementName,
                DataType = GetDataType(element.DataType),
                MultipleValuesAllowed = element.IsMultiSelect,
                ReferenceListName = element.ListName,
                FixedListItems = element.CheckList.Select(item => new Contract.FixedListItem { Value = item }).ToArray(),
                Validators = element.ValidatorCollection == null ? null
                    : element.ValidatorCollection.Cast<Validator>().Select(ValidatorTranslator.ObjectToContract).ToArray(),
                Prefix = element.Prefix,
                Suffix = element.Suffix,
                ControlType = element.ControlType,
                OfficeUseOnly = element.OfficeUseOnly
            };
        }

        /// <summary>
        /// A field whose element is not in the list gives null. A reference-list field with several
        /// selections gives one contract field per selected item; any other field gives one.
        /// </summary>
        public static List<Contract.DataField> ObjectToContract(BaseDataField from, UIElementList elements, ReferenceListItemResolver resolver)
        {
            UIElement element = elements.GetUIElementByName(from.Name);
            if (element == null)
                return null;

            var result = new List<Contract.DataField>();
            object value = from.Value;

            if (from is ReferenceListDataField)
            {
                string ids = value == null ? string.Empty : value.ToString();
                foreach (string id in ids.Split(',').Where(i => i.Trim().Length > 0 && i.Trim() != "-1"))
                {
                    Contract.DataField field = UIElementObjectToContract(element, elements);
                    field.Value = id.Trim();
                    field.ListItemDisplayValue = resolver.GetReferenceListItemDisplayName(element.ListID, int.Parse(id));
                    result.Add(field);
                }
                if (result.Count == 0)
                    result.Add(UIElementObjectToContract(element, elements));
                return result;
            }

            Contract.DataField contract = UIElementObjectToContract(element, elements);
            if (value != null && value.ToString().Length > 0)
            {
                contract.Value = from is DateTimeDataField
                    ? ((DateTimeDataField)from).GetParsedDateValue()
                    : Convert.ToString(value);
            }
            result.Add(contract);
            return result;
        }

        /// <summary>
        /// Writes the contract's value into the field. For a reference list the display value,
        /// when given, is resolved to the item's ID (an unknown item throws a fault); else Value
        /// is taken as the ID.
        /// </summary>
        public static void UpdateObjectFromContract(ref BaseDataField to, Contract.DataField from, UIElementList elements, ReferenceListItemResolver resolver)
        {
            if (to is ReferenceListDataField && !string.IsNullOrEmpty(from.ListItemDisplayValue))
            {
                UIElement element = elements.GetUIElementByName(to.Name);
                to.Value = resolver.GetReferenceListItemID(element.ListName, from.ListItemDisplayValue);
                return;
            }

            to.Value = from.Value;
        }

        private static Contract.DataFieldType GetDataType(string dataType)
        {
            switch (dataType)
            {
                case "string":
                    return Contract.DataFieldType.String;
                case "numeric":
                    return Contract.DataFieldType.Numeric;
                case "date":
                    return Contract.DataFieldType.Date;
                case "boolean":
                    return Contract.DataFieldType.Boolean;
                case "list":
                    return Contract.DataFieldType.FixedList;
                case "list-reference":
                    return Contract.DataFieldType.ListReference;
                default:
                    return Contract.DataFieldType.Unknown;
            }
        }
    }
}
