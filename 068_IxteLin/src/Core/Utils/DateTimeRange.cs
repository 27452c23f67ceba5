/*
 * Holds an inclusive pair of DateTime bounds. Includes is true when a moment lies between Start
 * and End, with either end itself counting.
 */
using System;

namespace IxteLin.Core.Utils
{
    public class DateTimeRange
    {
        public DateTime Start;
        public DateTime End;

        public DateTimeRange(DateTime start, DateTime end)
        {
            this.Start = start;
            this.End = end;
        }

        public bool Includes(DateTime t)
        {
            return Start <= t && t <= End;
        }

        public override string ToString()
        {
            return String.Format("{0} - {1}", Start.ToString(), End.ToString());
        }
    }
}
