/*
 * Turns one database record of a reference list into a row of typed column items and shows those
 * columns as properties through ICustomTypeDescriptor, so binding can display whatever column set
 * was read. The reader constructor builds one ReferenceListRowItem per requested column, plus
 * ParentID and CalculatedPath for tables other than Person. GetProperties wraps each item in a
 * read-only ReferenceListRowItemPropertyDescriptor, whose GetValue looks the column up again by
 * name on the row it is given. Apart from GetProperties and GetPropertyOwner, the descriptor
 * members defer to the standard TypeDescriptor for this object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.Core;

using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Occurrences.UnitTest")]

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class ReferenceListRow: BacchusBusinessBase<ReferenceListRow>, ICustomTypeDescriptor
    {
        private List<ReferenceListRowItem> mReferenceListRowItems;

        public List<ReferenceListRowItem> ReferenceListRowItems
        {
            get { return mReferenceListRowItems; }
        }

        /// <summary>
        /// The reader must already be positioned on the record to read.
        /// </summary>
        public static ReferenceListRow GetReferenceListRow(Csla.Data.SafeDataReader dr, string columnNames, string tableName)
        {
            return new ReferenceListRow(dr, columnNames, tableName);
        }

        /// <summary>
        /// columnNames is comma-separated and must name columns present in the reader. The type
        /// name reported for each column decides how it is read: exactly "int" reads an Int32, and
        /// any other name reads a string. The row ID comes from the record's ID column and is
        /// stamped on every item.
        /// </summary>
        internal ReferenceListRow(Csla.Data.SafeDataReader dr, string columnNames, string tableName)
        {
            string[] columns = columnNames.Split(',');
            
            mReferenceListRowItems = new List<ReferenceListRowItem>();

            foreach (string columnName in columns)
            {
                SetID(dr.GetInt32("ID"));

                string type = dr.GetDataTypeName(columnName);

                object value = type == "int" ? (object) dr.GetInt32(columnName) : dr.GetString(columnName);
                ReferenceListRowItem item = new ReferenceListRowItem(ID, type, value, columnName);
                mReferenceListRowItems.Add(item);
            }
            // For any table but Person, ParentID and CalculatedPath are appended once, after the
            // listed columns.
            if (tableName != "Person")
            {
                mReferenceListRowItems.Add(new ReferenceListRowItem(ID, "int", dr.GetInt32("ParentID"), "ParentID"));
                mReferenceListRowItems.Add(new ReferenceListRowItem(ID, "nvarchar", dr.GetString("CalculatedPath"), "CalculatedPath"));
            }
            MarkAsChild();
        }

        /// <summary>
        /// Creates a row with the given ID only; this constructor does not create the item list.
        /// </summary>
        public ReferenceListRow(int id)
        {
            SetID(id);
            MarkAsChild();
        }
        
        protected override object GetIdValue()
        {
            return ID;
        }

        /// <summary>
        /// Builds count+1 descriptors: index 0 holds an IntPropertyDescriptor and item k sits at
        /// index k+1. For example, a row with three items yields four properties, with the items at
        /// indexes 1 to 3 in list order.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            int count = mReferenceListRowItems.Count;
            PropertyDescriptor[] modified = new PropertyDescriptor[count + 1];
            modified[0] = new IntPropertyDescriptor(null);

            //creating design-time property descriptors for the new class.
            for (int i = 1; i <= count; i++)
            {
                var item = mReferenceListRowItems[i - 1];
                modified[i] = new ReferenceListRowItemPropertyDescriptor(ref item, attributes);
            }
            return new PropertyDescriptorCollection(modified);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>
        /// Returns this row as the owner of every property, so each descriptor's GetValue receives
        /// the row itself.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        protected override void ReFetch()
        {
        }
    }


    /// <summary>
    /// Holds one column value of a row: the row ID, the SQL type name, the value and the column
    /// name, all fixed by the constructor.
    /// </summary>
    [Serializable]
    public class ReferenceListRowItem
    {
        private int mID;
        private object mValue;
        private string mDataType;
        private string mColumnname;

        public string ColumnName
        {
            get { return mColumnname; }
        }

        public int ID
        {
            get { return mID; }
        }

        public object Value
        {
            get { return mValue; }
        }

        public string DataType
        {
            get { return mDataType; }
        }

        public ReferenceListRowItem(int id, string dataType, object value, string columnName)
        {
            mID = id;
            mDataType = dataType;
            mValue = value;
            mColumnname = columnName;
        }
    }


    /// <summary>
    /// Exposes one ReferenceListRowItem column as a read-only property named after that column.
    /// </summary>
    [Serializable]
    public class ReferenceListRowItemPropertyDescriptor : PropertyDescriptor
    {
        private ReferenceListRowItem mRowItem;

        public ReferenceListRowItemPropertyDescriptor(ref ReferenceListRowItem rowItem, Attribute[] attrs)
            : base(rowItem.ColumnName, attrs)
        {
            mRowItem = rowItem;
        }

        public override Type ComponentType
        {
            get
            {
                string type = mRowItem.DataType;
                return type == "int" ? typeof(int) : typeof(string);
            }
        }

        /// <summary>
        /// Only the type name "int" maps to int; any other name, such as "nvarchar", maps to
        /// string.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                string type = mRowItem.DataType;
                return type == "int" ? typeof(int) : typeof(string);
            }
        }

        public override void SetValue(object component, object value)
        {
            throw new NotImplementedException();
        }

        public override bool CanResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override void ResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            throw new NotImplementedException();
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the value of the first item in the given row whose column name matches, or null
        /// if none matches. The item held by this descriptor only supplies the name, so one
        /// descriptor reads the matching column from any row.
        /// </summary>
        public override object GetValue(object component)
        {
            ReferenceListRow ownerRow = component as ReferenceListRow;
            foreach (ReferenceListRowItem item in ownerRow.ReferenceListRowItems)
            {
                if (item.ColumnName == mRowItem.ColumnName)
                    return item.Value;
            }
            return null;
        }
    }
}
