/*
 * Builds a fixed, read-only three-entry name/value list pairing Any, True and False with null,
 * true and false, so a nullable boolean can be chosen by name.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable()]
    public class BooleanNameValueList : NameValueListBase<string, bool?>
    {
        #region Factory methods
        /// <summary>
        /// Returns a readonly list of the Any, True and False choices.
        /// </summary>
        /// <returns></returns>
        public static BooleanNameValueList GetBooleanNameValueList()
        {
            BooleanNameValueList returnValue = new BooleanNameValueList();
            returnValue.Fetch();
            return returnValue;
        }

        private void Fetch()
        {
            // Events are suspended and IsReadOnly lifted only while the three pairs are added;
            // both are restored afterwards, and no ListChanged notice is raised for the fill.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            Add(new NameValuePair("Any", null));
            Add(new NameValuePair("True", true));
            Add(new NameValuePair("False", false));
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion
    }
}
