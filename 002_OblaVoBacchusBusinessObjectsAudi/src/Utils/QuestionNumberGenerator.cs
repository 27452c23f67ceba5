using System;
using System.Collections;
using System.Text;

namespace OblaVo.Bacchus.BusinessObjects.Audits.Utils
{
    /// <summary>
    /// Produces dotted outline numbers. The stack holds one counter per indent level, with the
    /// deepest level on top.
    /// </summary>
    public class QuestionNumberGenerator
    {
        private Stack mNumberStack;

        public QuestionNumberGenerator()
        {
            mNumberStack = new Stack();
        }
        /// <summary>
        /// API to get the next number
        /// </summary>
        /// <returns>string representing next number</returns>
        public string GetNextNumber(int level)
        {
            // Stack emptier than required
            if (mNumberStack.Count < level)
            {
                // So push 0 - this will become 1 later
                mNumberStack.Push(0);
            }
            // Stack too full (as we step back up the indent level)
            else if (mNumberStack.Count > level)
            {
                // So keep emptying the stack
                while (mNumberStack.Count > level)
                {
                    // Going back up drops the deeper counters, so returning to a level continues
                    // its count. For example, levels 1, 2, 2, 1 give "1", "1.1", "1.2", "2".
                    mNumberStack.Pop();
                }
            }

            // get next number here
            int myNum = (int) mNumberStack.Pop();
            // A new level starts from the pushed 0, so its first number is 1.
            myNum++;
            mNumberStack.Push(myNum);

            // return current number
            return GetCurrentStackNumber();
        }
        /// <summary>
        /// Used by the GetNextNumber to construct the dotted string
        /// </summary>
        /// <returns>string representing current stack number</returns>
        private string GetCurrentStackNumber()
        {
            // get an array of all numbers in stack - without destroying it - then construct number
            int[] nums = new int[mNumberStack.Count];

            // Popping yields the deepest level first. Storing each value at the new Count places
            // the outermost level at index 0.
            while (mNumberStack.Count > 0)
            {
                int myNum = (int) mNumberStack.Pop();
                nums[mNumberStack.Count] = myNum;
            }

            StringBuilder stringbuilder = new StringBuilder();
            // Pushing back in index order rebuilds the stack exactly as it was.
            foreach (int num in nums)
            {
                // Every number gets a trailing dot, and the final one is removed below.
                stringbuilder.AppendFormat("{0}.", num.ToString());
                // push back as we go
                mNumberStack.Push(num);
            }
            // remove last "."
            stringbuilder.Remove(stringbuilder.Length - 1, 1);

            return stringbuilder.ToString();
        }
    }
}
