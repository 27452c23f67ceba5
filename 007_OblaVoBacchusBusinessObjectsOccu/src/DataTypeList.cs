/*
 * Builds lists of DataType objects from ControlTypeDataTypeMappings: either every data type, or
 * only those mapped to one control.
 */
using System;
using System.Collections.Generic;

using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class DataTypeList : List<DataType>
    {
        public static DataTypeList GetDataTypeList()
        {
            string[] dataTypes = ControlTypeDataTypeMappings.DataTypes;

            DataTypeList dtl = new DataTypeList();
            for (int i = 0; i < dataTypes.Length; i++)
            {
                DataType dt = new DataType(dataTypes[i]);
                dtl.Add(dt);
            }
            return dtl;
        }

        public static DataTypeList GetDataTypeListForControlType(ControlType controlType)
        {
            DataTypeList dtl = new DataTypeList();

            string[,] mappings = ControlTypeDataTypeMappings.ControlTypeMappings;
            // Length of a two-dimensional array counts every cell, so halving it gives the row
            // count: 14 rows × 2 columns = 28, and 28 / 2 = 14.
            for(int i=0;i<mappings.Length/2;i++)
            {
                // Exact, case-sensitive match; TextEdit yields string and numeric, in table order.
                if (controlType.ControlTypeName.Equals(mappings[i,0]))
                {
                    DataType dt = new DataType(mappings[i, 1]);
                    dtl.Add(dt);
                }
            }
            return dtl;
        }
    }
}
