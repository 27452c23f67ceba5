/*
 * Builds a three-entry list that pairs display labels with null, true and false, in that order,
 * for choosing a nullable boolean. The null label always comes from the SNullBooleanLabel
 * resource, while the true and false labels come from resources or from the caller.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// List of Key Value pairs for NullableBoolean names and vales
    /// </summary>
    public class NullableBooleanNameValueList : List<KeyValuePair<string, bool?>>
    {
        #region Static Methods

        public static NullableBooleanNameValueList GetNullableBooleanNameValueList()
        {
            return GetNullableBooleanNameValueList(BOCommonStrings.GetResourceString("STrueBooleanLabel"), BOCommonStrings.GetResourceString("SFalseBooleanLabel"));
        }

        /// <summary>
        /// Labels are stored exactly as given; duplicate or null labels are accepted because List
        /// allows both.
        /// </summary>
        public static NullableBooleanNameValueList GetNullableBooleanNameValueList(string trueString, string falseString)
        {
            NullableBooleanNameValueList nullValueLists = new NullableBooleanNameValueList();
            nullValueLists.Fetch(trueString, falseString);
            return nullValueLists;

        }
            #endregion
        #region Data Portal Methods
        private void Fetch(string trueString, string falseString)
        {
            // The null entry is added first so that it sits at index 0, ahead of true at 1 and
            // false at 2.
            this.Add(new KeyValuePair<string, bool?>(BOCommonStrings.GetResourceString("SNullBooleanLabel"), null));
            this.Add(new KeyValuePair<string, bool?>(trueString, true));
            this.Add(new KeyValuePair<string, bool?>(falseString, false));
        }
        #endregion
    }
}
