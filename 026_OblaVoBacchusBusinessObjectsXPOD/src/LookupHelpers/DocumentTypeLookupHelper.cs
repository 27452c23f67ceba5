/*
 * Maps a filter condition on the document type field to a calculated path. The path is looked up
 * only through the provider given to the base, with no database fallback.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.LookupHelpers
{
	public sealed class DocumentTypeLookupHelper : LookupHelperBase
	{
		public DocumentTypeLookupHelper( ILookupValues lookupProvider ) : base( lookupProvider ) { }

		const string CalculatedPathFieldName = "CalculatedPath";
		const string TargetFieldName = "DocumentType";

		#region LookupHelperBase members

		public override string GetCalculatedFieldName()
		{
			return CalculatedPathFieldName;
		}

		public override string GetCalculatedPath( SimpleCondition condition )
		{
			// Only the first condition value is used as the int ID. The provider is queried with
			// the condition's own field name, not with TargetFieldName.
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
