/*
 * Builds the list of all control types, each carrying the data types it supports. Offers a
 * bindable view limited to the controls that handle one data type, and a default control for each
 * data type. The list is rebuilt from ControlTypeDataTypeMappings on every call.
 */
using System;
using System.Collections.Generic;

using Csla;
using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class ControlTypeList : List<ControlType> 
    {
        /// <summary>
        /// Builds the full list, then wraps it in a CSLA FilteredBindingList that tests each item's
        /// DataTypeList property against the given DataType; for example, a "numeric" filter leaves
        /// TextEdit and SpinEdit.
        /// </summary>
        public static FilteredBindingList<ControlType> GetFilteredControlTypeList(DataType filter)
        {
            ControlTypeList theControlTypeList = GetControlTypeList();
            FilteredBindingList<ControlType> filteredList = new FilteredBindingList<ControlType>(
                                                            theControlTypeList, DataTypeFilter.Filter);
            filteredList.ApplyFilter("DataTypeList", filter);
            return filteredList;
        }

        internal static class DataTypeFilter
        {
            /// <summary>
            /// item is one control's DataTypeList and filter is the wanted DataType. Matching is by
            /// DataTypeName, so separate DataType instances with the same name match. A null or
            /// wrongly typed argument gives false.
            /// </summary>
            public static bool Filter(object item, object filter)
            {
                bool result = false;
                if (item != null && filter != null)
                {
                    DataTypeList theControlTypeList = item as DataTypeList;
                    DataType theDataType = filter as DataType;
                    if (theControlTypeList != null && theDataType != null)
                    {
                        foreach (DataType dataType in theControlTypeList)
                        {
                            if (dataType.DataTypeName.Equals(theDataType.DataTypeName))
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                }
                return result;
            }
        }

        public static ControlTypeList GetControlTypeList()
        {
            ControlTypeList controlTypeList = new ControlTypeList();

            foreach (string element in ControlTypeDataTypeMappings.ControlTypes)
            {
                ControlType ct = new ControlType(element);
                ct = AddDataTypes(ct);
                controlTypeList.Add(ct);
            }
            return controlTypeList;
        }

        private static ControlType AddDataTypes(ControlType controlType)
        {
            controlType.DataTypeList = DataTypeList.GetDataTypeListForControlType(controlType);
            return controlType;
        }

        /// <summary>
        /// Any unknown data type, null included, falls back to TextEdit.
        /// </summary>
        public static string GetDefaultControlType(string datatype)
        {
            switch (datatype)
            {
                case "string": return "TextEdit";
                case "numeric": return "SpinEdit";
                case "boolean": return "CheckEdit";
                case "date": return "DateTimeEdit";
                case "list": return "CheckArray";
                case "list-reference": return "TreeViewLookupEdit";
                default: return "TextEdit";
            }
        }
    }
}
