namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;

	/// <summary>
	/// BindableMatrixRow allows the value of a matrix field to be bound
	/// to a data grid. It implements ICustomTypeDescriptor to represent
	/// a matrix field dynamically. A matrix field's grid requires one row for each
	/// y-value, and one column for each x-value.  Therefore, for each y-value, we 
	/// create a row, which contains a row item for each x-value. Each row item represent
	/// a cell in the matrix field. Each row item is mapped to a column (i.e. property)
	/// for the row.
	/// </summary>
	public class BindableMatrixRow : ICustomTypeDescriptor
	{
		/// <summary>
		/// Holds BindableMatrixRowItem objects in x-value order; GetProperties relies on that order
		/// for column order.
		/// </summary>
		private ArrayList mMatrixRowItems;
		private MatrixCellsCollection mCellsCollection;
		private string mName;
		private int  mTempID;

		/// <summary>
		/// The set of cells covered by this row.
		/// </summary>
		public MatrixCellsCollection Cells
		{
			get {return mCellsCollection; }
		}

		/// <summary>
		/// The name of this row.  Normally, this corresponds to a y-value's name.
		/// </summary>
		public string Name
		{
			get {return mName; }
			set {mName = value; }
		}

		/// <summary>
		/// Never set in the shown code, so it stays 0 for each row.
		/// </summary>
		public int TempID
		{
			get {return mTempID; }
		}

		/// <summary>
		/// A row item in this row. A row item corresponds to a cell (and thereby a x-value)
		/// of the row, and thereby to a distinct property.
		/// </summary>
		public ArrayList MatrixRows
		{
			get {return mMatrixRowItems; }
		}

		/// <summary>
		/// Given a x value returns the corresponsding cell
		/// </summary>
		/// <param name="x">the id of an x value </param>
		/// <returns>cell corresponding to the x-value</returns>
		public MatrixCell GetCell(int x)
		{
			// Linear search over all cells; returns null when no cell has this x-value ID.
			foreach(MatrixCell cell in mCellsCollection)
			{
				if(cell.MatrixXValueID == x)
					return cell;
			}
			return null;
		}

		/// <summary>
		/// Creates a bindable matrix row. For each x-value creates a row item.
		/// </summary>
		/// <param name="xValues">x-values collection</param>
		/// <param name="yValue">y-value for which this row is constructed</param>
		/// <param name="cells">cells of this row</param>
		internal BindableMatrixRow(MatrixXValuesCollection xValues, MatrixYValue yValue, MatrixCellsCollection cells)
		{
			mCellsCollection = cells;
			mMatrixRowItems = new ArrayList();

			foreach( MatrixXValue xValue in xValues)
			{
				// Cell for this column's x and this row's y, located by temp IDs; if none exists
				// the item holds a null cell.
				MatrixCell aCell = cells.ItemByPosition(xValue.TempID,yValue.TempID);
				// The x-value temp ID becomes the column ID, so column identity follows temp IDs,
				// not stored IDs.
				BindableMatrixRowItem aRowItem = new BindableMatrixRowItem(aCell, xValue.TempID, xValue.Name);
				mMatrixRowItems.Add(aRowItem);

			}           
		}

		#region ICustomTypeDescriptor Members

		/// <summary>
		/// Each row item becomes one grid column, so all rows built from the same x-values expose
		/// the same columns in the same order; for 3 x-values a grid sees 3 properties.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			int count = mMatrixRowItems.Count ;

			PropertyDescriptor[] properties = new PropertyDescriptor[count];
			for(int i = 0 ; i < count; i++)
			{
				BindableMatrixRowItem row = mMatrixRowItems[i] as BindableMatrixRowItem;
				// The descriptor keys the column by the row item's column ID.
				properties[i] = new MatrixRowItemPropertyDescriptor(ref row, row.ColumnID, attributes);
			}

			return new PropertyDescriptorCollection(properties);
		}

		public string GetClassName()
		{ return TypeDescriptor.GetClassName(this, true) ;}

		public AttributeCollection GetAttributes()
		{ return TypeDescriptor.GetAttributes(this, true) ; }

		public string GetComponentName()
		{ return TypeDescriptor.GetComponentName(this, true) ;}

		public System.ComponentModel.TypeConverter GetConverter()
		{ return TypeDescriptor.GetConverter(this, true) ;}

		public EventDescriptor GetDefaultEvent()
		{ return TypeDescriptor.GetDefaultEvent(this, true) ;}

		public PropertyDescriptor GetDefaultProperty()
		{ return TypeDescriptor.GetDefaultProperty(this, true) ;}

		public object GetEditor(Type editorBaseType)
		{ return TypeDescriptor.GetEditor(this, editorBaseType, true) ;}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{ return TypeDescriptor.GetEvents(this, attributes, true);}

		public EventDescriptorCollection GetEvents()
		{ return TypeDescriptor.GetEvents(this, true) ;}

		public PropertyDescriptorCollection GetProperties()
		{ return GetProperties(null) ;}

		/// <summary>
		/// Every property belongs to the row itself, so the grid passes this row to the
		/// descriptors.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{ return this; }

		#endregion
	}

	/// <summary>
	/// BindableMatrixRowItem represent a row item of a bindable matrix row. It 
	/// corresponds to a cell for a particular row, which correspond a
	/// y-value, and a column, which corresponds to an x-value.
	/// </summary>
	public class BindableMatrixRowItem
	{
		private string mColumnname;
		private MatrixCell mCell;
		private int mColumnID;

		/// <summary>
		/// Matrix cell corresponding to this row item.
		/// </summary>
		public MatrixCell Cell
		{
			get {return mCell;}
		}

		/// <summary>
		/// The name of the column of the cell, it is normally 
		/// the name of the x-value (i.e. property name)
		/// </summary>
		public string ColumnName
		{
			get { return mColumnname; }
		}


		/// <summary>
		/// The temporary id assigned to this row item.
		/// </summary>
		public int ColumnID
		{
			get { return mColumnID;}
		}
		/// <summary>
		/// Creates a row item. 
		/// </summary>
		/// <param name="cell">matrix cell corresponding to this row item</param>
		/// <param name="columnID">temp id for this row item</param>
		/// <param name="columnName">the name of the column</param>
		public BindableMatrixRowItem(MatrixCell cell, int columnID, string columnName)
		{
			mCell = cell;
			mColumnID = columnID;
			mColumnname = columnName;
		}
	}
}
