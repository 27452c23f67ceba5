using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// A collection of Person Training Events.
    /// </summary>
    [Serializable()]
    public class PersonTrainingEventsCollection : BacchusBusinessCollectionBase2
    {		
	    #region Construction
        /// <summary>
        /// Private default constructor to ensure parent is always set.
        /// </summary>
        private PersonTrainingEventsCollection()
            : base()
        {
            // Sorting and finding are switched on here, and the collection is marked as a child so
            // it is saved through its parent Person rather than on its own.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }
        #endregion

        #region Accessors
        public new PersonTrainingEvent this[int index]
        {
            // The cast uses "as", so an item that is not a PersonTrainingEvent comes back as null
            // rather than throwing.
            get { return List[index] as PersonTrainingEvent; }
        }

        /// <summary>
        /// Gets a Training Event for the specified Training Event ID
        /// </summary>
        /// <param name="trainingEventID">Training Event ID to search for</param>
        /// <returns>The Training Event for the specified ID, if found; otherwise, null.</returns>
        public PersonTrainingEvent FindByTrainingEventID( int trainingEventID )
        {
            // This is a linear scan that returns the first match. If the ID is repeated, later
            // events with the same TrainingEventID are never returned.
            foreach ( PersonTrainingEvent pTrainingEvent in this.List )
            {
                if ( pTrainingEvent.TrainingEventID == trainingEventID ) return pTrainingEvent;
            }

            // Callers must handle null, which is returned both when nothing matches and when the
            // collection is empty.
            return null;
        }

        #endregion

        #region Add & Remove Functions
        /// <summary>
        /// Add a new personTrainingEvent to the collection
        /// </summary>
        /// <param name="item">the new item to add</param>
        public void Add( PersonTrainingEvent item )
        {
            this.AddItem( item );
        }

        /// <summary>
        /// Add a new personTrainingEvent to the collection
        /// </summary>
        /// <returns></returns>
        public PersonTrainingEvent AddNewPersonTrainingEvent()
        {
            // The new event is created and added before it is returned, so the caller edits an
            // item that is already in the collection.
            PersonTrainingEvent item = PersonTrainingEvent.NewPersonTrainingEvent();
            this.Add( item );
            return item;
        }

        /// <summary>
        /// Same as the parameterless overload, but the new event is built from the given training
        /// event.
        /// </summary>
        public PersonTrainingEvent AddNewPersonTrainingEvent( TrainingEventBase trainingEvent )
        {
            PersonTrainingEvent item = PersonTrainingEvent.NewPersonTrainingEvent( trainingEvent );
            this.Add( item );
            return item;
        }


        /// <summary>
        /// Remove an instance of a training event
        /// </summary>
        /// <param name="item">the training event to remove</param>
        public void Remove( PersonTrainingEvent item )
        {
            this.RemoveItem( item );
        }

        /// <summary>
        /// Expose the collection of deleted training events
        /// </summary>
        public IList DeletedTrainingEvents
        {
            // This exposes the base class's own deleted list rather than a copy, so changes made
            // through it affect what gets deleted on save.
            get { return base.deletedList; }
        }

        /// <summary>
        /// Checks whether the collection has any training events based on templates.
        /// </summary>
        internal bool HasDirtyTemplateEvent
        {
            get
            {
                // Check for dirty events in the main collection.
                foreach ( PersonTrainingEvent personEvent in this.List )
                {
                    // Only events made from a template count (EventTemplateID above zero), and
                    // only when they are new or deleted. Edits to existing template events are not
                    // treated as dirty here.
                    if ( personEvent.EventTemplateID > 0 && ( personEvent.IsNew || personEvent.IsDeleted ))
                    {
                        return true;
                    }
                }

                // Check for dirty events in the deleted list.
                foreach ( PersonTrainingEvent deletedEvent in this.deletedList )
                {
                    // Any template-based event in the deleted list counts, whatever its state,
                    // because removing it is itself a change.
                    if ( deletedEvent.EventTemplateID > 0 )
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Replace a training event in the list with the same one. Useful when the object has been edited in a pop-up
        /// edit window.
        /// </summary>
        /// <param name="pEvent">Training event to replace.</param>
        internal void Replace( PersonTrainingEvent pEvent )
        {
            // IndexOf finds the item by equality. If the edited copy does not compare equal to the
            // stored item, nothing is replaced and no error is raised.
            int index = List.IndexOf( pEvent );
            if ( index > -1 )
            {
                List[ index ] = pEvent;
            }
        }

        #endregion

        #region Factory Methods

        internal static PersonTrainingEventsCollection NewPersonTrainingEventsCollection()
        {
            return new PersonTrainingEventsCollection();
        }

        internal static PersonTrainingEventsCollection GetPersonTrainingEventsCollection( Person parent, bool loadAll )
		{
			// The fetch goes through the session using a Criteria that carries loadAll, so the
			// flag reaches DataPortal_Fetch. The result is cast with "as" and is null if the
			// session returns some other type.
			return Session2.Instance().GetList( new Criteria( parent.ID, loadAll ) ) as PersonTrainingEventsCollection;				
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // The criteria is cast with "as", so passing a criteria of any other type fails with a
            // null reference here.
            Fetch((criteria as Criteria).ParentID, (criteria as Criteria).mLoadAll);
        }

        #endregion

        private new void Fetch(Person parent, bool loadAll)
        {
            this.Fetch(parent.ID, loadAll);
        }

        private new void Fetch( int parentID, bool loadAll )
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // loadAll chooses between two stored procedures: one selects all of the
                    // person's training events, the other selects the default subset.
                    using (SafeDataReader reader = loadAll ? new SafeDataReader(helper.ExecuteReader(cn, "SelectAllPersonTrainingEventsByPersonIDOnPersonID", parentID)) : new SafeDataReader(helper.ExecuteReader(cn, "SelectPersonTrainingEventsByPersonIDOnPersonID", parentID)))
                    {
                        while (reader.Read())
                        {
                            // Rows go straight into List rather than through Add, so loading does
                            // not go through the collection's add path.
                            List.Add(this.PopulateChildObject(reader));
                        }
                    }
                }
                finally
                {
                    // The connection is closed in finally so it is released even if a row fails to
                    // load; the using block then disposes it.
                    cn.Close();
                }
            }
        }

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return PersonTrainingEvent.GetPersonTrainingEvent( reader );
        }

        /// <summary>
        /// Adds a single warning that counts overdue renewals. It is asserted only when the count
        /// is above zero, and the count is still formatted into the message when it is zero.
        /// </summary>
        internal void CheckWarnings( Warnings warnings )
        {
            int overdue = 0;
            foreach ( PersonTrainingEvent personTrainingEvent in this )
            {
                if ( personTrainingEvent.RenewalOverdue )
                {
                    overdue++;
                }
            }
            // Worked example: with 3 overdue events the message is formatted with 3 and the
            // warning is raised; with 0 the condition is false.
            warnings.Assert("OutstandingRenewals", string.Format(Strings.GetResourceString("SRenewableEventsOverdueAlert"), overdue), "AchievementsWarning", overdue > 0);
        }

        /**
         * Criteria to pass to child collection get methods - this allows load-all settings to be passed
         * on from parent collections so that recursive DataPortal.Fetch calls can propogate settings.
         */
        [Serializable()]
        private class Criteria : BacchusBusinessCollectionBase.DefaultCriteria
        {
            /// <summary>
            /// This is a public field rather than a property so the flag travels with the
            /// serialized criteria to the data portal.
            /// </summary>
            public bool mLoadAll;

            public Criteria( int parentID, bool loadAll )
                : base( parentID, typeof( PersonTrainingEventsCollection ) )
            {
                this.mLoadAll = loadAll;
            }
        }
    }
}
