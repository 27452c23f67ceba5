// Stands in for CSLA .NET's Csla.SmartDate, written from the calls this product makes.
using System;

namespace Csla
{
    /// <summary>
    /// A date that can be empty. An empty date holds DateTime.MinValue (EmptyIsMin) or MaxValue,
    /// shows as an empty string and goes to the database as DBNull.
    /// </summary>
    [Serializable]
    public struct SmartDate : IComparable
    {
        private DateTime mDate;
        private bool mInitialized;
        private bool mEmptyIsMax;
        private string mFormat;

        public SmartDate(bool emptyIsMin)
        {
            mEmptyIsMax = !emptyIsMin;
            mFormat = null;
            mInitialized = false;
            mDate = DateTime.MinValue;
        }

        public SmartDate(DateTime value)
            : this(value, true)
        {
        }

        public SmartDate(DateTime value, bool emptyIsMin)
            : this(emptyIsMin)
        {
            Date = value;
        }

        public SmartDate(string value)
            : this(value, true)
        {
        }

        public SmartDate(string value, bool emptyIsMin)
            : this(emptyIsMin)
        {
            Text = value;
        }

        public bool EmptyIsMin
        {
            get { return !mEmptyIsMax; }
        }

        public DateTime Date
        {
            get
            {
                if (!mInitialized)
                {
                    mDate = mEmptyIsMax ? DateTime.MaxValue : DateTime.MinValue;
                    mInitialized = true;
                }
                return mDate;
            }
            set
            {
                mDate = value;
                mInitialized = true;
            }
        }

        public bool IsEmpty
        {
            get { return Date == (mEmptyIsMax ? DateTime.MaxValue : DateTime.MinValue); }
        }

        /// <summary>
        /// Format used by Text; "d" (short date) unless set.
        /// </summary>
        public string FormatString
        {
            get { return mFormat ?? "d"; }
            set { mFormat = value; }
        }

        /// <summary>
        /// The date formatted with FormatString, or "" when empty. Setting parses the text; an empty
        /// text makes the date empty.
        /// </summary>
        public string Text
        {
            get { return IsEmpty ? string.Empty : Date.ToString(FormatString); }
            set { Date = StringToDate(value, EmptyIsMin); }
        }

        public object DBValue
        {
            get { return IsEmpty ? (object)DBNull.Value : Date; }
        }

        public static SmartDate Parse(string value)
        {
            return new SmartDate(value);
        }

        private static DateTime StringToDate(string value, bool emptyIsMin)
        {
            if (string.IsNullOrEmpty(value))
                return emptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
            DateTime result;
            if (!DateTime.TryParse(value, out result))
                throw new ArgumentException("String value can not be converted to a date");
            return result;
        }

        public override string ToString()
        {
            return Text;
        }

        public string ToString(string format)
        {
            return IsEmpty ? string.Empty : Date.ToString(format);
        }

        /// <summary>
        /// The time from the given date to this one; zero when this date is empty.
        /// </summary>
        public TimeSpan Subtract(DateTime value)
        {
            return IsEmpty ? TimeSpan.Zero : Date.Subtract(value);
        }

        public int CompareTo(SmartDate value)
        {
            if (IsEmpty && value.IsEmpty)
                return 0;
            return Date.CompareTo(value.Date);
        }

        int IComparable.CompareTo(object obj)
        {
            if (!(obj is SmartDate))
                throw new ArgumentException("Value is not a SmartDate");
            return CompareTo((SmartDate)obj);
        }

        public override bool Equals(object obj)
        {
            return obj is SmartDate && CompareTo((SmartDate)obj) == 0;
        }

        public override int GetHashCode()
        {
            return Date.GetHashCode();
        }

        public static bool operator ==(SmartDate a, SmartDate b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(SmartDate a, SmartDate b)
        {
            return !a.Equals(b);
        }
    }
}
