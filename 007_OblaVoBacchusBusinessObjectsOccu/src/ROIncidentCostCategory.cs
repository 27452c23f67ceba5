namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	using System;
	using Csla.Data;
	using OblaVo.Bacchus.BusinessObjects.Core;
	using  OblaVo.Bacchus.BusinessObjects.Security;
	using QueryBuilder;

	/// <summary>
	/// ROIncidentCostCategory (read only object).<br />
	/// This is a generated <see cref="ROIncidentCostCategory"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="ROIncidentCostCategoryList"/> collection.
	/// </remarks>
	[Serializable()]
	public class ROIncidentCostCategory : ReferenceItem<ROIncidentCostCategory>
	{
		#region Constructors
		private ROIncidentCostCategory() : base(false)
		{ /* Require use of factory methods */ }

		/// <summary>
		/// Copying Constructor
		/// </summary>
		/// <param name="fromItem">from Item.</param>
		private ROIncidentCostCategory(ROIncidentCostCategory fromItem) : base(fromItem)
		{
		}
		/// <summary>
		/// Creative Constructor
		/// </summary>
		/// <param name="fromItem">from Item.</param>
		private ROIncidentCostCategory(IncidentCostCategory fromItem) : base(fromItem)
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
			// IncidentCostCategory entity.
			return GetSelectProperties("IncidentCostCategory", false);
		}

		#endregion

		/// <summary>
		/// Builds an item from the current reader row; the reader must already be positioned on
		/// that row.
		/// </summary>
		internal static ROIncidentCostCategory GetROIncidentCostCategory(SafeDataReader reader, bool textBased)
		{
			ROIncidentCostCategory obj = new ROIncidentCostCategory();
			obj.Fetch(reader, textBased);
			return obj;
		}

		/// <summary>
		/// Copies an existing read-only item, so the copy carries the same reference values as the
		/// source item.
		/// </summary>
		internal static ROIncidentCostCategory NewROIncidentCostCategory(ROIncidentCostCategory fromItem)
		{
			return new ROIncidentCostCategory(fromItem);
		}
		/// <summary>
		/// Builds a read-only item from the editable IncidentCostCategory, so a list can show a
		/// change without fetching it again.
		/// </summary>
		internal static ROIncidentCostCategory NewROIncidentCostCategory(IncidentCostCategory fromItem)
		{
			return new ROIncidentCostCategory(fromItem);
		}
		#endregion // Factory Methods
	}
}
