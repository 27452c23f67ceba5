/*
 * Exposes a grid object and its search condition, plus lookups of relation names and relation data
 * members.
 */
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IListGrid
	{
		object Grid{get;}
		OblaVo.Filters.Conditions.Condition	SearchCondition{get;}
		void GetRelationNames(object node, ArrayList names);
		string GetRelationDataMember(string dataMember);
	}
}
