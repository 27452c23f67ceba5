/*
 * Keeps a read-only list of summary UI elements, loaded by the SelectMatchingUIElements procedure
 * and kept in step with UIElement change notifications. OnChannelNotification routes Added,
 * Updated and Deleted events to private helpers. Each helper checks the element's summary flag and
 * whether its ID is already present, then either adds a new ROSummaryUIElement built from the
 * element or removes the matching entry. Every change lifts IsReadOnly only for that one call and
 * then sets it again.
 */
using System;
using System.Collections.Generic;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Observer;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class MatchingUIElementLookupList : BacchusReadOnlyListBase<MatchingUIElementLookupList, ROSummaryUIElement>
    {
        private MatchingUIElementLookupList()
        {
            RegisterAndSubscribe();
        }

        #region Find Methods

        /// <summary>
        /// Linear search that returns the first element with exactly this name, or null if none
        /// matches.
        /// </summary>
        public ROSummaryUIElement ItemByElementName(string elementName)
        {
            foreach (ROSummaryUIElement element in this)
            {
                if (element.ElementName == elementName)
                    return element;
            }
            return null;
        }

        #endregion

        #region Factory Methods

        public static MatchingUIElementLookupList NewMatchingUIElementLookupList()
        {
            return new MatchingUIElementLookupList();
        }

        public static MatchingUIElementLookupList GetMatchingUIElementLookupList()
        {
            return (MatchingUIElementLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(MatchingUIElementLookupList)));
        }

        #endregion

        #region Update Event

        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            // The event value is cast to UIElement before the name is checked, so every
            // notification that arrives here must carry a UIElement. Event names other than the
            // three below are then ignored.
            UIElement element = (UIElement)e.Value;

            switch (e.Name)
            {
                case "Added":
                    Add(element);
                    break;

                case "Updated":
                    Update(element);
                    break;

                case "Deleted":
                    Remove(element);
                    break;
            }
        }

        #endregion

        #region Add, Update, Remove

        /// <summary>
        /// Matches on ID only, so an entry is found even if its other values differ from the
        /// element's.
        /// </summary>
        private bool Contains(int id)
        {
            foreach (ROSummaryUIElement element in this)
            {
                if (element.ID == id)
                    return true;
            }
            return false;
        }

        private void Add(UIElement element)
        {
            // Non-summary elements are never added, and an ID that is already present is skipped,
            // so a repeated Added event leaves one entry.
            if (element.IsSummaryField && !Contains(element.ID))
            {
                LegalAdd(ROSummaryUIElement.NewROSummaryUIElement(element));
            }
        }

        private void LegalAdd(ROSummaryUIElement element)
        {
            // The list is otherwise read-only; the flag is opened for this single Add and set back
            // afterwards.
            IsReadOnly = false;
            this.Add(element);
            IsReadOnly = true;
        }

        private void LegalRemove(ROSummaryUIElement element)
        {
            IsReadOnly = false;
            this.Remove(element);
            IsReadOnly = true;
        }

        /// <summary>
        /// Only a change of the summary flag alters membership. For example, element 7 that stops
        /// being a summary field is removed, and one that becomes a summary field is added. An
        /// element that stays a summary field keeps its existing entry, which is not refreshed
        /// here.
        /// </summary>
        private void Update(UIElement element)
        {
            //CHECK IF FIELD WAS A SUMMARY FIELD, BUT NOW IS NO LONGER
            if (!element.IsSummaryField && Contains(element.ID))
            {
                LegalRemove(ItemByID(element.ID));
            }
            //OR WAS NOT A SUMMARY FIELD BUT NOW IS A SUMMARY FIELD
            else if (element.IsSummaryField && !Contains(element.ID))
            {
                LegalAdd(ROSummaryUIElement.NewROSummaryUIElement(element));
            }
        }

        /// <summary>
        /// Deleting an element that is not in the list does nothing.
        /// </summary>
        private void Remove(UIElement element)
        {
            if (Contains(element.ID))
            {
                LegalRemove(ItemByID(element.ID));
            }
        }

        #endregion

        #region Data Access

        protected override ROSummaryUIElement PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is not used; every row is built by ROSummaryUIElement's reader factory.
            return ROSummaryUIElement.GetROSummaryUIElement(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectMatchingUIElements";
            }
        }

        #endregion
    }
}
