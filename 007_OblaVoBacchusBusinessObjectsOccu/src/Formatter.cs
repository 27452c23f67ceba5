/*
 * Custom formatter that wraps every formatted argument in a prefix and a suffix, and acts as its
 * own format provider.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class Formatter : ICustomFormatter, IFormatProvider
    {
        private string mPrefix = string.Empty;
        private string mSuffix = string.Empty;

        public string Prefix
        {
            get { return mPrefix; }
            set
            {
                if (mPrefix != value)
                {
                    mPrefix = value;
                }
            }
        }

        public string Suffix
        {
            get { return mSuffix; }
            set
            {
                if (mSuffix != value)
                {
                    mSuffix = value;
                }
            }
        }

        public object GetFormat(Type type)
        {
            // Returns itself for any requested type, so string.Format always calls Format below.
            return this; //associates the IcustomFormmatter interface with IformatProvider
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // The format string is ignored: Prefix "(", Suffix ")" and an argument of 5 give
            // "(5)". A null argument throws.
            string result = arg.ToString();
            return string.Format("{0}{1}{2}", Prefix, result, Suffix);
        }
    }
}
