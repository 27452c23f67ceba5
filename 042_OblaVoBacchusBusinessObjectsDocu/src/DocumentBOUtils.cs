/*
 * Splits a document filter condition into its revision status test and everything else, and can
 * put the two back together. GetStrippedCondition removes the status test from a copy of the
 * condition and returns the status value through the ref argument. DoGetStrippedCondition does the
 * recursive walk, and GetFullCondition joins a condition with a status equality test.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public class DocumentBOUtils
    {
        #region Constants
        private const string StatusPath = "Document.Revision.StatusID";
        #endregion

        #region Constructors

        /// <summary>
        /// The class has only static members, so the constructor is private.
        /// </summary>
        private DocumentBOUtils() { }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks one compound level. The first status test at this level is read and removed, and
        /// nested compounds that come before it are stripped recursively; nested compounds after it
        /// are not visited because of the break.
        /// </summary>
        private static void DoGetStrippedCondition(Condition condition, ref int statusID)
        {
            if (condition is CompoundCondition)
            {
                CompoundCondition listCondition = condition as CompoundCondition;
                int index = -1;

                //loop through top level of conditions
                for (int i = 0; i < listCondition.Conditions.Count; i++)
                {
                    SimpleCondition simpleCondition = listCondition.Conditions[i] as SimpleCondition;

                    if (simpleCondition != null && simpleCondition.FieldName.Equals(DocumentBOUtils.StatusPath))
                    {
                        index = i;
                        //Check for 'IS NULL case'
                        if (simpleCondition.Values.Count > 0 && simpleCondition.GetValue(0) != null)
                        {
                            // The first value must be a boxed int; any other type makes this cast
                            // throw.
                            statusID = (int)simpleCondition.GetValue(0);
                        }
                        break;
                    }

                    //Check next level of conditions.
                    CompoundCondition compoundCondition = listCondition.Conditions[i] as CompoundCondition;
                    if (compoundCondition != null)
                    {
                        DoGetStrippedCondition(compoundCondition, ref statusID);
                    }
                }
                if (index != -1)
                {
                    listCondition.Conditions.RemoveAt(index);
                }
            }
        }

        #endregion

        #region Public Methods

        public static Condition GetStrippedCondition(Condition condition, ref int statusID)
        {
            if (condition is CompoundCondition)
            {
                // Works on a clone rather than on the argument itself. Example: a compound of A
                // and Status = 3 comes back as a compound holding only A, with statusID set to 3.
                CompoundCondition clonedCondition = condition.Clone() as CompoundCondition;

                if (clonedCondition != null)
                {
                    DoGetStrippedCondition(clonedCondition, ref statusID);
                }

                return clonedCondition;
            }
            else if (condition is SimpleCondition && ((SimpleCondition)condition).FieldName.Equals(DocumentBOUtils.StatusPath))
            {
                // A condition made only of the status test becomes an empty condition. The status
                // ID is read from it, as for a status test inside a compound condition.
                SimpleCondition statusCondition = (SimpleCondition)condition;
                if (statusCondition.Values.Count > 0 && statusCondition.GetValue(0) != null)
                {
                    statusID = (int)statusCondition.GetValue(0);
                }
                return new SimpleCondition(); // Return blank as only condition
            }

            // Any other condition, including null, is returned unchanged and statusID is
            // untouched.
            return condition;
        }

        public static Condition GetFullCondition(Condition condition, int statusID)
        {
            // C is not searched for an existing status test, so passing a condition that was never
            // stripped gives two status tests.
            Condition fullCondition = new Conjunction(
                                    condition,
                                    new SimpleCondition(DocumentBOUtils.StatusPath, Operator.Equals, statusID)
                                    );
            return fullCondition;
        }

        #endregion

    }
}
