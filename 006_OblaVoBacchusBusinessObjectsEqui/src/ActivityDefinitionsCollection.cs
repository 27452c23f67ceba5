/*
 * Keeps the activity definitions that belong to one equipment item as a child list, loads them by
 * parent ID through a stored procedure, and offers lookups by ID and by activity type. New
 * definitions come from ActivityDefinition factories and go through Add, which skips an item
 * already present. Rows loaded in Fetch are appended to List directly. ContainsDeleted searches
 * the base class's deletedList rather than the live items.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    using CSLA;
    using Operator = OblaVo.Filters.Conditions.Operator;
    using Conjunction = OblaVo.Filters.Conditions.Conjunction;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using System.Data;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using GotDotNet.ApplicationBlocks.Data;
    using OblaVo.CSLAUtils.Session;
    using CSLA.Data;
    using OblaVo.Bacchus.DataAccess;

    [Serializable]
    public class ActivityDefinitionsCollection : BacchusBusinessCollectionBase
    {
        #region Accessors
        
        /// <summary>
        /// Hides the base indexer to return ActivityDefinition; the as cast gives null for an entry
        /// of any other type.
        /// </summary>
        public new ActivityDefinition this[int index]
        {
            get
            {
                return List[index] as ActivityDefinition;
            }
        }

        /// <summary>
        /// The type is set before Add, so the item carries it when it joins the list. Nothing here
        /// checks whether that type already has a definition; ContainsDefinitionWithType answers
        /// that.
        /// </summary>
        public ActivityDefinition AddNewActivityDefinition(ActivityType type)
        {
            ActivityDefinition actDef = ActivityDefinition.NewActivityDefinition();
            actDef.SetActivityType(type);
            this.Add(actDef);
            return actDef;
        }

        public ActivityDefinition AddNewActivityDefinition(ROActivityType type)
        {
            ActivityDefinition actDef = ActivityDefinition.NewActivityDefinition();
            actDef.SetActivityType(type);
            this.Add(actDef);
            return actDef;
        }

        public ActivityDefinition AddNewActivityDefinition()
        {
            ActivityDefinition actDef = ActivityDefinition.NewActivityDefinition();
            this.Add(actDef);
            return actDef;
        }

        /// <summary>
        /// Used by CopyFromExisting; the factory builds a new definition from copyValuesFrom's
        /// values, and that new object is what gets added.
        /// </summary>
        private ActivityDefinition AddNewActivityDefinition(ActivityDefinition copyValuesFrom)
        {
            ActivityDefinition actDef = ActivityDefinition.NewActivityDefinitionFromExisting(copyValuesFrom);
            this.Add(actDef);
            return actDef;
        }

        /// <summary>
        /// A repeat add is ignored through the base Contains, so adding the same item twice leaves
        /// one entry.
        /// </summary>
        public void Add(ActivityDefinition item)
        {
            if (!Contains(item))
                List.Add(item);
        }

        public void Remove(ActivityDefinition item)
        {
            if (this.Contains(item))
                List.Remove(item);
        }

        /// <summary>
        /// Removes the first definition whose ID matches and returns at once, which also ends the
        /// foreach before the list it walks has changed. An unknown ID does nothing.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (ActivityDefinition act in List)
            {
                if (act.ID.Equals(ID))
                {
                    Remove(act);
                    return;
                }
            }
        }

        /// <summary>
        /// Sums each definition's own count; for example, definitions holding 3 and 2 give 5, and
        /// an empty collection gives 0.
        /// </summary>
        internal int CurrentActivityItemsCount
        {
            get
            {
                int currentCount = 0;
                foreach (ActivityDefinition act in List)
                {
                    currentCount += act.CurrentActivityItemsCount;
                }

                return currentCount;
            }
        }

        public bool Contains(int ID)
        {
            foreach (ActivityDefinition act in List)
            {
                if (act.ID.Equals(ID))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Looks only in deletedList, so a definition still in the live list gives false here,
        /// while Contains(int) finds it.
        /// </summary>
        public bool ContainsDeleted(int ID)
        {
            foreach (ActivityDefinition act in this.deletedList)
            {
                if (act.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Both public overloads cast to IReferenceItem, so this one loop serves ActivityType and
        /// ROActivityType alike; a match means ActivityTypeID equals the type's ID.
        /// </summary>
        private bool ContainsDefinitionWithType(OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem activityType)
        {
            foreach (ActivityDefinition actDef in List)
            {
                if (actDef.ActivityTypeID == activityType.ID)
                    return true;
            }

            return false;
        }

        public bool ContainsDefinitionWithType(ROActivityType activityType)
        {
            return ContainsDefinitionWithType((IReferenceItem)activityType);
        }

        public bool ContainsDefinitionWithType(ActivityType activityType)
        {
            return ContainsDefinitionWithType((IReferenceItem)activityType);
        }

        /// <summary>
        /// Returns false when another definition with a different ID has the same ActivityTypeID;
        /// the definition's own entry is skipped by the ID test. With entries {ID 5, type 2} and
        /// {ID 7, type 3}, checking ID 7 with type 2 gives false, while ID 5 with type 2 gives
        /// true.
        /// </summary>
        public bool IsUniqueActivityDefinition(ActivityDefinition activityDef)
        {
            foreach (ActivityDefinition act in this)
            {
                if (act.ActivityTypeID == activityDef.ActivityTypeID)
                    if (act.ID != activityDef.ID)
                        return false;
            }

            return true;
        }

        #endregion

        #region BusinessProperties



        /// <summary>
        /// False when there is no parent or the parent is not an EquipmentItem.
        /// </summary>
        public bool IsEquipmentItemArchived
        {
            get
            {
                EquipmentItem item = Parent as EquipmentItem;
                return item != null && item.IsArchived;
            }
        }

        #endregion

        /// <summary>
        /// Private, so instances come from the factory methods; MarkAsChild makes this a child
        /// list.
        /// </summary>
        private ActivityDefinitionsCollection()
        {
            this.AllowSort = true;
            this.AllowFind = true;
            MarkAsChild();
        }

        internal static ActivityDefinitionsCollection NewActivityDefinitionsCollection()
        {
            return new ActivityDefinitionsCollection();
        }

        internal static ActivityDefinitionsCollection GetActivityDefinitionsCollection(EquipmentItemBase parent)
        {
            // The criteria carry the parent's ID and this collection's type; the as cast returns
            // null if GetList yields anything else.
            DefaultCriteria crit = new DefaultCriteria(parent.ID, typeof(ActivityDefinitionsCollection));
            return Session2.Instance().GetList(crit)as ActivityDefinitionsCollection;
        }

        #region Data Access

        #region Fetch //**************************************

        protected override void DataPortal_Fetch(object criteria)
        {
            // Expects a DefaultCriteria; other criteria make the as cast null, and reading
            // ParentID then throws.
            Fetch((criteria as DefaultCriteria).ParentID);
        }

        private void Fetch(EquipmentItemBase parent)
        {
            Fetch(parent.ID);
        }

        private void Fetch(int parentID)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper SqlHelper = AdoHelper.CreateHelper(this.Provider);

                    // Runs the stored procedure with the parent ID as its only argument, and each
                    // row becomes one ActivityDefinition.
                    using (SafeDataReader reader = new SafeDataReader(SqlHelper.ExecuteReader(cn, "SelectActivityDefinitionsByEquipmentItemIDOnEquipmentItemID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Appends through List.Add, so the duplicate check in Add is not
                                // applied to loaded rows.
                                List.Add(ActivityDefinition.GetActivityDefinition(reader));
                            }
                        }
                        finally
                        {
                            // This finally block and the one around it close the reader and then
                            // the connection, even when reading throws.
                            reader.Close();
                        }
                    }
                }
                finally 
                {
                    cn.Close();
                }
            }
        }

        #endregion // Fetch

        #endregion //Data Access


        /// <summary>
        /// Adds a new copy of each definition in existing and keeps whatever this collection
        /// already holds; the copies pass through Add.
        /// </summary>
        public void CopyFromExisting(ActivityDefinitionsCollection existing)
        {
            foreach (ActivityDefinition act in existing)
            {
                this.AddNewActivityDefinition(act);
            }
        }
    }
}
