/*
 * Fetches a list of AffectedRequirement rows for one training event on the server side through the
 * CSLA DataPortal. One factory asks for unmet requirements (event plus template) and the other for
 * met ones (event only). Both build the same criteria type, whose template ID decides which stored
 * procedure runs. The caller's transaction travels inside the criteria, so the read runs within
 * it. Each row becomes an item through PopulateObject.
 */
using System;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training {
    [Serializable()]
    public class AffectedRequirementsList : BacchusRootCollectionBase2
    {
        #region Constructors
        private AffectedRequirementsList() { }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Throws InvalidOperationException when a session call is required, meaning the caller is
        /// not on the server. The unmet query runs only when templateID is above -1; passing -1
        /// falls through to the met query instead.
        /// </summary>
        public static AffectedRequirementsList GetUnmetAffectedRequirementsList( int trainingEventID, int templateID, IDbTransaction trans )
        {
            if ( BacchusRootCollectionBase.SessionCallRequired )
                throw new InvalidOperationException( "You must be on the server to fecth affected requirements list" );

            return CSLA.DataPortal.Fetch( new AffectedRequirementsCriteria( trainingEventID, templateID, trans ) ) as AffectedRequirementsList;
        }

        /// <summary>
        /// Builds the criteria with template ID -1, which selects the met-requirements procedure.
        /// </summary>
        public static AffectedRequirementsList GetMetAffectedRequirementsList( int trainingEventID, IDbTransaction trans )
        {
            if ( BacchusRootCollectionBase.SessionCallRequired )
                throw new InvalidOperationException( "You must be on the server to fecth affected requirements list" );

            return CSLA.DataPortal.Fetch( new AffectedRequirementsCriteria( trainingEventID, trans ) ) as AffectedRequirementsList;
        }

	    #endregion

		#region Server Methods
        
        /// <summary>
        /// Casts directly, so criteria of any other type throw InvalidCastException.
        /// </summary>
        protected override void DataPortal_Fetch( object criteria )
        {
            AffectedRequirementsCriteria c = (AffectedRequirementsCriteria) criteria;
            Fetch( c.Transaction, c );
        }

        private void Fetch(IDbTransaction trans, AffectedRequirementsCriteria criteria)
		{
			AdoHelper	helper = AdoHelper.CreateHelper( base.Provider );
			// Example: TemplateID 5 runs SelectUnmetAffectedRequirements with the event ID and 5.
			// TemplateID -1 runs SelectMetAffectedRequirements with the event ID alone.
			using ( SafeDataReader reader = ( criteria.TemplateID > -1)
                                        ? new SafeDataReader( helper.ExecuteReader( trans, "SelectUnmetAffectedRequirements", criteria.TrainingEventID, criteria.TemplateID ) )
                                        : new SafeDataReader( helper.ExecuteReader( trans, "SelectMetAffectedRequirements", criteria.TrainingEventID ) ) )
            {
				try
				{
					// Items are added in the order the reader returns the rows.
					while ( reader.Read() )
                        Add( PopulateObject( reader ) );
				}
				finally
				{
					reader.Close();
				}
			}
		}
		protected override FieldCollection GetSelectFields()
		{
			return null;
		}
        /// <summary>
        /// Each row is turned into an AffectedRequirement that is marked old, so it can later be
        /// saved only as a Modify.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return AffectedRequirement.GetAffectedRequirement( reader );
		}
		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return null;
		}

       
		protected override string GetFetchContext()
		{
			return "TrainingEvent";
		}

        #endregion     
        
        #region Accessors
        
        /// <summary>
        /// Returns null when the stored item is not an AffectedRequirement, because of the as-cast.
        /// </summary>
        public AffectedRequirement this[int index]
		{
			get { return List[index] as AffectedRequirement; }
		}

        #endregion
            
        #region NestedClasses
        [Serializable()]
		private class AffectedRequirementsCriteria : DefaultCriteria
		{
			#region Private Variables 

            private IDbTransaction mTransaction;

            private int mTrainingEventID = -1;
            /// <summary>
            /// -1 means no template, which makes the fetch use the met-requirements procedure.
            /// </summary>
            private int mTemplateID = -1;

            #endregion
    
			public AffectedRequirementsCriteria( int trainingEventID, int templateID, IDbTransaction trans )
                : base(null, typeof(AffectedRequirementsList) )
			{
			    mTrainingEventID = trainingEventID;
                mTemplateID = templateID;
                mTransaction = trans;
			}

            /// <summary>
            /// Chains to the main constructor with template ID -1.
            /// </summary>
            public AffectedRequirementsCriteria(int trainingEventID, IDbTransaction trans)
                : this(trainingEventID, -1, trans)
            {}

			#region Accessors 
            
            public int TrainingEventID
            {
                get { return mTrainingEventID; }
            }

            public int TemplateID
            {
                get { return mTemplateID; }
            }

            public IDbTransaction Transaction
            {
                get { return mTransaction; }
            }

			#endregion
           }
        #endregion

    }
}
