/*
 * Holds the editable root list of occurrence incident templates. It is fetched through Session
 * with an optional search condition, or delivered page by page to a callback. Each row becomes a
 * full OccurrenceIncidentTemplate through PopulateObject, using the template base's select fields.
 * The list registers and subscribes in its constructor. On an Added notification for a template it
 * does not yet hold, it adds that template, then passes every notification on to the base handler.
 */
using System;
using System.Linq;
using OblaVo.ActiveObjects;
using Csla.Data;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [Serializable]
    [Subscribe("OccurrenceIncidentTemplate")]
    [Register(OblaVo.Observer.Constants.CAllEvents)]
    public class OccurrenceIncidentTemplatesList : BacchusRootListBase<OccurrenceIncidentTemplatesList, OccurrenceIncidentTemplate>
    {
        #region constructors

        private OccurrenceIncidentTemplatesList()
        {
            // Every instance, including empty ones from NewOccurrenceIncidentTemplatesList,
            // listens from construction.
            RegisterAndSubscribe();
        }

        #endregion // Constructor

        #region Factory Methods

        public static OccurrenceIncidentTemplatesList NewOccurrenceIncidentTemplatesList() { return new OccurrenceIncidentTemplatesList(); }

        public static OccurrenceIncidentTemplatesList GetOccurrenceIncidentTemplatesList()
        {
            return GetOccurrenceIncidentTemplatesList(null);
        }

        public static OccurrenceIncidentTemplatesList GetOccurrenceIncidentTemplatesList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            return Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentTemplatesList))) as OccurrenceIncidentTemplatesList;
        }        

        public static void PageOccurrenceIncidentTemplatesList(OblaVo.Filters.Conditions.Condition condition, ListPagedCallback listPaged, object state)
        {
            // Returns nothing. Paged results go to the listPaged callback, and state is passed to
            // PageList along with it.
            Session.Instance().PageList(new DefaultCriteria(condition, typeof(OccurrenceIncidentTemplatesList)), listPaged, state);
        }

        #endregion

        #region Db Methods
        
        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return OccurrenceIncidentTemplateBase<OccurrenceIncidentTemplate>.GetSelectProperties();
        }

        protected override OccurrenceIncidentTemplate PopulateObject(SafeDataReader reader)
        {
            return OccurrenceIncidentTemplate.GetOccurrenceIncidentTemplate(reader);
        }

        #endregion

        protected override OccurrenceIncidentTemplatesList GetNewList()
        {
            // Supplies an empty list of this type, which also registers for notifications through
            // its constructor.
            return OccurrenceIncidentTemplatesList.NewOccurrenceIncidentTemplatesList();
        }

        protected override string GetFetchContext()
        {
            return "OccurrenceIncidentTemplate";
        }

        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            // The Contains check keeps a template that is already held from being added twice.
            if (e.Name.Equals("Added") && !this.Contains((OccurrenceIncidentTemplate)e.Value))
                this.Add((OccurrenceIncidentTemplate)e.Value);

            // The base still receives every event, including an Added event that was just handled
            // here.
            base.OnChannelNotification(sender, channelName, e);
        }
    }
}
