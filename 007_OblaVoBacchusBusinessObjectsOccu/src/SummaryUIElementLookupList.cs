/*
 * Keeps a read-only list of the UI elements flagged as summary fields, loaded through the
 * SelectSummaryUIElements procedure and then kept in step with UIElement notifications. Each
 * instance subscribes when constructed, and OnChannelNotification routes Added, Updated and
 * Deleted events to private helpers that add or drop entries by ID. Those helpers lift IsReadOnly
 * only around a single add or remove, so outside code still sees a read-only list.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using Csla.Data;
using OblaVo.Observer;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Represents a read only collection of <see cref="ROSummaryUIElement"/>
    /// </summary>
    [Serializable(),
    Subscribe("UIElement"),
    Register("___ALL_EVENTS___"),
    ReferenceList()]
    public class SummaryUIElementLookupList : BacchusReadOnlyListBase<SummaryUIElementLookupList, ROSummaryUIElement>
    {
        #region Constructors & Factory Methods

        private SummaryUIElementLookupList()
        { 
            // Runs for every instance, including one from NewSummaryUIElementLookupList that is
            // never fetched, so even an empty list starts following UIElement changes.
            RegisterAndSubscribe();
        }

        /// <summary>
        /// Creates a new <see cref="SummaryUIElementLookupList"/>, does not fetch.
        /// </summary>
        /// <returns></returns>
        public static SummaryUIElementLookupList NewSummaryUIElementLookupList()
        {
            return new SummaryUIElementLookupList();
        }

        /// <summary>
        /// Fetchs the <see cref="SummaryUIElementLookupList"/>
        /// </summary>
        /// <returns></returns>
        public static SummaryUIElementLookupList GetSummaryUIElementLookupList()
        {
            return (SummaryUIElementLookupList)Session.Instance().GetList(
                new BacchusReadOnlyListBase<SummaryUIElementLookupList, ROSummaryUIElement>.DefaultCriteria(
                typeof(SummaryUIElementLookupList)));
        }

        #endregion

        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            // The value is cast before the event name is checked, so every notification on this
            // channel must carry a UIElement; names other than the three below are ignored.
            UIElement thisElement = (UIElement)e.Value;
            switch (e.Name)
            {
                case "Added":
                    Add(thisElement);
                    break;
                case "Updated":
                    Update(thisElement);
                    break;
                case "Deleted":
                    Remove(thisElement);
                    break;

            }
        }

        /// <summary>
        /// Linear scan by ID, so each add, update or remove costs one pass over the list.
        /// </summary>
        private bool Contains(int id)
        {
            foreach (ROSummaryUIElement thisElement in this)
                if (thisElement.ID == id) return true;
            return false;
        }

        private void Add(UIElement element)
        {
            // Non-summary elements and IDs already present are skipped, so a repeated Added event
            // does not create a duplicate.
            if (element.IsSummaryField && !this.Contains(element.ID))
                LegalAdd(ROSummaryUIElement.NewROSummaryUIElement(element));
        }

        private void LegalAdd(ROSummaryUIElement element)
        {
            this.IsReadOnly = false;
            this.Add(element);
            this.IsReadOnly = true;
        }

        private void LegalRemove(ROSummaryUIElement element)
        {
            this.IsReadOnly = false;
            this.Remove(element);
            this.IsReadOnly = true;
        }

        private void Update(UIElement element)
        {
            // An update moves an element into or out of the list when its summary flag changes. An
            // element that is present and still a summary field is left as it was, so its copied
            // name, data type and field name are not refreshed.
            if (!element.IsSummaryField)
            {
                if (this.Contains(element.ID))
                    this.LegalRemove(this.ItemByID(element.ID));
            }
            else
            {
                if (!this.Contains(element.ID))
                    this.LegalAdd(ROSummaryUIElement.NewROSummaryUIElement(element));
            }
        }

        private void Remove(UIElement element)
        {
            if (this.Contains(element.ID))
                this.LegalRemove(this.ItemByID(element.ID));
        }

        protected override ROSummaryUIElement PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROSummaryUIElement.GetROSummaryUIElement(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectSummaryUIElements"; }
        }

    }
}
