using System;
using Csla.Data;
using OblaVo.Filters.Conditions;
using Session = OblaVo.Bacchus.Core.Components.Session;
using ConnectionFactory = OblaVo.Bacchus.DataAccess.ConnectionFactory;
using CslaDataPortal = Csla.DataPortal;
using DBHelper = OblaVo.Bacchus.BusinessObjects.Core.DatabaseHelper;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Observer;
using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// IncidentActionInfoList (read only list).<br />
    /// This is a generated <see cref="ROIncidentActionInfoList"/> business collection.
    /// </summary>
    [Serializable()]
    [ActiveObjects.Subscribe("OccurrenceIncident")]
    [ActiveObjects.Register("___ALL_EVENTS___")]
	[List("OccurrenceIncidentAction", typeof(OccurrenceIncidentAction), ModuleKey.Utilities, false)]
	public class ROIncidentActionInfoList : BacchusReadOnlyListBase<ROIncidentActionInfoList, ROIncidentActionInfo>
    {
        #region Constructors


		/// <summary>
		/// Initializes a new instance of the <see cref="ROIncidentActionInfoList"/> class.
		/// </summary>
		private ROIncidentActionInfoList()
        {
            /* Force use of Factory methods */
			RegisterAndSubscribe();
        }
		#endregion //  Constructors
		#region Factory Methods

		/// <summary>
		/// Gets an empty <see cref="ROIncidentActionInfoList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="ROIncidentActionInfoList"/> collection.</returns>
		public static ROIncidentActionInfoList NewROIncidentActionInfoList()
		{
			return new ROIncidentActionInfoList();
		}

        /// <summary>
        /// Gets a list of Incident Action .
        /// </summary>
        /// <returns>A collection of Incident Actions.</returns>
        public static ROIncidentActionInfoList GetROIncidentActionInfoList()
        {
			return GetROIncidentActionInfoList(null);
        }

        /// <summary>
        /// Get a list of Incident Actions that meet the specified condition.
        /// </summary>
		/// <param name="searchCondition">The Condition to filter on.</param> 
        /// <returns>A collection of Incident Actions.</returns>
        public static ROIncidentActionInfoList GetROIncidentActionInfoList(Condition searchCondition)
        {
            // A null condition fetches all actions. The list is obtained through the session
            // rather than built here directly.
            return (ROIncidentActionInfoList)Session.Instance().GetList(new DynamicCriteria(searchCondition, typeof(ROIncidentActionInfoList)));
        }


        /// <summary>
        /// Gets a list of Incident Actions.
        /// </summary>
        /// <param name="condition">The Condition to filter on.</param>
        /// <param name="listPaged">The callback method to invoke after the list has been fetched. </param>
        /// <param name="state">The state to pass to the callback method.</param>
        public static void PageROIncidentActionInfoList(Condition condition, ListPagedCallback listPaged, object state)
        {
            // This is the paged form. The list is delivered to the callback along with state, not
            // returned.
            OblaVo.Bacchus.Core.Components.Session.Instance().PageList(new DynamicCriteria(condition, typeof(ROIncidentActionInfoList)), listPaged, state);
        }

        #endregion

        #region Data Access

		/// <summary>
		/// Gets the select fields.
		/// </summary>
		/// <returns>A <see cref="FieldCollection"/> that represents the field being returned by the Stored Procedure.</returns>
        protected override FieldCollection GetSelectFields()
        {
            return ROIncidentActionInfo.GetSelectProperties();
        }

		/// <summary>
		/// Populates the RO object.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="textBased">if set to <c>true</c> [text based].</param>
		/// <returns>Populated <see cref="ROIncidentActionInfo"/> object.</returns>
		protected override ROIncidentActionInfo PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// textBased is ignored here, because the item reads only by column position.
			return ROIncidentActionInfo.GetROIncidentActionInfo(reader);
		}

		/// <summary>
		/// Creates a blank collection.
		/// </summary>
		/// <returns>Empty <see cref="ROIncidentActionInfoList"/> collection.</returns>
		protected override ROIncidentActionInfoList CreateNewList()
		{
			return NewROIncidentActionInfoList();
		}

		/// <summary>
		/// Gets the fetch context.
		/// </summary>
		/// <value>Context of the fetch.</value>
		protected override string FetchContext
		{
			get
			{
				return "OccurrenceIncidentAction";
			}
		}

		/// <summary>
		/// Performs the dynamic property check that would normally
		/// occur in CanGetObject. This method can be called independent
		/// of this business object and is much faster than instance based security.
		/// </summary>
		/// <returns>Return if class has rights.</returns>
		protected override bool CanViewList()
		{
			// This is a static permission check on IssueAction and does not need a fetched
			// instance.
			return HasStaticPermission(SecurableCommandID.IssueAction);
		}

 
		#endregion

		#region Channel Handling

		/// <summary>
		/// Handle the notification from a channel to
		/// inform the ReadoOnly Object that the underling busines object
		/// was changed.
		/// </summary>
		/// <param name="sender">The sender of the notification.</param>
		/// <param name="channelName">Name of the channel.</param>
		/// <param name="e">The <see cref="ObserverEventArgs"/> instance containing the event data.</param>
		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			string eventName = e.Name;
			OccurrenceIncident incident = e.Value as OccurrenceIncident;
			// An exact match on "Updated" and "Deleted" is required. Other event names leave the
			// list unchanged apart from the base handling.
			if (eventName.Equals("Updated") && incident != null)
			{
				DeleteActionFromChannelEventUpdate(incident, false);
			}

			if (eventName.Equals("Deleted") && incident != null)
			{
				DeleteActionFromChannelEventUpdate(incident, true);
			}

			base.OnChannelNotification(sender, channelName, e);

		}

		private void DeleteActionFromChannelEventUpdate(OccurrenceIncident updatedIncident, bool deleted)
		{
			// The loop walks backwards so that RemoveAt does not shift the indexes of rows not yet
			// visited.
			for (int index = this.Count - 1; index > -1; index--)
			{
				ROIncidentActionInfo action = this[index];
				if (action.IncidentID == updatedIncident.ID)
				{
					bool mustRemove = deleted;
					// On an update, a row is removed when its stage is gone or its action is no
					// longer in that stage. If Stages is null, nothing is removed.
					if (mustRemove == false && updatedIncident.Stages != null)
					{
						OccurrenceIncidentStage stage = updatedIncident.Stages.ItemByID(action.StageID);
						mustRemove = (stage == null || stage.Actions.ItemByID(action.ID) == null);
					}
					if (mustRemove)
					{
						// The list is read-only by default. It is unlocked just for the removal
						// and locked again straight after.
						IsReadOnly = false;
						this.RemoveAt(index);
						IsReadOnly = true;
					}
				}
			}
		}
        #endregion


    }
}
