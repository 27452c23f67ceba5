/*
 * Represents a time span between two moments and tests whether a given moment falls within it.
 */
using System;

namespace Velnozo.SQL {
    public class DateTimeRange {
        public DateTimeRange(DateTime start, DateTime end) {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Both ends count as inside; if Start is later than End, no moment matches.
        /// </summary>
        public bool Includes(DateTime t) { return Start <= t && t <= End; }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        public override string ToString() {
            return String.Format("{0} - {1}", Start, End);
        }
    }
}
