using System;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Incidents;

namespace IxteLin.Core.LookupHelpers
{
	/// <summary>
	/// CustomerLookupHelper class used to get field names for Calculated and Customer path.
	/// </summary>
	public sealed class CustomerLookupHelper : LookupHelperBase
	{
		/// <summary>
		/// Calculated path field name
		/// </summary>
		private const string CalculatedPathFieldName = "CalculatedPath";

		/// <summary>
		/// Customer field name
		/// </summary>
		private const string TargetFieldName = "Customer";

		/// <summary>
		/// CustomerLookupHelper constructor
		/// </summary>
		/// <param name="lookupProvider">Provider used to resolve calculated paths</param>
		public CustomerLookupHelper(ILookupValues lookupProvider)
			: base(lookupProvider)
		{

		}

		/// <summary>
		/// Returns the Calculated Path field name constant
		/// </summary>
		/// <returns>Returns the Calculated Path field name constant</returns>
		public override string GetCalculatedFieldName()
		{
			return CalculatedPathFieldName;
		}

		/// <summary>
		/// Return the calculated path for a Customer ID.
		/// </summary>
		/// <param name="condition">The condition to get the calculated path(s) for.</param>
		/// <returns>The Calculated Path for the specified customer ID</returns>
		public override string GetCalculatedPath(SimpleCondition condition)
		{
			// Assumes the first condition value is a boxed int; a missing value or a value of any
			// other type throws here instead of returning a path.
			int customerReferenceId = (int)condition.Values[0];
			return LookupProvider.GetCalculatedPath(condition.FieldName, customerReferenceId);
		}

		/// <summary>
		/// Returns the field name which will be used as the target of a filter (target field).
		/// Here, Customer
		/// </summary>
		/// <returns>The field name to use as a target for filters</returns>
		public override string GetFieldName()
		{
			return TargetFieldName;
		}

		/// <summary>
		/// Not supported for customers
		/// </summary>
		/// <returns>Never returns</returns>
		public override string GetReferenceListFieldName()
		{
			// Customers are not a reference list, so a caller that asks for a reference-list field
			// name gets a NotSupportedException.
			throw new NotSupportedException();
		}
	}	
}
