/*
 * Narrows a list of conditions to the ones the triggering object satisfies. The public entry takes
 * the first item of the trigger data and passes it to one of two overloads, depending on whether
 * its type implements IBacchusGenericBusinessBase. Both overloads keep a condition when its root
 * is missing or empty, when the trigger result itself evaluates it as true, or otherwise when a
 * record count over the filter joined with an ID match is above zero. Kept conditions stay in
 * input order in a new list.
 */
using System;
using System.Collections;

using CSLA;

using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.Messaging.ServerInterface;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.Messaging.Common
{
	public class MessageSettingConditionEvaluator
	{
		public static IList EvaluateConditions(IList conditions, IMessageTriggerResult triggerResult)
		{
			// Body trigger results skip filtering, and the same list instance is returned.
			if(triggerResult is ITriggerResultBody) return conditions;
			
			// Data must be an ArrayList with at least one item. If that item is not a
			// BacchusBusinessBase, the as cast yields null and the overload throws
			// ArgumentNullException.
			if(((ArrayList)triggerResult.Data)[0].GetType().GetInterface("OblaVo.Bacchus.BusinessObjects.Core.IBacchusGenericBusinessBase") == null )
				return EvaluateConditions(conditions, triggerResult, ((ArrayList)triggerResult.Data)[0] as BacchusBusinessBase);
			else
			{
				return EvaluateConditions(conditions, triggerResult, 
					((ArrayList)triggerResult.Data)[0] as IBacchusGenericBusinessBase);
			}
		}

		private static IList EvaluateConditions(IList conditions, 
			IMessageTriggerResult triggerResult, BacchusBusinessBase objectToEvaluate)
		{
			if(objectToEvaluate == null) throw new ArgumentNullException("objectToEvaluate");
			ArrayList result = new ArrayList();
			CompoundCondition evaluationCondition;
			foreach(ISupportRootCondition condition in conditions)
			{
				// An empty filter matches every object.
				if(condition.RootCondition == null || condition.RootCondition.Count == 0)
					result.Add(condition);
				else
				{
					// A trigger result that evaluates conditions itself takes precedence, so no
					// count query is run for it.
					if(triggerResult is IEvaluateConditions)
					{
						if((triggerResult as IEvaluateConditions).Evaluate(condition.RootCondition))
							result.Add(condition);
					}
					else
					{
						// For a Document the matched field is Document.Revision.ID. Any other type
						// uses TypeName.ID, so a type named Task gives Task.ID.
						string objectType = objectToEvaluate.GetType().Name;
						evaluationCondition = new CompoundCondition(new Condition[] {
						    condition.RootCondition,
                            new SimpleCondition(
                            string.Format("{0}.ID", objectType == "Document" ? "Document.Revision" : objectType),
                            Operator.Equal,
                            new object[] { objectToEvaluate.ID })});
						// With And, the count includes only records that pass the filter and are
						// also this very object, so it is 0 or above.
						evaluationCondition.Junction = Junction.And;
						OblaVo.Bacchus.BusinessObjects.Common.RecordsCount rc = OblaVo.Bacchus.BusinessObjects.Common.RecordsCount.GetRecordsCount(
							evaluationCondition, objectType
							);
						if(rc.Count > 0)
							result.Add(condition);
					}
				}
			}			
			return result;
		}

		/// <summary>
		/// Applies the same rules to generic objects, but the field is always TypeName.ID and the
		/// count comes from the Core RecordsCount.
		/// </summary>
		private static IList EvaluateConditions(IList conditions, IMessageTriggerResult triggerResult, IBacchusGenericBusinessBase objectToEvaluate)
		{
			if(objectToEvaluate == null) throw new ArgumentNullException("objectToEvaluate");
			ArrayList result = new ArrayList();
			foreach(ISupportRootCondition condition in conditions)
			{
				if(condition.RootCondition == null || condition.RootCondition.Count == 0)
					result.Add(condition);
				else
				{
					if(triggerResult is IEvaluateConditions)
					{
						if((triggerResult as IEvaluateConditions).Evaluate(condition.RootCondition))
							result.Add(condition);
					}
					else
					{
						CompoundCondition evaluationCondition = new CompoundCondition(new Condition[] {
																condition.RootCondition,
																new SimpleCondition(objectToEvaluate.GetType().Name + ".ID",
																Operator.Equal,
																new object[] {objectToEvaluate.ID})});
						evaluationCondition.Junction = Junction.And;
						OblaVo.Bacchus.BusinessObjects.Core.RecordsCount rc = OblaVo.Bacchus.BusinessObjects.Core.RecordsCount.GetRecordsCount(
							evaluationCondition, objectToEvaluate.GetType().Name
							);
						if(rc.Count > 0)
							result.Add(condition);
					}
				}
			}			
			return result;
		}
	}
}
