/*
 * Holds the wizard templates as a root list, loaded by condition and kept current through the
 * "WizardTemplate" channel. The factory methods register the list on that channel; after that,
 * Added and Deleted events add or remove templates. A fetch builds SQL text from the condition and
 * a lazily built field list sorted by name, then reads one template per row. Add and Remove check
 * membership first, so templates are not duplicated through them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

using Observer;

using OblaVo.Filters.Conditions;

using OblaVo.QueryBuilder;
using Condition = OblaVo.Filters.Conditions.Condition;
using Conjunction = OblaVo.Filters.Conditions.Conjunction;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards
{
    [Serializable]
    public class WizardTemplatesList : BacchusRootCollectionBase
    {
        #region Cached Properties

        /// <summary>
        /// Not serialized; SelectProperties rebuilds it on first use after deserialization.
        /// </summary>
        [NonSerialized]
        private FieldCollection mSelectProperties;
        #endregion

        #region Accessor Methods
        public WizardTemplate this[Int32 index]
        {
            get
            {
                return this.List[index] as WizardTemplate;
            }
        }

        public void Add(WizardTemplate item)
        {
            // Membership uses Equals and scans the whole list, so adding a template already
            // present does nothing.
            if (!Contains(item))
                List.Add(item);
        }

        public void Remove(WizardTemplate item)
        {
            if (Contains(item))
                List.Remove(item);
        }

        public WizardTemplate WizardTemplateByID(int ID)
        {
            // Linear scan that returns the first template with the id, or null.
            foreach (WizardTemplate wizard in List)
                if (wizard.ID == ID)
                    return wizard;

            return null;
        }

        #endregion

        public FieldCollection SelectProperties
        {
            get
            {
                // Built on first access and reused by each later fetch of this instance.
                if (mSelectProperties == null)
                {
                    mSelectProperties = GetSelectProperties();
                }
                return mSelectProperties;
            }
        }

        private FieldCollection GetSelectProperties()
        {
            FieldCollection selectProperties = new FieldCollection();

            selectProperties.Add(new Field("WizardTemplate.ID"));
            selectProperties.Add(new Field("WizardTemplate.Name"));
            selectProperties.Add(new Field("WizardTemplate.Description"));
            selectProperties.Add(new Field("WizardTemplate.ModuleKey"));
            selectProperties.Add(new Field("WizardTemplate.WizardDefs"));
            selectProperties.Add(new Field("WizardTemplate.WizardModule"));
            selectProperties.Add(new Field("WizardTemplate.Version"));
            selectProperties.Add(new Field("WizardTemplate.IntroText"));
            selectProperties.Add(new Field("WizardTemplate.FinishText"));
            // Index 1 is WizardTemplate.Name, so results come back ordered by name; inserting a
            // field ahead of it changes which field is sorted.
            selectProperties[1].Order = Order.Ascend;
            return selectProperties;
        }

        #region Query Methods

        public bool Contains(WizardTemplate item)
        {
            foreach (WizardTemplate wizard in List)
            {
                if (wizard.Equals(item))
                    return true;
            }
            return false;
        }

        public bool Contains(int id)
        {
            // Matches by id only, unlike Contains(WizardTemplate), which uses Equals.
            foreach (WizardTemplate wizard in List)
            {
                if (wizard.ID.Equals(id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Applies all of the items in the passed collection to this collection.
        /// </summary>
        /// <param name="collection">The collection being applied.</param>
        public override void ApplyList(RootCollectionBase collection)
        {
            // A list of any other type is ignored and not disposed.
            if (!(collection is WizardTemplatesList)) return;
            WizardTemplatesList list = collection as WizardTemplatesList;
            try
            {
                BeginUpdate();
                // Each item goes through Add, so templates already here are skipped.
                foreach (WizardTemplate item in list)
                    Add(item);
                EndUpdate();
            }
            finally
            {
                // Disposing the source empties it, but the templates already added here stay.
                list.Dispose();
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Constructor
        /// </summary>
        private WizardTemplatesList()
        { /* require use of factory methods */ }

        /// <summary>
        /// Factory method. Creates an empty collection.
        /// </summary>
        /// <returns>A reference to the new <c>WizardTemplatesList</c>.</returns>
        public static WizardTemplatesList NewWizardTemplatesList()
        {
            WizardTemplatesList wizardTemplatesList = new WizardTemplatesList();
            // Registering puts the list on the channel, so OnChannelNotification sees added and
            // deleted templates.
            wizardTemplatesList.RegisterToChannel("WizardTemplate");
            return wizardTemplatesList;
        }

        /// <summary>
        /// Factory method. Fetches the entire collection.
        /// </summary>
        /// <returns>A reference to the fetched <c>WizardTemplatesList</c>.</returns>
        public static WizardTemplatesList GetWizardTemplatesList()
        {
            return (WizardTemplatesList.GetWizardTemplatesList(new Conjunction()));
        }

        /// <summary>
        /// Factory method. Fetches the entire collection.
        /// </summary>
        /// <returns>A reference to the fetched <c>WizardTemplatesList</c>.</returns>
        public static WizardTemplatesList GetWizardTemplatesList(Condition condition)
        {
            WizardTemplatesList WizardTemplatesList = Session2.Instance().GetList(new Criteria(condition)) as WizardTemplatesList;
            // Registration is skipped when the session returns nothing of this type, and null is
            // returned.
            if (WizardTemplatesList != null) WizardTemplatesList.RegisterToChannel("WizardTemplate");
            return WizardTemplatesList;
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // After the base disposal, items are removed one by one through Remove, so the list
            // ends empty.
            base.Dispose(disposing);
            while (List.Count > 0)
            {
                Remove(this[0]);
            }
        }

        #endregion Dispose

        #region Channel Notification

        /// <summary>
        /// Receives notification from the channel.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent ce = evt as ChannelEvent;
            // Expects a ChannelEvent. Names other than Added and Deleted change nothing, and Added
            // skips a template already present.
            if (ce.Name.Equals("Added"))
                Add(ce.Value as WizardTemplate);
            if (ce.Name.Equals("Deleted"))
                Remove(ce.Value as WizardTemplate);
        }
        #endregion /*Channel Notification*/
        #region Server Side Methods

        protected override void DataPortal_Fetch(object criteria)
        {
            // The cast has no check, so only this class's Criteria is accepted.
            Criteria crit = (Criteria)criteria;
            using (IDbConnection conn = CreateConnection())
            {
                // Opened here and closed in the finally block even when reading fails.
                conn.Open();
                try
                {
                    Fetch(conn, crit);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn, Criteria crit)
        {
            // The SQL text comes from the condition and the cached select fields, so the column
            // order follows GetSelectProperties.
            string command = SQLBuilder.BuildSql("WizardTemplate", crit.mCondition, SelectProperties);
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, command)))
            {
                try
                {
                    // List.Add bypasses the duplicate check in Add, and the list is not cleared
                    // first.
                    while (reader.Read())
                        List.Add(WizardTemplate.GetWizardTemplate(reader));
                }
                finally
                {
                    reader.Close();
                }
            }
        }
        #endregion

                #region Criteria

        /// <summary>
        /// mCondition is carried to the data portal, where Fetch builds the query from it.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            //Condition used to fetch WizardTemplates
            public Condition mCondition;

            /// <summary>
            /// The base is given this list's type, so the fetch is routed to WizardTemplatesList.
            /// </summary>
            public Criteria(Condition condition)
                : base(typeof(WizardTemplatesList))
            {
                mCondition = condition;
            }
        }
        #endregion
    }
}
