/*
 * Loads every UI element row through the SelectAllUIElements procedure into a read-only list and
 * indexes it by element name, so a field name can be looked up from an element name. The async
 * pair BeginGetList/EndGetList fetches through the session, and EndGetList builds the index before
 * returning. A list from NewUIElementLookupList has no index until ApplyHash runs.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// UIElementLookupList
    /// </summary>
    [Serializable()]
    public class UIElementLookupList : BacchusReadOnlyListBase<UIElementLookupList, ROUIElement>
    {
        #region Private Members
        /// <summary>
        /// Maps element name to ROUIElement; it is null until ApplyHash runs, so
        /// GetFieldNameForElementName needs ApplyHash to have run first.
        /// </summary>
        Hashtable mHash;
        #endregion

        #region Constructors
        private UIElementLookupList() { /* require use of factory method */ }
        #endregion

        /// <summary>
        /// Rebuilds the index from the current items; Hashtable.Add throws ArgumentException if two
        /// elements share a name.
        /// </summary>
        public void ApplyHash()
        {
            mHash = new Hashtable();
            foreach (ROUIElement uiElement in this)
            {
                mHash.Add(uiElement.ElementName, uiElement);
            }
        }

        /// <summary>
        /// Returns the mapped element's FieldName, or an empty string when the name isn't in the
        /// index.
        /// </summary>
        public string GetFieldNameForElementName(string elementName)
        {
            if (mHash.ContainsKey(elementName)) return ((ROUIElement)mHash[elementName]).FieldName;
            return string.Empty;
        }

        #region Factory Methods
        /// <summary>
        /// Factory method for creating a new UIElementLookupList.
        /// </summary>
        public static UIElementLookupList NewUIElementLookupList()
        {
            return new UIElementLookupList();
        }

        public static IAsyncResult BeginGetList(AsyncCallback completeCallback, object state)
        {
            return Session.Instance().BeginGetList(new DefaultCriteria(typeof(UIElementLookupList)), completeCallback, state);
        }

        public static UIElementLookupList EndGetList(IAsyncResult ar)
        {
            UIElementLookupList list = (UIElementLookupList)Session.Instance().EndGetList(ar);
            list.ApplyHash();
            return list;
        }

        #endregion
        #region Get Common List
        /// <summary>
        /// Every row is read the same way, whatever textBased says.
        /// </summary>
        protected override ROUIElement PopulateROObject(Csla.Data.SafeDataReader reader, bool textBased)
        {
            return ROUIElement.GetROUIElement(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectAllUIElements"; }
        }
        #endregion
    }
}
