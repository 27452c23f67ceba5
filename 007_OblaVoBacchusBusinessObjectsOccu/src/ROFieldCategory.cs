namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	using System;
	using Csla.Data;
	using OblaVo.Bacchus.BusinessObjects.Core;
	using  OblaVo.Bacchus.BusinessObjects.Security;
	using QueryBuilder;

	/// <summary>
	/// ROFieldCategory (read only object).<br />
	/// This is a generated <see cref="ROFieldCategory"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="ROFieldCategoryList"/> collection.
	/// </remarks>
	[Serializable()]
	public class ROFieldCategory : ReferenceItem<ROFieldCategory>
	{
		#region Constructors
		private ROFieldCategory() : base(false)
		{ /* Require use of factory methods */ }

		/// <summary>
		/// Copying Constructor
		/// </summary>
		/// <param name="fromItem">from Item.</param>
		private ROFieldCategory(ROFieldCategory fromItem) : base(fromItem)
		{
		}
		/// <summary>
		/// Creative Constructor
		/// </summary>
		/// <param name="fromItem">from Item.</param>
		private ROFieldCategory(FieldCategory fromItem) : base(fromItem)
		{
		}

		#endregion // Constructors
		#region Factory Methods

		#region SelectItems

		/// <summary>
		/// Builds a <see cref="FieldCollection"/> that represents the column being returned by the procedure. 
		/// </summary>   
		/// <returns></returns>
		public static FieldCollection GetSelectProperties()
		{
			// The false flag is passed through to the shared ReferenceItem selection for the
			// FieldCategory entity.
			return GetSelectProperties("FieldCategory", false);
		}

		#endregion

		/// <summary>
		/// Builds an item from the current reader row; the reader must already be positioned on
		/// that row.
		/// </summary>
		internal static ROFieldCategory GetROFieldCategory(SafeDataReader reader, bool textBased)
		{
			ROFieldCategory obj = new ROFieldCategory();
			obj.Fetch(reader, textBased);
			return obj;
		}

		/// <summary>
		/// Copies an existing read-only item, so the copy carries the same reference values as the
		/// source item.
		/// </summary>
		internal static ROFieldCategory NewROFieldCategory(ROFieldCategory fromItem)
		{
			return new ROFieldCategory(fromItem);
		}
		/// <summary>
		/// Builds a read-only item from the editable FieldCategory, so a list can show a change
		/// without fetching it again.
		/// </summary>
		internal static ROFieldCategory NewROFieldCategory(FieldCategory fromItem)
		{
			return new ROFieldCategory(fromItem);
		}
		#endregion // Factory Methods
	}
}
