using System;

using CSLA.Data;
using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Incidents {
	/// <summary>
	/// IncidentStageActionFolder business object .
	/// </summary>
	[Serializable()] 
	public class IncidentStageActionFolder : Folder {
        
		#region Constructors

        /// <summary>
        /// The published-to items always start as an empty collection. A related-actions collection
        /// is created only for Public folders, so for other folder types it stays unset.
        /// </summary>
        private IncidentStageActionFolder(int ID, FolderType type) : this() {
            SetID(ID);
            InitialisePublishedToItems();
            mFolderType = type;
            if (mFolderType == FolderType.Public) {
                InitialiseRelatedObjects();
            }
        }

		/// <summary>
		/// Private constructor to force the use of the factory methods.
		/// </summary>
		private IncidentStageActionFolder()
            : base() {
            RegisterToObjects();
		}

        private void InitialiseRelatedObjects() {
            mRelatedObjectsCollection = IncidentStageActionFolderIncidentStageActionsCollection.NewIncidentStageActionFolderIncidentStageActionsCollection();
        }

        private void InitialisePublishedToItems() {
            mPublishedToItemsCollection = IncidentStageActionFolderPublishedToItemsCollection.NewIncidentStageActionFolderPublishedToItemsCollection();
        }
	
		#endregion

        #region Factory Methods
        public static FieldCollection GetSelectProperties() {
            return GetSelectProperties(typeof(IncidentStageActionFolder).Name);
        }

        public static IncidentStageActionFolder NewIncidentStageActionFolder(FolderType type) {
            return new IncidentStageActionFolder(OblaVo.CSLAUtils.Session.Session2.NewID, type);
		}

		/// <summary>
		/// Factory method. Loads an <see cref="IncidentStageActionFolder"/> object, based on given parameters.
		/// </summary>
		/// <param name="ID">The Id parameter of the IncidentStageActionFolder to fetch.</param>
		/// <returns>A reference to the fetched <see cref="IncidentStageActionFolder"/> object.</returns>
		public static IncidentStageActionFolder GetIncidentStageActionFolder(int ID) {
			return (IncidentStageActionFolder) OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(IncidentStageActionFolder)));
		}
		
		/// <summary>
		/// Factory method. Loads a <see cref="IncidentStageActionFolder"/> object from the given <see cref="SafeDataReader"/>.
		/// </summary>
		/// <param name="reader">A <see cref="SafeDataReader"/> object pointing to a IncidentStageActionFolder object.</param>
		internal static IncidentStageActionFolder GetIncidentStageActionFolder(SafeDataReader reader) {
			IncidentStageActionFolder incidentStageActionFolder = new IncidentStageActionFolder();
			incidentStageActionFolder.Fetch(reader, false);
			return incidentStageActionFolder;
		}
		#endregion

		#region Framework Methods

        protected override FolderPublishedToItemsCollection FetchPublishedToItems() {
            return IncidentStageActionFolderPublishedToItemsCollection.GetIncidentStageActionFolderPublishedToItemsCollection(this);
        }

        protected override FolderRelatedObjectsCollection FetchRelatedObjects() {
            return IncidentStageActionFolderIncidentStageActionsCollection.GetIncidentStageActionFolderIncidentStageActionsCollection(this);
        }

        /// <summary>
        /// Viewing is always allowed. No per-instance permission lookup is made.
        /// </summary>
        protected override void ApplySecurity() {
            mCanView = true;
        }

        protected override void CheckDelayedRules() {
            base.CheckDelayedRules();

            // Uniqueness queries are skipped when Name already has a broken rule, such as a
            // missing name, which avoids a duplicate error message and pointless queries.
            if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0) {
                return;
            }

            // The name must be unique among IncidentFolder records of the same folder type,
            // excluding this ID.
            RecordsCount recordsCount = RecordsCount.GetRecordsCount(new Conjunction(ConditionUtils.GetUniqueNameCondition(typeof(IncidentFolder).Name, mName, ID), new SimpleCondition(string.Format("{0}.FolderType", typeof(IncidentFolder).Name), Operator.Equal, (int) mFolderType)), (typeof(IncidentFolder).Name));
            BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", recordsCount.Count > 0);

            if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0) {
                return;
            }

            // A second check, run only if the first passed, for IncidentStageFolder names of the
            // same type. Its count context is IncidentStageFolder.
            recordsCount = RecordsCount.GetRecordsCount(new Conjunction(ConditionUtils.GetUniqueNameCondition(typeof(IncidentStageFolder).Name, mName, ID), new SimpleCondition(string.Format("{0}.FolderType", typeof(IncidentStageFolder).Name), Operator.Equal, (int) mFolderType)), (typeof(IncidentStageFolder).Name));
            BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", recordsCount.Count > 0);
        }
        #endregion
    }
}
