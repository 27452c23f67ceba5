using System;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.ServiceClient;


namespace OblaVo.Bacchus.BusinessObjects.Training
{
	/// <summary>
	/// Object definition: TrainingSettings
	/// </summary>
	[Serializable()]

	public class TrainingSettings : ModuleSettingsBase
	{
		#region Constants
        /// <summary>
        /// Keyword searches cover the event title and description, separated by semicolons.
        /// </summary>
        private const string CDefaultKeywordSearchFields = "TrainingEvent.Title;TrainingEvent.Description";
        #endregion
        #region Business Methods

	    public override string DefaultKeywordSearchFields
	    {
            get { return CDefaultKeywordSearchFields; }
	    }
	    #endregion
        /// <summary>
        /// Private constructor should only be called from the factory method <see cref="TrainingSettings.GetTrainingSettings(int)"/>
        /// </summary>
        private TrainingSettings()
            : base()
        {
        }
        #region Factory Code
		/// <summary>
        /// Private constructor. Since this object is a clone of a base object from the database, we don't need to (or want to) call the standard initialization functions.
         /// </summary>
        /// <param name="ID">TrainingSettings ID.</param>
        private TrainingSettings(Int32 ID)
			: this()
		{
			// Only the ID is set here; no other initialization runs on this path.
			this.SetID(ID);

		}
		/// <summary>
        /// Factory method. Creates a new <see cref="TrainingSettings"/> object.
         /// </summary>
		/// <returns>A reference to the created <see cref="TrainingSettings"/> object.</returns>
        public static TrainingSettings NewTrainingSettings(int ID)
		{
            // No data portal call is made, so the object has only its ID until it is fetched.
            return new TrainingSettings(ID);
		}

		/// <summary>
        /// Factory method. Loads a <see cref="TrainingSettings"/> object, based on given parameters.
         /// </summary>
        /// <returns>A reference to the fetched <see cref="TrainingSettings"/> object.</returns>
        public static TrainingSettings GetTrainingSettings(int ID)
		{
            // The cast uses as, so a wrong result type from the session gives null.
            return Session2.Instance().GetObject(new Criteria(ID)) as TrainingSettings;
		}

        #endregion Factory Code
        #region DataAccess


        /// <summary>
        /// Loads a new TrainingSettings.
        /// </summary>
        /// <param name="criteria">Criteria.</param>
        protected override void DataPortal_Create(object criteria)
        {
            TrainingSettings.Criteria crit = (TrainingSettings.Criteria)criteria;

            //don't need to do anything, since this is just a cloned copy of a base object
            this.SetID(crit.ID);
        }
		
		/// <summary>
		/// Criteria built from the current ID let the base class refetch this object.
		/// </summary>
		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new TrainingSettings.Criteria(ID);
		}
		
		protected override void ReFetch()
		{
            this.Fetch(this.ID);
		}

        /// <summary>
        /// Loads a TrainingSettings.
        /// </summary>
        /// <param name="criteria">Criteria.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            TrainingSettings.Criteria crit = (TrainingSettings.Criteria)criteria;

            // The ID is set after the fetch so that the requested ID is kept even if the fetch
            // changes it.
            this.Fetch(crit.ID);
            this.SetID(crit.ID);
        }

        /// <summary>
        /// Nested class to wrap primary key values for object.
        /// </summary>
        [Serializable()]
        protected class Criteria : CriteriaBase
        {
            /// <summary>
            /// TrainingSettings ID.
            /// </summary>
            public int ID = -1;

            /// <summary>
            /// Initializes a new instance of the <see cref="Criteria"/> class.
            /// </summary>
            /// <param name="id">TrainingSettings id.</param>
            public Criteria(int id)
                : base(typeof(TrainingSettings))
            {
                this.ID = id;
            }
        }
        #endregion DataAccess
        /// <summary>
        /// A fixed name, the same for every settings ID.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return "TrainingSettings";
            }
        }
    }
}
