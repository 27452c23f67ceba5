/*
 * Issues dotted outline numbers such as 1, 1.1, 1.2 and 2 for items at given nesting depths,
 * keeping one counter per depth on a stack.
 */
using System;
using System.Collections;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public class QuestionNumberGenerator
    {
        private Stack mNumberStack;

        public QuestionNumberGenerator()
        {
            mNumberStack = new Stack();
        }

        public string GetNextNumber(int level)
        {
            // A deeper level starts a new counter at 0, and a shallower one drops the deeper
            // counters, so calls at levels 1, 2, 2, 1 yield 1, 1.1, 1.2 and 2.
            if (mNumberStack.Count < level)
            {
                mNumberStack.Push(0);
            }
            else if (mNumberStack.Count > level)
            {
                while (mNumberStack.Count > level)
                {
                    mNumberStack.Pop();
                }
            }
            int lastNumberValue = (int)mNumberStack.Pop();
            lastNumberValue++;

            mNumberStack.Push(lastNumberValue);

            return GetCurrentStackNumber();
        }

        private string GetCurrentStackNumber()
        {
            int[] tempArray = new int[mNumberStack.Count];

            // After each Pop, Count is the popped item's index, so the array ends up bottom-first;
            // pushing back in that order restores the stack.
            while (mNumberStack.Count > 0)
            {
                int tempNumber = (int) mNumberStack.Pop();
                tempArray[mNumberStack.Count] = tempNumber;
            }

            StringBuilder tempNumberBuilder = new StringBuilder();
            foreach (int number in tempArray)
            {
                tempNumberBuilder.AppendFormat("{0}.", number.ToString());
                mNumberStack.Push(number);
            }
            // Drops the trailing dot.
            tempNumberBuilder.Remove(tempNumberBuilder.Length - 1, 1);

            return tempNumberBuilder.ToString();
        }
    }
}
