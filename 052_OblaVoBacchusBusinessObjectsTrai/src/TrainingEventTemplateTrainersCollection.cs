using System;

using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// Child collection TrainingEventTemplateTrainersCollection business object
	/// </summary>
    [Serializable()]
    public class TrainingEventTemplateTrainersCollection : BacchusBusinessCollectionBase2
	{
		#region Indexers

		/// <summary>
		/// To individual this list with this indexer
		/// </summary>
		public new TrainingEventTemplateTrainer this[int index]
		{
			get { return List[index] as TrainingEventTemplateTrainer; }
		}
		#endregion
	
        #region Constructors

        private TrainingEventTemplateTrainersCollection() { /* Must use Factory methods */ }

        #endregion


        #region Add and Remove

		/// <summary>
		/// Every add creates a new child; nothing checks for a trainer who is already in the
		/// collection.
		/// </summary>
		public void Add(ROSupplier fromSupplier)
		{
            TrainingEventTemplateTrainer user = TrainingEventTemplateTrainer.NewTrainingEventTemplateTrainer(fromSupplier);
            base.AddItem(user);			
            
		}

        public void Add(ROPerson fromPerson)
        {
            TrainingEventTemplateTrainer user = TrainingEventTemplateTrainer.NewTrainingEventTemplateTrainer(fromPerson);
            base.AddItem(user);

        }
        /// <summary>Removing TrainingEventTemplateTrainersCollections with this indexer is not supported</summary>
        public override void Remove(int ID)
        {
            // Removal by ID is blocked because a person ID and a supplier ID can share a value;
            // remove by object instead.
            throw new NotSupportedException();
        }
        
		/// <summary>
		/// To remove an TrainingEventTemplateTrainer from this collection
		/// </summary>
		public void Remove(TrainingEventTemplateTrainer trainer)
		{
            // IndexOf uses the overridden Equals, so any trainer with the same IDs matches; if
            // none matches the index is -1 and RemoveAt will throw.
            int indexToRemove = IndexOf(trainer);
            RemoveAt(indexToRemove);
		}
		#endregion

		#region Factory Methods

		//db TrainingEventTemplateTrainersCollection
        internal static TrainingEventTemplateTrainersCollection NewTrainingEventTemplateTrainersCollection()
        {
            // Must not be valid, so don't need to do child saves to call MarkAsChild().
            return new TrainingEventTemplateTrainersCollection();
        }
        internal static TrainingEventTemplateTrainersCollection GetTrainingEventTemplateTrainersCollection(TrainingEventTemplate parent)
        {
            // Trainers are fetched by the parent template's ID, so the parent must already have
            // its ID.
            return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(TrainingEventTemplateTrainersCollection))) as TrainingEventTemplateTrainersCollection;
        }
       		
        #endregion

        /// <summary>
        /// The procedure name is spelled as it is in the database and must not be corrected here.
        /// </summary>
        protected override string FetchSprocName { get { return "SelectTrainingEventTrainerByTrainingEventTempalteIDOnTrainingEventTempalteID"; } }

        #region PopulateChild
        
        /// <summary>To provide the data object for the parent to add to the list.</summary>
        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return TrainingEventTemplateTrainer.GetTrainingEventTemplateTrainer(reader);
        }
        #endregion
	}
}
