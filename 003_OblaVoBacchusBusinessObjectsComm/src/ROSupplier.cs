/*
 * Read-only supplier reference item, loaded from a reader row through the base Fetch or copied
 * from an ISupplierSummary, with CalculatedPath exposing the base full name.
 */
using System;
using CSLA;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROSupplier : ReferenceItem
	{
        #region Constructor

        private ROSupplier()
            : base(true)
		{
		}

        #endregion

        public string CalculatedPath
        {
            get { return mFullName; }
        }

        #region CSLA

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("Supplier", true);
        }

        internal static ROSupplier GetROSupplier(SafeDataReader reader, bool textBased)
        {
            ROSupplier supplier = new ROSupplier();
            supplier.Fetch(reader, textBased);
            return supplier;
        }

        /// <summary>
        /// Copies ID, name, parent ID and calculated path straight into the base fields, so
        /// CalculatedPath returns the summary's path unchanged.
        /// </summary>
        internal static ROSupplier NewROSupplier(ISupplierSummary supplier)
        {
            ROSupplier roSupplier = new ROSupplier();
            roSupplier.SetID(supplier.ID);
            roSupplier.mName = supplier.Name;
            roSupplier.mParentID = supplier.ParentID;
            roSupplier.mFullName = supplier.CalculatedPath;
            return roSupplier;
        }

        /// <summary>
        /// Matches the table name GetSelectProperties passes to the base select builder.
        /// </summary>
        protected override string DBAlias
        {
            get
            {
                return "Supplier";
            }
        }
        #endregion
    }
}
