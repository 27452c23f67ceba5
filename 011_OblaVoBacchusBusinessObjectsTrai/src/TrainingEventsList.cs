using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
    /// <summary>
    /// List of Root Object Collection
    /// </summary>
    [Serializable()]
    [OblaVo.Bacchus.BusinessObjects.Attributes.ItemTypeAttribute(typeof(TrainingEvent))]
    public class TrainingEventsList : BacchusRootCollectionBase2
    {
        #region List specific code

        /// <summary>
        /// Instances come only from the factory methods, so every list is registered on its
        /// channel.
        /// </summary>
        private TrainingEventsList()
        {
        }

        /// <summary>
        /// Typed indexer.
        /// </summary>
        /// <param name="index">The index of the element in the collection.</param>
        public new TrainingEvent this[int index]
        {
            get
            {
                return List[index] as TrainingEvent;
            }
        }

        /// <summary>
        /// Adds an object to the list.
        /// </summary>
        /// <param name="type">The TrainingEvent to be added.</param>
        public new void Add(TrainingEvent type)
        {
            base.Add(type);
        }

        /// <summary>
        /// Removes a TrainingEvent from the list.
        /// </summary>
        /// <param name="type">The TrainingEvent to be removed.</param>
        public new void Remove(TrainingEvent type)
        {
            base.Remove(type);
        }

        /// <summary>
        /// Determines whether a TrainingEvent is in the list.
        /// </summary>
        /// <param name="type">The TrainingEvent to be found.</param>
        /// <returns>A value indicating if the TrainingEvent was found.</returns>
        public bool Contains(TrainingEvent type)
        {
            return base.Contains(type);
        }
        #endregion // List specific code

        #region Factory Methods
        /// <summary>
        /// Factory method. Creates a new <see cref="TrainingEventsList"/> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="TrainingEventsList"/> collection.</returns>
        public static TrainingEventsList NewTrainingEventsList()
        {
            TrainingEventsList col = new TrainingEventsList();

            // New and fetched lists share the "TrainingEvent" channel.
            col.RegisterToChannel("TrainingEvent");

            return col;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TrainingEventsList"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TrainingEventsList"/> collection.</returns>
        public static TrainingEventsList GetTrainingEventsList()
        {
            return GetTrainingEventsList(null);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TrainingEventsList"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TrainingEventsList"/> collection.</returns>
        public static TrainingEventsList GetTrainingEventsList(Condition searchCondition)
        {
            // The result is cast with as, so a null result from the session makes the next line
            // throw.
            TrainingEventsList objectList = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(TrainingEventsList))) as TrainingEventsList;


            objectList.RegisterToChannel("TrainingEvent");

            return objectList;
        }

        /// <summary>
        /// Factory method. Gets a page of training events.
        /// </summary>
        /// <param name="condition">A condition used to search and filter instances of this type.</param>
        /// <param name="listPaged">The <see cref="ListPagedCallback"/> object used as a callback in a paged retrieval case.</param>
        /// <param name="state">An object containing state information that is passed back to the caller.</param>
        public static void PageTrainingEventsList(Condition condition, ListPagedCallback listPaged, object state)
        {
            // Paged results go to the callback and are not registered on the channel here.
            Session2.Instance().PageList(new DefaultCriteria(condition, typeof(TrainingEventsList)), listPaged, state);
        }
        #endregion
        #region Method overrides

        /// <summary>
        /// Returns a defined collection of columns to be fetched.
        /// </summary>
        /// <returns>A collection of column names to fetch</returns>
        protected override FieldCollection GetSelectFields()
        {
            return TrainingEvent.GetSelectProperties();
        }

        /// <summary>
        /// Populates an item from a data reader and adds it to the list.
        /// </summary>
        /// <param name="reader">Data reader.</param>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return TrainingEvent.GetTrainingEvent(reader);
        }

        /// <summary>
        /// Gets a new instance of this type of collection for use by <see cref="TrainingEventsList"/>.
        /// </summary>
        /// <returns>New <see cref="TrainingEventsList"/>.</returns>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewTrainingEventsList();
        }

        /// <summary>
        /// Gets the fetch context (generally the fully qualified <see cref="TrainingEventsList"/> name -- namespace.classname).
        /// </summary>
        /// <returns>Fetch context.</returns>
        protected override string GetFetchContext()
        {
            return "TrainingEvent";
        }

        /// <summary>
        /// Determines if user can retrieve the list.
        /// </summary>
        /// <returns>A value indicating true/false if the user can retrieve list.</returns>
        protected override bool CanViewList()
        {
            // Requires the static RetrieveList permission before any row-level filtering is
            // applied.
            return HasStaticPermission(Bacchus.Security.Common.SecurableCommandID.TrainingEvent_RetrieveList);
        }

        /// <summary>
        /// Modifies the retrieval condition on server data port side depending on the user.
        /// </summary>
        /// <returns>Adjusted condition.</returns>
        protected override Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            Conjunction newConjunction = new Conjunction();

            // A null caller condition leaves only the visibility filter.
            if (fetchCondition != null)
            {
                newConjunction.Add(fetchCondition);
            }

            Disjunction disjunction = new Disjunction();

            // Deputors are included so that a deputy sees what the absent user would see.
            int[] deputorIDs = SecurityClient.GetInstance().GetActiveDeputorIDs(IdentityUtils.GetCurrentUserSessionID(), Bacchus.Security.Common.SecurableCommandID.TrainingEvent_RetrieveList, IdentityUtils.GetCurrentUserID());

            var dynamicRolesWithPermission = SecurityClient.GetInstance().GetDynamicRolesWithPermission(IdentityUtils.GetCurrentUserSessionID(),Bacchus.Security.Common.SecurableCommandID.TrainingEvent_RetrieveList);
            var dynamicRoles = new List<int>(dynamicRolesWithPermission);
           
            var users = new List<int>(deputorIDs);
            // The current user is appended last, after the deputors.
            users.Add(userID);
            // Adds one OR clause per user for each granted role; with no roles granted, the
            // disjunction stays empty.
            for (var i = 0; i < users.Count; i ++)
            {
                if (dynamicRoles.Contains((int)Administration.DynamicRoleDef.TrainingEvents_CreatedBy))
                {
                    AddMatch(ref disjunction, users[i], "TrainingEvent.CreatedByPersonID");

                }
                if (dynamicRoles.Contains((int)Administration.DynamicRoleDef.TrainingEvents_Attendees))
                {
                    AddMatch(ref disjunction, users[i], "TrainingEvent.Attendee.PersonID");

                }
                if (dynamicRoles.Contains((int)Administration.DynamicRoleDef.TrainingEvents_Trainer))
                {
                    AddMatch(ref disjunction, users[i], "TrainingEvent.TrainerPersonID");

                }
                if (dynamicRoles.Contains((int)Administration.DynamicRoleDef.TrainingEvents_AddViewsNotes))
                {
                    AddMatch(ref disjunction, users[i], "TrainingEvent.TrainingEventNote.CreatedByPersonID");

                }
            }


            // The visibility filter is ANDed with the caller's condition, so it can narrow results
            // but never widen them.
            newConjunction.Add(disjunction);
            return newConjunction;
        }

        /// <summary>
        /// Adds an equality test between the metadata field and the user ID as one more OR branch.
        /// </summary>
        private static void AddMatch(ref Disjunction condition, int userID, string metadataFieldName)
        {
            SimpleCondition cond = new SimpleCondition(metadataFieldName, Operator.EqualTo, userID);
            condition.Add(cond);
        }
        #endregion
    }
}
