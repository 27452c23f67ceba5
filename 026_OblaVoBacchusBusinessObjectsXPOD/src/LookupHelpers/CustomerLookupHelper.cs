/*
 * Maps a filter condition on the customer field to a calculated path. The path comes only from the
 * lookup provider passed to the base constructor; nothing is read from the database here.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.LookupHelpers
{
	public sealed class CustomerLookupHelper : LookupHelperBase
	{
		public CustomerLookupHelper( ILookupValues lookupProvider ) : base( lookupProvider ) { }

		const string CalculatedPathFieldName = "CalculatedPath";
		const string TargetFieldName = "Customer";

		#region LookupHelperBase members

		public override string GetCalculatedFieldName()
		{
			return CalculatedPathFieldName;
		}

		public override string GetCalculatedPath( SimpleCondition condition )
		{
			// Only the first condition value is read, and it must hold an int ID; any further
			// values are ignored.
			var id = (int)condition.Values[0];

			return LookupProvider.GetCalculatedPath( condition.FieldName, id );
		}

		public override string GetFieldName()
		{
			return TargetFieldName;
		}

		// Not used, only for calculated registry values fields.
		public override string GetReferenceListFieldName()
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
