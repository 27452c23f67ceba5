/*
 * Resolves the calculated path for a department filter condition. It asks the lookup provider
 * first and, if that gives nothing, loads the Department record by its key.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.LookupHelpers
{
	public sealed class DepartmentLookupHelper : LookupHelperBase
	{
		public DepartmentLookupHelper( ILookupValues lookupProvider ) : base( lookupProvider ) { }

		const string CalculatedPathFieldName = "CalculatedPath";
		const string TargetFieldName = "Department";

		#region LookupHelperBase members

		public override string GetCalculatedFieldName()
		{
			return CalculatedPathFieldName;
		}

		public override string GetCalculatedPath( SimpleCondition condition )
		{
			var id = (int)condition.Values[0];

			var calculatedPath = LookupProvider.GetCalculatedPath( condition.FieldName, id );

			// A null or empty provider result triggers the fallback; for example, if the provider
			// gives "" for ID 7, Department 7's own CalculatedPath is returned.
			if( !String.IsNullOrEmpty( calculatedPath ) )
				return calculatedPath;

			// The session exists only for this one lookup and is disposed when the block ends.
			using( var session = XpoClientSession.CreateSession( null ) )
			{
				var department = session.GetObjectByKey<Department>( id );

				if( department != null )
					calculatedPath = department.CalculatedPath;
			}

			// If no department has this key, the provider's null or empty result is returned
			// unchanged.
			return calculatedPath;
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
