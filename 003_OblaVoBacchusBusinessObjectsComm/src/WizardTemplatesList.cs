using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using Observer;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
    public class WizardTemplatesList : BacchusRootCollectionBase
    {
        //------------------------------------------------------------
        #region Business Methods
        //------------------------------------------------------------
        [NonSerialized]
        private FieldCollection mSelectProperties;

        public WizardTemplate this[int index]
        {
            get { return List[index] as WizardTemplate; }
        }

        /// <summary>
        /// Adds the object to the collection.
        /// </summary>
        /// <param name="item">The WizardTemplate item.</param>
        public void Add(WizardTemplate item)
        {
            // Duplicates are ignored, compared through Equals, so a channel "Added" event for an
            // item already present has no effect.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Removes the object from the collection.
        /// </summary>
        /// <param name="item">The WizardTemplate item.</param>
        public void Remove(WizardTemplate item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }
        /// <summary>
        /// Gets a WizardTemplate item from the collection.
        /// </summary>
        /// <param name="ID">The requested id.</param>
		public WizardTemplate WizardTemplateByID(int ID)
		{
			foreach (WizardTemplate item in List)
			{
				if(item.ID == ID)
				{
					return item;
				}
			}
			return null;
        }
        public FieldCollection SelectProperties
        {
            get 
            {
                // Built on first use and not serialized, so a deserialized list rebuilds it.
                if (mSelectProperties == null)
                {
                    mSelectProperties = GetSelectProperties();
                }
                return mSelectProperties;
            }
        }

        private FieldCollection GetSelectProperties()
        {
            FieldCollection newFields = new FieldCollection();

            newFields.Add(new Field("WizardTemplate.ID"));
            Field field = new Field("WizardTemplate.Name");
            // Rows come back sorted by name ascending.
            field.Order = Order.Asc;
            newFields.Add(field);
            newFields.Add(new Field("WizardTemplate.Description"));
            newFields.Add(new Field("WizardTemplate.ModuleKey"));
            newFields.Add(new Field("WizardTemplate.WizardDefs"));
            newFields.Add(new Field("WizardTemplate.WizardModule"));
            newFields.Add(new Field("WizardTemplate.Version"));
            newFields.Add(new Field("WizardTemplate.IntroText"));
            newFields.Add(new Field("WizardTemplate.FinishText"));
            return newFields;
        }

        //------------------------------------------------------------
        #endregion
        #region Validation
        //------------------------------------------------------------

		/// <summary>
		/// Determines whether a WizardTemplate item is in the collection.
		/// </summary>
		/// <param name="item">The WizardTemplate item to search for.</param>
		/// <returns><c>true</c> if the WizardTemplate is a collection item; otherwise, <c>false</c>.</returns>
		public bool Contains(WizardTemplate item)
		{
			foreach (WizardTemplate WizardTemplate in List)
			{
				if (WizardTemplate.Equals(item))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Determines whether a WizardTemplate item by ID is in the collection.
		/// </summary>
		/// <param name="id">The WizardTemplate id item to search for.</param>
		/// <returns><c>true</c> if the WizardTemplate is a collection item; otherwise, <c>false</c>.</returns>
		public bool Contains(int id)
		{
			foreach (WizardTemplate WizardTemplate in List)
			{
				if (WizardTemplate.ID.Equals(id))
				{
					return true;
				}
			}
			return false;
		}

		public override void ApplyList(RootCollectionBase collection)
		{

			// Only another WizardTemplatesList is merged; any other collection is left alone and
			// not disposed.
			if (!(collection is WizardTemplatesList))
				return;

			WizardTemplatesList templateList = collection as WizardTemplatesList;

			try
			{
				// Items are added inside one update bracket; the source list is always disposed
				// afterwards, even if adding fails.
				BeginUpdate();

				foreach (WizardTemplate item in templateList)
				{
					Add(item);
				}

				EndUpdate();
			}
			finally
			{
				// Disposing the source empties it, so it cannot be reused after this call.
				templateList.Dispose();
			}
		}

        //------------------------------------------------------------
        #endregion
        //------------------------------------------------------------
        #region Factory Methods
        //------------------------------------------------------------

        private WizardTemplatesList()
		{
			/* force use of factory methods */
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="WizardTemplatesList"/> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="WizardTemplatesList"/> collection.</returns>
		public static WizardTemplatesList NewWizardTemplatesList()
		{
			WizardTemplatesList returnObject = new WizardTemplatesList();

            // register the collection to increase channel count and cache channel registration
            returnObject.RegisterToChannel("WizardTemplate");

			return returnObject;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="WizardTemplatesList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="WizardTemplatesList"/> collection.</returns>
		public static WizardTemplatesList GetWizardTemplatesList()
		{
			// An empty conjunction fetches every template.
			return GetWizardTemplatesList(new Conjunction());
		}

		/// <summary>
		/// Factory method. Loads a <see cref="WizardTemplatesList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="WizardTemplatesList"/> collection.</returns>
		public static WizardTemplatesList GetWizardTemplatesList(Condition condition)
		{
            OblaVo.CSLAUtils.Session.Session2 si = OblaVo.CSLAUtils.Session.Session2.Instance();

            // The session returns null when no list is fetched; registration to the channel only
            // happens for a real list.
            WizardTemplatesList returnObject = si.GetList(new Criteria(condition)) as WizardTemplatesList;

            // register the collection to increase channel count and cache channel registration
            if (returnObject != null)
                returnObject.RegisterToChannel("WizardTemplate");

            return returnObject;
		}
		
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Condition mCondition;

			public Criteria(Condition condition)
				: base(typeof(WizardTemplatesList))
			{
				mCondition = condition;
			}
		}

        // Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            while (List.Count > 0)
            {
                // Removes items one by one from the front until empty, after the base dispose has
                // run.
                Remove(this[0]);
            }
        }

        // Channel events listener
        protected override void OnChannelNotification(EventBase evt)
        {
            // Assumes every notification is a ChannelEvent; any other event type gives a null and
            // throws.
            ChannelEvent channelEvent = evt as ChannelEvent;

            if (channelEvent.Name.Equals("Added"))
            {
                Add(channelEvent.Value as WizardTemplate);
            }

            if (channelEvent.Name.Equals("Deleted"))
            {
                Remove(channelEvent.Value as WizardTemplate);
            }
        }

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;

			using (IDbConnection conn = CreateConnection())
			{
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
            string command = SQLBuilder.BuildSql("WizardTemplate", crit.mCondition, SelectProperties);

			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, 
				CommandType.Text, command)))
			{
				try
				{
					while(dr.Read())
					{
						// Adds straight to List, skipping the duplicate check in Add, so a row
						// returned twice gives two entries.
						List.Add(WizardTemplate.GetWizardTemplate(dr));
					}
				}
				finally
				{
					dr.Close();
				}
			}
		}
        #endregion
    }
}
