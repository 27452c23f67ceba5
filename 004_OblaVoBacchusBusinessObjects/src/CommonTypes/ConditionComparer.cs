/*
 * Compares two Condition objects by their ToString text, so distinct instances that render the
 * same count as equal. Two nulls are equal and one null is not.
 */
using System;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	using System;

	public class ConditionComparer : IComparison
	{
		#region IComparison Members

		public bool AreEqual(object oldState, object newState)
		{
			Condition oldCondition = (OblaVo.Filters.Conditions.Condition)oldState;
			Condition newCondition = (OblaVo.Filters.Conditions.Condition)newState;

			return ((oldCondition == null && newCondition == null) || (oldCondition != null && newCondition != null && oldCondition.ToString().Equals(newCondition.ToString())));
		}

		#endregion
	}
}
