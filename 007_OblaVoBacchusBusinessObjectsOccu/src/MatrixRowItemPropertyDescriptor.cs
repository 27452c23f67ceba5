/*
 * Exposes one matrix column as a bindable property of a BindableMatrixRow, so a grid can read and
 * write the cell the row returns for a fixed X identifier. BindingMode chooses what is bound: in
 * Banding mode the cell's integer MatrixResultID, otherwise its DisplayValue text.
 */
using System;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    public class MatrixRowItemPropertyDescriptor:PropertyDescriptor
    {
        private int xID;

        /// <summary>
        /// From the row item only ColumnName is used, as the property name. The x value is kept to
        /// find the cell in each row.
        /// </summary>
        public MatrixRowItemPropertyDescriptor(ref BindableMatrixRowItem rowItem, int x, Attribute[] attrs)
            : base(rowItem.ColumnName, attrs)
        {
            xID = x;
        }

        public override Type ComponentType
        {
            get { return typeof(BindableMatrixRow); }
        }

        public override Type PropertyType
        {
            get { return BindingMode == MatrixBindingMode.Banding ? typeof(int) : typeof(string); }
        }


        public override void SetValue(object component, object value)
        {
            BindableMatrixRow bmr = component as BindableMatrixRow;
            MatrixCell c = bmr.GetCell(xID);
            // Writing to a row that has no cell for this X identifier does nothing.
            if (c == null)
                return;
            if(this.BindingMode == MatrixBindingMode.Banding)
                c.MatrixResultID = int.Parse(value.ToString());
            else
                c.DisplayValue = value.ToString();
        }

        public override object GetValue(object component)
        {
            BindableMatrixRow row = component as BindableMatrixRow;
            MatrixCell c = row.GetCell(xID);
            // A missing cell reads as 0 in either mode.
            if (c == null)
                return 0;

            if (BindingMode == MatrixBindingMode.Banding)
                return c.MatrixResultID;
            else
                return c.DisplayValue;
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public MatrixBindingMode BindingMode { get; set; }
    }
}
