/*
 * Numeric field that stores input as a decimal parsed with the invariant culture, or null for
 * empty input, and writes it to XML with the invariant culture.
 */
using System;
using System.Globalization;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class NumericDataField : BaseDataField
    {
        public NumericDataField()
        {
            mDataType = "numeric";
        }

        public override object Value
        {
            get
            {
                if (mValue != null && mValue.ToString() != string.Empty && !mIsConfidential)
                {
                    // The stored decimal is written and parsed back in the current culture, so the
                    // getter returns a decimal.
                    return decimal.Parse(mValue.ToString());  
                }
                return mValue;
            }
            set
            {
                // can't set value if Confidential
                if (!mIsConfidential)
                {
                    // Reference comparison, so a boxed number equal to the stored one still counts
                    // as a change.
                    if (mValue != value)
                    {
						if (value != null && value.ToString() != string.Empty)
						{
							string stringValue = value.ToString();
							try
							{
								// For example, "2.5" becomes 2.5m whatever the UI culture is.
								mValue = decimal.Parse(stringValue, CultureInfo.InvariantCulture);
							}
							catch (FormatException)
							{
								// only invariant-culture numbers are accepted; otherwise the value is left unchanged
							}

						}else
						{
							mValue = null;
						}
						// Runs even when parsing failed and the old value was kept.
						PropertyHasChanged("Value");
                    }
                }
            }
        }

        public override string StringValue
        {
            get { return Convert.ToString(Value, CultureInfo.InvariantCulture); }
        }
    }
}
