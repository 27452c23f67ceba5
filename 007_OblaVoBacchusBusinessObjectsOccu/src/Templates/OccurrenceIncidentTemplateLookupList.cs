/*
 * Keeps a read-only lookup list of occurrence incident templates and keeps it in step with changes
 * published on the OccurrenceIncidentTemplate channel. The constructor registers and subscribes,
 * so every instance listens from the start. Filled lists come from Session, either unfiltered or
 * filtered by a condition, and Fetch turns each row of SelectOccurrenceIncidentTemplates into an
 * ROOccurrenceIncidentTemplate. Added, Updated and Deleted notifications insert an entry by name
 * order, rename an entry, or remove one, lifting IsReadOnly only around each list change.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.ActiveObjects;
using OblaVo.Observer;
using OblaVo.CommonInterfaces;
using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [Serializable]
    [Subscribe("OccurrenceIncidentTemplate")]
    [Register(OblaVo.Observer.Constants.CAllEvents)]
    [ReferenceList]
    public class OccurrenceIncidentTemplateLookupList : BacchusReadOnlyListBase<OccurrenceIncidentTemplateLookupList, ROOccurrenceIncidentTemplate>, ISearchableLookup
    {
        #region Constructor

        private OccurrenceIncidentTemplateLookupList()
        {
            // Registration happens here, so even empty lists from
            // NewOccurrenceIncidentTemplateLookupList receive notifications.
            RegisterAndSubscribe();
        }

        #endregion // Constructor

        #region Factory Methods

        public static OccurrenceIncidentTemplateLookupList NewOccurrenceIncidentTemplateLookupList() 
        { 
            return new OccurrenceIncidentTemplateLookupList(); 
        }

        public static OccurrenceIncidentTemplateLookupList GetOccurrenceIncidentTemplateLookupList()
        {
            return Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentTemplateLookupList))) as OccurrenceIncidentTemplateLookupList;
        }

        public static OccurrenceIncidentTemplateLookupList GetOccurrenceIncidentTemplateLookupList(OblaVo.Filters.Conditions.Condition condition)
        {
            return Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentTemplateLookupList))) as OccurrenceIncidentTemplateLookupList;
        }

        #endregion // Factory Methods

        #region Db Methods

        protected override string FetchSprocName { get { return "SelectOccurrenceIncidentTemplates"; } }

        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROOccurrenceIncidentTemplate.GetSelectProperties();
        }

        protected override ROOccurrenceIncidentTemplate PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROOccurrenceIncidentTemplate.GetROOccurrenceIncidentTemplate(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "OccurrenceIncidentTemplate"; }
        }

        protected override void Fetch()
        {
            // The using block closes the reader once Fetch(results, true) has read it on this
            // list's connection.
            using (SafeDataReader results = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, this.ConnectionID)))
            {
                Fetch(results, true);
            }
        }

        #endregion

        #region ISearchableLookup Methods

        public ArrayList DisplayableColumns
        {
            get
            {
                ArrayList cols = new ArrayList();
                // Name is the only column reported as displayable.
                cols.Add("Name");

                return cols;
            }
        }

        #endregion // ISearchableLookup Methods

        #region Notification

        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            // Any other event name is ignored. For the three handled names, e.Value must be an
            // OccurrenceIncidentTemplate or the cast throws.
            switch (e.Name)
            {
                case "Added":
                    Add((OccurrenceIncidentTemplate)e.Value);
                    break;
                case "Updated":
                    Update((OccurrenceIncidentTemplate)e.Value);
                    break;
                case "Deleted":
                    Remove((OccurrenceIncidentTemplate)e.Value);
                    break;
            }
        }

        protected virtual void Add(OccurrenceIncidentTemplate template)
        {
            ROOccurrenceIncidentTemplate addedTemplate = ROOccurrenceIncidentTemplate.NewROOccurrenceIncidentTemplate(template);

            // The factory can return null, and in that case nothing is inserted.
            if (addedTemplate == null)
                return;

            int position = -1;

            // Finds the first entry whose name sorts after the new one, using the
            // culture-sensitive string.Compare. Example: with Alpha, Delta and a new Beta, the
            // position becomes 1. If no entry sorts after it, the position stays -1 and the item
            // is appended.
            for (int index = 0; index < this.Count; index++)
            {
                ROOccurrenceIncidentTemplate item = this[index];

                if (string.Compare(addedTemplate.Name, item.Name) < 0)
                {
                    position = index;
                    break;
                }
            }

            // The list is writable only for this one insert and is locked again straight after.
            this.IsReadOnly = false;
            this.Insert((position == -1) ? this.Count : position, addedTemplate);
            this.IsReadOnly = true;
        }

        public void Remove(OccurrenceIncidentTemplate itemToRemove)
        {
            // Only the first entry with a matching ID is removed. The break right after removal
            // stops the foreach from going on over the changed list.
            foreach (ROOccurrenceIncidentTemplate item in this)
            {
                if (item.ID == itemToRemove.ID)
                {
                    this.IsReadOnly = false;
                    this.Remove(item);
                    this.IsReadOnly = true;
                    break;
                }
            }
        }

        protected virtual void Update(OccurrenceIncidentTemplate updatedObject)
        {
            // Only the name is refreshed, and the entry keeps its place even if the new name would
            // sort elsewhere. A template that is not in the list is not added.
            ROOccurrenceIncidentTemplate template = ItemByID(updatedObject.ID);

            if (template != null)
            {
                template.UpdateName(updatedObject.Name);
            }
        }

        #endregion
    }
}
