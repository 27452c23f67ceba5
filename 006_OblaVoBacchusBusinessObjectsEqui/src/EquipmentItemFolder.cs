/*
 * Equipment-item folder business object built on the shared Folder base, adding its own child
 * collections, ways to create and fetch it, and a name check. A new folder gets a session-issued
 * ID and an empty published-to collection, plus an empty related-objects collection only when its
 * type is RelatedObjects. Existing folders come back through Session2 by ID, or are filled from a
 * reader row when the folders list builds them. The base class calls the two fetch overrides to
 * load the children for this folder, and the delayed rule check runs a count query after the base
 * rules.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Summary description for EquipmentItemFolder.
	/// </summary>
    [Serializable]
	public class EquipmentItemFolder : Folder
	{
        #region Constructors

        private EquipmentItemFolder()
        {}
		
        /// <summary>
        /// Published-to items are created for every folder type, but the related-objects collection
        /// only for FolderType.RelatedObjects, so for other types it is not created here.
        /// </summary>
        private EquipmentItemFolder(int ID, FolderType type) 
		{
			SetID(ID);
            InitialisePublishedToItems();
            mFolderType = type;
            if (mFolderType == FolderType.RelatedObjects)
            {
                InitialiseRelatedObjects();
            }
		}

        private void InitialiseRelatedObjects()
        {
            mRelatedObjectsCollection = EquipmentItemFolderEquipmentItemsCollection.NewEquipmentItemFolderEquipmentItemsCollection();
        }

        private void InitialisePublishedToItems()
        {
            mPublishedToItemsCollection = EquipmentItemFolderPublishedToItemsCollection.NewEquipmentItemFolderPublishedToItemsCollection();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hides the base static with new and passes this type's name, so the base builds the field
        /// list for EquipmentItemFolder.
        /// </summary>
        public static new OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
        {
            return Folder.GetSelectProperties(typeof(EquipmentItemFolder).Name);
        }

        public static EquipmentItemFolder NewEquipmentItemFolder(FolderType type)
        {
            return new EquipmentItemFolder(Session2.NewID, type);
        }

        public static EquipmentItemFolder GetEquipmentItemFolder(int ID)
        {
            return Session2.Instance().GetObject
                (new BacchusBusinessBase2.DefaultCriteria(ID, typeof(EquipmentItemFolder))) 
                as EquipmentItemFolder;
        }

        /// <summary>
        /// Uses the parameterless constructor, so neither child collection is created on this path;
        /// the object is filled from the reader's current row.
        /// </summary>
        internal static EquipmentItemFolder GetEquipmentItemFolder(SafeDataReader reader)
        {
            EquipmentItemFolder item = new EquipmentItemFolder();
            item.Fetch(reader, false);
            return item;
        }
        #endregion
        
        #region Child Object Fetching

        protected override FolderPublishedToItemsCollection FetchPublishedToItems()
        {
            return EquipmentItemFolderPublishedToItemsCollection.GetEquipmentItemFolderPublishedToItemsCollection(this);
        }

        protected override FolderRelatedObjectsCollection FetchRelatedObjects()
        {
            return EquipmentItemFolderEquipmentItemsCollection.GetEquipmentItemFolderEquipmentItemsCollection(this);
        }

        #endregion

        #region Security

        /// <summary>
        /// View permission is set to true with no check, so every user can view these folders.
        /// </summary>
        protected override void ApplySecurity()
        {
            mCanView = true;
        }

        #endregion

        #region Broken Rules

        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules ();

           // If Name already has a broken rule, the uniqueness query is skipped, so no database
           // count runs for a name that has already failed.
           if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0)
            {
                return;
            }

            // Counts folders that match the unique-name condition built from mName and this
            // folder's ID and whose FolderType column equals this folder's type as an int, so the
            // same name under a different folder type is not counted.
            RecordsCount recordsCount = RecordsCount.GetRecordsCount(
                new Conjunction
                (
                ConditionUtils.GetUniqueNameCondition(typeof(EquipmentItemFolder).Name, mName, ID),
                new SimpleCondition(string.Format("{0}.FolderType", typeof(EquipmentItemFolder).Name), Filters.Conditions.Operator.EqualTo, (int) mFolderType)
                ), typeof(EquipmentItemFolder).Name);

            // A count above zero, e.g. one other folder of the same type already named "Pumps",
            // breaks NameNotUnique on Name; with a count of 0 the assertion is false.
            BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", recordsCount.Count > 0);
        }
        #endregion
	}
}
