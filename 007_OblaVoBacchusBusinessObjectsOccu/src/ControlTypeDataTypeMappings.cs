/*
 * Static tables that drive the control and data type lists: the names of all control types, the
 * pairs saying which data type each control can edit, and the names of all data types.
 * ControlTypeList builds one ControlType per entry of ControlTypes.
 * DataTypeList.GetDataTypeListForControlType picks rows of ControlTypeMappings by control name,
 * and DataTypeList.GetDataTypeList makes one DataType per entry of DataTypes. All matching is
 * exact and case-sensitive, so a new control or data type must be spelled the same in every table,
 * in ControlTypeList.GetDefaultControlType and in DataFieldFactory.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Each mapping row holds a control name in column 0 and a data type in column 1. A control can
    /// have several rows, as TextEdit has for string and numeric, and one data type can map to
    /// several controls, as list-reference does to four. A control listed in ControlTypes with no
    /// mapping row gets an empty DataTypeList, so no data-type filter in ControlTypeList ever
    /// matches it.
    /// </summary>
    public static class ControlTypeDataTypeMappings
    {
        /*************************************************************************************** 
        *                            Add all new control types HERE ...
        **************************************************************************************/
        public static string[] ControlTypes = new string[]{
                                                                "TextEdit"
                                                              , "MemoEdit"
                                                              , "DateEdit"
                                                              , "CheckEdit"
                                                              , "CheckArray"
                                                              , "ComboBoxEdit"
                                                              , "TimeEdit"
                                                              , "SpinEdit"
                                                              , "TreeViewLookupEdit"
                                                              , "DateTimeEdit"
                                                              , "SearchEdit"
                                                              , "MultiSelectListEdit"
                                                              , "SearchTreeViewLookupEdit"
                                                           };
        /*************************************************************************************** 
        *                      Map control types to data types here ... 
        **************************************************************************************/
        public static string[,] ControlTypeMappings = new string[, ]{    
                                                                    {"TextEdit","string"} 
                                                                    ,{"TextEdit","numeric"} 
                                                                    ,{"MemoEdit","string"}
                                                                    ,{"DateEdit","date"} 
                                                                    ,{"DateTimeEdit","date"}
                                                                    ,{"CheckEdit","boolean"} 
                                                                    ,{"CheckArray","list"} 
                                                                    ,{"ComboBoxEdit","list"} 
                                                                    ,{"TimeEdit","date"} 
                                                                    ,{"SpinEdit","numeric"} 
                                                                    ,{"TreeViewLookupEdit", "list-reference"}
                                                                    ,{"SearchEdit", "list-reference"}
                                                                    ,{"MultiSelectListEdit", "list-reference"}
                                                                    ,{"SearchTreeViewLookupEdit", "list-reference"}
        };

        /*************************************************************************************** 
        *                           Add all new data types HERE ...
        **************************************************************************************/
        public static string[] DataTypes = new string[]{ "string", "numeric", "date", "boolean", "list"
                                                       , "list-reference"
                                                       };
    }
}
