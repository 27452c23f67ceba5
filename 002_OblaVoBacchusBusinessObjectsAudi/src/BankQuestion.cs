/*
 * Represents one question in a tree of bank questions, where questions are linked to a parent by
 * ParentID and ordered among siblings by SortOrder. Instances are created blank or from a
 * Question, and are loaded by ID or from an open reader whose row is read either by column name or
 * by column position. Saving runs the DoInsertUpdate, DoModifyUpdate or DoDeleteUpdate override
 * inside the caller's transaction. Those steps also renumber or swap sibling sort orders and
 * record every question ID they touch in UpdatedList. CheckSimpleRules validates text, responses
 * and score, and CheckConcurrency compares the object with its server copy and, after a move, with
 * one other question.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for Bank Question.
	/// </summary>
	[Serializable()]
	public class BankQuestion : BacchusAuditableBase
	{
		#region STATIC METHODS

		/// <summary>
		/// The field initializers set the defaults that new objects start with: -1 for IDs and sort
		/// order, empty strings for texts, false for flags, and a new, empty area-of-standards
		/// collection.
		/// </summary>
		private BankQuestion()
		{
            /* force use of factory methods */
        }	

        /// <summary>
        /// Only the question text is taken from the source Question. Every other field keeps its
        /// initializer default, so UsePredefinedResponse is still false afterwards.
        /// </summary>
        private BankQuestion(Question question)
        {
            mQuestionText = question.QuestionText;
        }


        /// <summary>
        /// Reads the current database copy straight through DataPortal rather than through
        /// Session2. CheckConcurrency uses it to compare the other question affected by a move with
        /// the version recorded in AddMoveConcurrency.
        /// </summary>
        internal static BankQuestion GetServerBankQuestion( int idToFetch )
		{
			return DataPortal.Fetch( new BacchusBusinessBase2.DefaultCriteria( idToFetch , typeof(BankQuestion ) ) ) as BankQuestion;
		}

        /// <summary>
        /// New objects are skipped. For saved objects, the change flag is raised when the server
        /// copy has a negative ID, or when its version differs from ours. If both of those pass and
        /// a move was recorded, the flag is also raised when the other question now has a negative
        /// ID or a different version. Any of these cases asserts a single CollectionConcurrency
        /// broken rule, which asks the user to reload.
        /// </summary>
        protected override void CheckConcurrency( BacchusBusinessBase parent , BacchusBusinessBase serverState )
        {
            if (!IsNew)
            {
                bool changed = false;
                // A negative ID on the server state is treated the same as a change, because the
                // row could not be loaded.
                if (serverState.ID < 0)
                {
                    changed = true;
                }
                else if (serverState.Version != this.Version)
                {
                    changed = true;
                }
                else if (mMoveConcurrency!=null)
                {
                    //do move concurrency checks
                    BankQuestion bankQuestion = GetServerBankQuestion(mMoveConcurrency.mAffectedID);
                    // The other question is fetched and compared only when this question's own
                    // version already matched.
                    if (bankQuestion.ID < 0)
                        changed = true;
                    else if (bankQuestion.Version != mMoveConcurrency.mAffectedVersion)
                        changed = true;
                }

                //if a change has occurred add a broken rule
                if(changed)
                    BrokenRules.Assert( "BankQuestionsChanged" , "Bank questions have been changed by another user since they were fetched and must be reloaded" , "CollectionConcurrency" , true );

                // The recorded move is cleared after every check on a saved object, whatever the
                // result. Each later save therefore needs a new AddMoveConcurrency call to be
                // checked again.
                mMoveConcurrency = null;
            }
        }


        #region NEW

        /// <returns>A reference to the object created</returns>
		public static BankQuestion NewBankQuestion()
		{
			// A new object has UsePredefinedResponse false, so AssignClientDefaults leaves the
			// response texts empty and applies only the base defaults.
			BankQuestion o = new BankQuestion();
			o.AssignClientDefaults();
			return o;
		}

        /// <returns>A reference to the object created</returns>
		public static BankQuestion NewBankQuestion(Question question)
        {
            // This works like the parameterless factory: only the question text differs from a
            // blank object, so the predefined responses are not filled here either.
            BankQuestion o = new BankQuestion( question );
			o.AssignClientDefaults();
			return o;
		}

		#endregion
		#region GET

		/// <summary>
		/// Loads through the Session2 instance using DefaultCriteria for this type. Whatever object
		/// comes back is cast with as, so the result is null if it is not a BankQuestion.
		/// </summary>
		public static BankQuestion GetBankQuestion( int ID )
		{
			return Session2.Instance().GetObject( new BacchusBusinessBase2.DefaultCriteria( ID , typeof(BankQuestion) ) ) as BankQuestion;
		}

		/// <summary>
		/// The reader must already be positioned on a row. textBased chooses between reading
		/// columns by name and reading them by position. It also decides whether the child
		/// area-of-standards collection is loaded.
		/// </summary>
		internal static BankQuestion GetBankQuestion(SafeDataReader reader, bool textBased )
		{
			BankQuestion o = new BankQuestion();
			o.Fetch( reader , textBased );
			return o;
		}
		#endregion

		#endregion

		#region DATA ACCESS

		protected override void DataPortal_Fetch( Object criteria )
		{
			// The criteria must be a DefaultCriteria. Any other type makes this cast throw an
			// InvalidCastException.
			BacchusBusinessBase2.DefaultCriteria c = (BacchusBusinessBase2.DefaultCriteria) criteria;
			Fetch( c.mID );
		}

		/// <summary>
		/// Both branches fill the same fields in the same order. After either branch, the method
		/// loads or clears the child collection, queries whether any questions have this one as
		/// parent, copies ID into mOID and marks the object old. Finally it records the parent in
		/// UpdatedList when there is one.
		/// </summary>
		protected override void Fetch( SafeDataReader reader , Boolean textBased )
		{
			if( textBased )
			{
				SetID(reader.GetInt32( "ID" ));
				SetParentID(reader.GetInt32( "ParentID" ));
				mQuestionText = reader.GetString( "QuestionText");
				mSortOrder = reader.GetInt32( "SortOrder");
				mCreatedByPersonID= reader.GetInt32( "CreatedByPersonID");
				// Copies 8 bytes of the Version column into the VersionString buffer. The buffer
				// must already hold at least 8 bytes.
				reader.GetBytes( "Version" , 0 , this.VersionString , 0 , 8 );
				mScore = reader.GetInt32( "Score" );
				mAreaOfStandardID = reader.GetInt32( "AreaOfStandardID" );
				mAreaOfStandardName = reader.GetString( "AreaOfStandardName" );
				mGuidance = reader.GetString( "Guidance" );
				mUsePredefinedResponse = reader.GetBoolean( "UsePredefinedResponse" );
				mYesResponseText = reader.GetString( "YesResponseText" );
				mAllowEditYesResponseText = reader.GetBoolean( "AllowEditYesResponseText" );
				mNoResponseText = reader.GetString( "NoResponseText" );
				mAllowEditNoResponseText = reader.GetBoolean( "AllowEditNoResponseText" );
				mRaiseNcOnNoResponse = reader.GetBoolean( "RaiseNCOnNoResponse" );
				mNoResponseNcSourceID = reader.GetInt32( "NoResponseNCSourceID" );
				mNoResponseNcSourceDescription = reader.GetString( "NoResponseNcSourceDescription" );
				mNoResponseNcSeverityID = reader.GetInt32( "NoResponseNCSeverityID" );
				mNoResponseNcSeverityDescription = reader.GetString( "NoResponseNcSeverityDescription" );
				mPartialResponseText = reader.GetString( "PartialResponseText" );
				mAllowEditPartialResponseText = reader.GetBoolean( "AllowEditPartialResponseText" );
				mRaiseNcOnPartialResponse = reader.GetBoolean( "RaiseNCOnPartialResponse" );
				mPartialResponseNcSourceID = reader.GetInt32( "PartialResponseNCSourceID" );
				mPartialResponseNcSourceDescription = reader.GetString( "PartialResponseNcSourceDescription" );
				mPartialResponseNcSeverityID = reader.GetInt32( "PartialResponseNCSeverityID" );
				mPartialResponseNcSeverityDescription = reader.GetString( "PartialResponseNcSeverityDescription" );
			    mIsCategory = reader.GetBoolean("IsCategory");
				mNoResponseNCRaiseAsOccInc = reader.GetBoolean("NoResponseNCRaiseAsOccInc");
				mNoResponseNCAuditCategoryID = reader.GetInt32("NoResponseNCAuditCategoryID");
				mNoResponseNCRiskAssessmentID = reader.GetInt32("NoResponseNCRiskAssessmentID");
				mPartialResponseNCRaiseAsOccInc = reader.GetBoolean("PartialResponseNCRaiseAsOccInc");
				mPartialResponseNCAuditCategoryID = reader.GetInt32("PartialResponseNCAuditCategoryID");
				mPartialResponseNCRiskAssessmentID = reader.GetInt32("PartialResponseNCRiskAssessmentID");
				mNoResponseSecondaryResponseRequired = reader.GetBoolean("NoResponseSecondaryResponseRequired");
				mPartialResponseSecondaryResponseRequired = reader.GetBoolean("PartialResponseSecondaryResponseRequired");
			}
			else
			{
				// Positions 0 to 35 must match the column order of the result set, and they follow
				// the same sequence as the named branch. A new column therefore has to be added to
				// both branches.
				SetID(reader.GetInt32( 0 ));
				SetParentID(reader.GetInt32( 1 ));
				mQuestionText= reader.GetString( 2);
				mSortOrder= reader.GetInt32( 3);
				mCreatedByPersonID= reader.GetInt32( 4);
				reader.GetBytes( 5 , 0 , this.VersionString , 0 , 8 );
				mScore= reader.GetInt32( 6);
				mAreaOfStandardID = reader.GetInt32( 7 );
				mAreaOfStandardName = reader.GetString( 8 );
				mGuidance = reader.GetString( 9 );
				mUsePredefinedResponse = reader.GetBoolean( 10 );
				mYesResponseText = reader.GetString( 11 );
				mAllowEditYesResponseText  = reader.GetBoolean( 12 );
				mNoResponseText = reader.GetString( 13 );
				mAllowEditNoResponseText = reader.GetBoolean( 14 );
				mRaiseNcOnNoResponse = reader.GetBoolean( 15 );
				mNoResponseNcSourceID = reader.GetInt32( 16 );
				mNoResponseNcSourceDescription = reader.GetString( 17 );
				mNoResponseNcSeverityID = reader.GetInt32( 18 );
				mNoResponseNcSeverityDescription = reader.GetString( 19 );
				mPartialResponseText = reader.GetString( 20 );
				mAllowEditPartialResponseText = reader.GetBoolean( 21 );
				mRaiseNcOnPartialResponse = reader.GetBoolean( 22 );
				mPartialResponseNcSourceID = reader.GetInt32( 23 );
				mPartialResponseNcSourceDescription = reader.GetString( 24 );
				mPartialResponseNcSeverityID = reader.GetInt32( 25 );
				mPartialResponseNcSeverityDescription = reader.GetString( 26 );
				mIsCategory = reader.GetBoolean(27);
				mNoResponseNCRaiseAsOccInc = reader.GetBoolean(28);
				mNoResponseNCAuditCategoryID = reader.GetInt32(29);
				mNoResponseNCRiskAssessmentID = reader.GetInt32(30);
				mPartialResponseNCRaiseAsOccInc = reader.GetBoolean(31);
				mPartialResponseNCAuditCategoryID = reader.GetInt32(32);
				mPartialResponseNCRiskAssessmentID = reader.GetInt32(33);
				mNoResponseSecondaryResponseRequired = reader.GetBoolean(34);
				mPartialResponseSecondaryResponseRequired = reader.GetBoolean(35);
			}

			// With textBased false, the collection is set to null and not loaded. It can be loaded
			// later with LoadAreaOfStandardsCollection.
			FetchChildren( textBased );
			// Opens a separate connection and runs one count query for every row fetched, so
			// loading many questions costs one extra round trip each.
			FetchHasChildren();
			mOID = ID;
			// Every field above was assigned directly, without MarkDirtyNotify, so after MarkOld
			// the object counts as an unchanged, existing row.
			MarkOld( );

			// Root questions have a ParentID of zero or less, so only real parents are recorded as
			// updated.
			if(ParentID > 0)
			{
				AddUpdatedObject( ParentID );
			}
		}

		/// <summary>
		/// When loadChildren is false the collection becomes null. As a result,
		/// AreaOfStandardsCollection returns null and DoUpdateChildCollections skips saving it.
		/// RegisterToObjects runs in both cases.
		/// </summary>
		private void FetchChildren( Boolean loadChildren )
		{
			if( loadChildren )
			{
				mAreaOfStandardsCollection = BankQuestionAreaOfStandardsCollection.GetBankQuestionAreaOfStandardsCollection( this );
				mAreaOfStandardsLoaded = true;
			}
			else
			{
				mAreaOfStandardsCollection = null;
				mAreaOfStandardsLoaded = false;
			}

			RegisterToObjects();
		}

		private void FetchHasChildren()
		{
			// The connection is created by the base class and disposed by the using block, whether
			// or not the query throws.
			using( IDbConnection cn = CreateConnection() )
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper( Provider );
					// The procedure must return an Int32. A null or differently typed scalar makes
					// this cast throw, and the fetch fails with it.
					Int32 count = (Int32) helper.ExecuteScalar( cn , "CountBankQuestionChildrenByPK" , ID );
					mHasChildren = count > 0;
				}
				finally
				{
					cn.Close();
				}
			}
		}

		/// <summary>
		/// All immediate child IDs are collected first and the reader is closed. Only then are the
		/// per-child commands issued on the same transaction. Each child is either deleted or
		/// promoted to this question's parent. After that, this row is deleted and the siblings
		/// that followed it move up one position.
		/// </summary>
		protected override void DoDeleteUpdate( AdoHelper helper , UpdateEventArgs args )
		{
			//get all child ids
			ArrayList children = new ArrayList();
			// IDs are buffered in a list so that no reader is still open while the delete and
			// promote commands run.
			using( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( args.Transaction , "SelectBankQuestionImmediateChildrenByPK" , ID ) ) )
			{
				try
				{
					while( reader.Read() )
						children.Add( reader.GetInt32( "ID" ) );

				}
				finally
				{
					reader.Close();
				}
			}

			//remove all children
			foreach( int id in children )
			{
				IDataParameter idp = ConnectionFactory.GetParameter( "@ID" , id , -1 , "Sql" );
				// mDeleteChildren is true by default. It is set to false only by
				// DeletePromoteChildren, which selects the promote branch instead of the delete
				// branch.
				if( mDeleteChildren )
				{
					// Every ID that the delete procedure returns is recorded as updated, not just
					// the child's own ID.
					using( SafeDataReader _reader = new SafeDataReader( helper.ExecuteReader( args.Transaction , "DeleteBankQuestionByPK" , idp ) ) )
					{
						try
						{
							while( _reader.Read() )
								AddUpdatedObject( _reader.GetInt32( "ID" ) );

						}
						finally
						{
							_reader.Close();
						}
					}
				}
				else
				{
					// The child is recorded itself, and then it is re-parented to this question's
					// ParentID. Any IDs that the promote procedure returns are recorded as well.
					AddUpdatedObject( id );
					IDataParameter parent = ConnectionFactory.GetParameter( "@ParentID" , ParentID , -1 , "Sql" );
					using( SafeDataReader _reader = new SafeDataReader( helper.ExecuteReader( args.Transaction , "PromoteBankQuestionByPK" , idp , parent ) ) )
					{
						try
						{
							while( _reader.Read() )
								AddUpdatedObject( _reader.GetInt32( "ID" ) );

						}
						finally
						{
							_reader.Close();
						}
					}
				}
			}

			//remove the actual entry with stored procedure
			helper.ExecuteNonQuery( args.Transaction , "DeleteBankQuestionByPK" , ID );

			//Update sort order
			UpdateSiblingsOrder( args.Transaction , helper , ParentID , mSortOrder );
		}

		/// <summary>
		/// The insert itself is performed by the base implementation. Afterwards an "Added" event
		/// for BankQuestion is raised, and the parent is recorded so that its child state can be
		/// refreshed.
		/// </summary>
		protected override void DoInsertUpdate( AdoHelper helper , UpdateEventArgs args )
		{
			base.DoInsertUpdate(helper, args);
			args.AddEvent( "BankQuestion" , "Added" );
			if(ParentID > 0)
			{
				AddUpdatedObject( ParentID );
			}

		}

		/// <summary>
		/// Runs the update procedure with the Modify parameters and collects the IDs it returns.
		/// args.ServerObject holds the database state from before the save, and it decides how
		/// siblings are reordered. If the parent changed, the siblings after the old position under
		/// the old parent move up one. If only SortOrder changed within the same parent, one
		/// sibling takes the old position.
		/// </summary>
		protected override void DoModifyUpdate( AdoHelper helper , UpdateEventArgs args )
		{
			//add question updates
			using( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( args.Transaction , "UpdateBankQuestionByPK" , GetParametersCollection( BusinessBaseUpdateType.Modify ) ) ) )
			{
				try
				{
					ArrayList updatedObjects = new ArrayList();
					while( reader.Read() )
						updatedObjects.Add( reader.GetInt32( "ID" ) );

					//update the sort orders
					if(((BankQuestion)args.ServerObject).ParentID != this.ParentID)
					{
						// For example, a question leaving parent 10 at sort 4 makes the siblings
						// of parent 10 at sorts 5 and 6 become 4 and 5. No gap is opened under the
						// new parent by this code.
						UpdateSiblingsOrder( args.Transaction , helper , ((BankQuestion)args.ServerObject).ParentID , ((BankQuestion)args.ServerObject).SortOrder );
					}
					else if(((BankQuestion)args.ServerObject).SortOrder != this.SortOrder)
					{

                        // For example, moving from sort 2 to sort 3: the sibling that the
                        // procedure returns for position 3 under the same parent, given this ID,
                        // is set to sort 2.
                        SwapSibling(args.Transaction, helper, ParentID, this.SortOrder, ID, ((BankQuestion)args.ServerObject).SortOrder);

					}

					//add updated objects
					foreach( int objectID in updatedObjects )
					{
						AddUpdatedObject( objectID );
					}
				}
				finally
				{
					reader.Close();
				}
			}
		}

		/// <summary>
		/// The collection is saved only when it is present. It is null after a fetch that did not
		/// load children.
		/// </summary>
		protected override void DoUpdateChildCollections( UpdateEventArgs args )
		{
			if( mAreaOfStandardsCollection != null )
			{
				mAreaOfStandardsCollection.Update( this , args );
			}
		}

		/// <summary>
		/// Selects the siblings under parentID that come after sortOrder and stores them in a
		/// SortedList keyed by their old sort value. Each one is then set to its old value minus
		/// one and recorded as updated. For example, removing the item at 2 from siblings 1 to 5
		/// turns sorts 3, 4 and 5 into 2, 3 and 4.
		/// </summary>
		private void UpdateSiblingsOrder( IDbTransaction trans , AdoHelper helper , int parentID , int sortOrder )
		{
			IDataParameter useID = ConnectionFactory.GetParameter( "@ParentID" , parentID , -1 , "Sql" );
			IDataParameter sortParm = ConnectionFactory.GetParameter( "@SortOrder" , sortOrder , -1 , "Sql" );

			// The SortedList keeps the updates in ascending old-sort order. If the procedure
			// returns two rows with the same SortOrder, Add throws an ArgumentException.
			SortedList sorts = new SortedList();
			using( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( trans , "SelectBankQuestionNextSiblingsByParentID" , useID , sortParm ) ) )
			{
				try
				{
					while( reader.Read() )
					{
						int id = reader.GetInt32( "ID" );
						int oldSort = reader.GetInt32( "SortOrder" );
						sorts.Add( oldSort , id );
					}
				}
				finally
				{
					reader.Close();
				}
			}

			for( int i = 0; i < sorts.Count; i++ )
			{
				int newSort = ((int) sorts.GetKey( i ))-1;
				int instanceID = (int) sorts.GetByIndex( i );
				helper.ExecuteNonQuery( trans , "SetBankQuestionSortOrderByPK" , instanceID , newSort );
				AddUpdatedObject( instanceID );
			}
		}

        /// <summary>
        /// The ID parameter hides the object's ID property inside this method. newSort is the old
        /// position that is given to the swapped sibling.
        /// </summary>
        private void SwapSibling( IDbTransaction trans , AdoHelper helper , int parentID , int sortOrder , int ID , int newSort )
		{
			IDataParameter parentParm = ConnectionFactory.GetParameter( "@ParentID" , parentID , -1 , "Sql" );
			IDataParameter sortParm = ConnectionFactory.GetParameter( "@SortOrder" , sortOrder , -1 , "Sql" );
			IDataParameter idParm = ConnectionFactory.GetParameter( "@ID" , ID , -1 , "Sql" );

			object res = helper.ExecuteScalar( trans , "SelectBankQuestionSwapSiblingByParentID" , parentParm , sortParm , idParm );
			// When the procedure returns no sibling, nothing is changed. A non-null result must be
			// an int for the cast to succeed.
			if( res != null )
			{
				int instanceID = (int) res;
				helper.ExecuteNonQuery( trans , "SetBankQuestionSortOrderByPK" , instanceID , newSort );
				AddUpdatedObject( instanceID );
			}
		}

		/// <summary>
		/// Entries are compared only by ID, and Type is always BankQuestion, so recording the same
		/// question twice adds one entry.
		/// </summary>
		private void AddUpdatedObject( int updateID )
		{
			if( !UpdatedListContains( updateID ) )
			{
				UpdatedObject o = new UpdatedObject();
				o.Type = typeof(BankQuestion);
				o.ID = updateID;
				UpdatedList.Add( o );
			}
		}

		/// <summary>
		/// A linear scan over UpdatedList, so each add costs time in proportion to the entries
		/// already recorded.
		/// </summary>
		private Boolean UpdatedListContains( int ID )
		{
			foreach( UpdatedObject uo in UpdatedList )
			{
				if( uo.ID.Equals( ID ) )
					return true;
			}
			return false;
		}
		#endregion

        #region Defaulting Information

        /// <summary>
        /// Response defaults are filled before the base defaults run, and only when predefined
        /// responses are on. That is never the case for objects freshly made by the factories in
        /// this class.
        /// </summary>
        protected override void AssignClientDefaults()
        {
            if (UsePredefinedResponse)
            {
                AssignDefaultQuestionResponses();
            }

            //finally call base class to default object
            base.AssignClientDefaults();
        }

        /// <summary>
        /// Only blank texts are replaced, so texts the user has already entered are kept. The
        /// assignments go through the properties, so each one marks the object dirty and notifies.
        /// </summary>
        private void AssignDefaultQuestionResponses()
        {
            if (String.IsNullOrEmpty(mYesResponseText))
                YesResponseText = Strings.GetResourceString("SDefaultYesResponseText");

            if (String.IsNullOrEmpty(mNoResponseText))
                NoResponseText = Strings.GetResourceString("SDefaultNoResponseText");

            if (String.IsNullOrEmpty(mPartialResponseText))
                PartialResponseText = Strings.GetResourceString("SDefaultPartialResponseText");
        }

        #endregion


        /// <summary>
        /// Copies the values of dbObj into this instance. ID, version, CreatedByPersonID, the
        /// delete mode, the child collection and any recorded move are not copied. An argument that
        /// is not a BankQuestion changes nothing.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            BankQuestion dbBankQuestion = dbObj as BankQuestion;
            if (dbBankQuestion!=null)
            {
                mHasChildren = dbBankQuestion.HasChildren;
                mQuestionText = dbBankQuestion.QuestionText;
                SetParentID(dbBankQuestion.ParentID);
                mSortOrder = dbBankQuestion.SortOrder;
                mScore = dbBankQuestion.Score;
                mAreaOfStandardID = dbBankQuestion.AreaOfStandardID;
                mAreaOfStandardName = dbBankQuestion.AreaOfStandardName;
                mGuidance = dbBankQuestion.Guidance;
                mUsePredefinedResponse = dbBankQuestion.mUsePredefinedResponse;
                mYesResponseText = dbBankQuestion.mYesResponseText;
                mAllowEditYesResponseText = dbBankQuestion.mAllowEditYesResponseText;
                mNoResponseText = dbBankQuestion.mNoResponseText;
                mAllowEditNoResponseText = dbBankQuestion.mAllowEditNoResponseText;
                mRaiseNcOnNoResponse = dbBankQuestion.mRaiseNcOnNoResponse;
                mNoResponseNcSourceID = dbBankQuestion.mNoResponseNcSourceID;
                mNoResponseNcSourceDescription = dbBankQuestion.mNoResponseNcSourceDescription;
                mNoResponseNcSeverityID = dbBankQuestion.mNoResponseNcSeverityID;
                mNoResponseNcSeverityDescription = dbBankQuestion.mNoResponseNcSeverityDescription;
                mPartialResponseText = dbBankQuestion.mPartialResponseText;
                mAllowEditPartialResponseText = dbBankQuestion.mAllowEditPartialResponseText;
                mRaiseNcOnPartialResponse = dbBankQuestion.mRaiseNcOnPartialResponse;
                mPartialResponseNcSourceID = dbBankQuestion.mPartialResponseNcSourceID;
                mPartialResponseNcSourceDescription = dbBankQuestion.mPartialResponseNcSourceDescription;
                mPartialResponseNcSeverityID = dbBankQuestion.mPartialResponseNcSeverityID;
                mPartialResponseNcSeverityDescription = dbBankQuestion.mPartialResponseNcSeverityDescription;
				mIsCategory = dbBankQuestion.mIsCategory;
				mNoResponseNCRaiseAsOccInc = dbBankQuestion.NoResponseNCRaiseAsOccInc;
				mNoResponseNCAuditCategoryID = dbBankQuestion.NoResponseNCAuditCategoryID;
				mNoResponseNCRiskAssessmentID = dbBankQuestion.NoResponseNCRiskAssessmentID;
				mPartialResponseNCRaiseAsOccInc = dbBankQuestion.PartialResponseNCRaiseAsOccInc;
				mPartialResponseNCAuditCategoryID = dbBankQuestion.PartialResponseNCAuditCategoryID;
				mPartialResponseNCRiskAssessmentID = dbBankQuestion.PartialResponseNCRiskAssessmentID;
				mNoResponseSecondaryResponseRequired = dbBankQuestion.NoResponseSecondaryResponseRequired;
				mPartialResponseSecondaryResponseRequired = dbBankQuestion.PartialResponseSecondaryResponseRequired;
			}
        }

        /// <summary>
        /// Returns true in every case. The base class decides what this means for CopyValuesTo.
        /// </summary>
        protected override Boolean AlwaysCopyTo( BacchusBusinessBase dbObj )
		{
			return true;
		}
		#region Simple Validation

		/// <summary>
		/// Most rule keys start with the ID, so rules of different questions stay distinct; for
		/// example, ID 42 gives "42NoQuestionSpecified". QuestionText must not be null, because
		/// Trim is called on it here and again in GetParametersCollection.
		/// </summary>
		protected override void CheckSimpleRules()
		{
            //validate the question text
            BrokenRules.Assert(string.Format("{0}NoQuestionSpecified" , ID), "You must specify some text for this item", 
				"QuestionText", mQuestionText.Trim().Length == 0);

            //validate the question text length

            BrokenRules.Assert(string.Format("{0}QuestionLengthExceeded" , ID), $"The length of the QuestionText has exceeded the maximum length of {QuestionTextLength}",
				"QuestionText", (mQuestionText.Trim().Length > QuestionTextLength));

            //if the response type is predefined, the 
            //user must specify the respective responses
            //validate the yes/no/partial response text

            BrokenRules.Assert(string.Format("{0}YesResponseTextNotSpecified" , ID), Strings.GetResourceString("SYesResponseTextNotSpecified"), "YesResponseText",
                 !mIsCategory && mUsePredefinedResponse && String.IsNullOrEmpty(mYesResponseText));

            // The response-text rules apply only to non-category questions that use predefined
            // responses. An empty string and null both count as missing.
            BrokenRules.Assert(string.Format("{0}NoResponseTextNotSpecified" , ID), Strings.GetResourceString("SNoResponseTextNotSpecified"), "NoResponseText",
                 !mIsCategory && mUsePredefinedResponse && String.IsNullOrEmpty(mNoResponseText));
            
            BrokenRules.Assert(string.Format("{0}PartialResponseTextNotSpecified" , ID), Strings.GetResourceString("SPartialResponseTextNotSpecified"), "PartialResponseText",
                !mIsCategory && mUsePredefinedResponse && String.IsNullOrEmpty(mPartialResponseText));

            //if raising non conformity or observation upon No or Partial Response make sure that NCSource is specified (NCSeverity is optional)
			BrokenRules.Assert( string.Format( "{0}NoResponseSourceNotSpecified" , ID ) , Strings.GetResourceString( "SQuestionNCSourceNotSpecifiedForNoResponse" ) , "NoResponseNcSourceID" , 
				!mIsCategory && mUsePredefinedResponse && mRaiseNcOnNoResponse && mNoResponseNcSourceID == -1 );
			// A source ID of -1 means no source was chosen. The severity ID is never checked, so
			// it may stay -1.
			BrokenRules.Assert( string.Format( "{0}PartialResponseSourceNotSpecified" , ID ) , 
				Strings.GetResourceString( "SQuestionNCSourceNotSpecifiedForPartialResponse" ) , "PartialResponseNcSourceID" ,   
				!mIsCategory && mUsePredefinedResponse && mRaiseNcOnPartialResponse && mPartialResponseNcSourceID == -1 );

            //Validate lengths of response fields: make sure they do not exceed their maximum lengths
            BrokenRules.Assert(string.Format("{0}YesResponseTextLengthExceeded" , ID), string.Format(Strings.GetResourceString("SYesResponseTextLengthExceeded"), 200), 
                "YesResponseText",
                !String.IsNullOrEmpty(mYesResponseText) && mYesResponseText.Length > 200);
            // The yes text is limited to a fixed 200 characters. The no and partial texts use
            // QuestionTextLength (2000), and all three are measured without trimming.
            BrokenRules.Assert(string.Format("{0}NoResponseTextLengthExceeded" , ID), string.Format(Strings.GetResourceString("SNoResponseTextLengthExceeded"), QuestionTextLength),
                "NoResponseText",
                !String.IsNullOrEmpty(mNoResponseText) && mNoResponseText.Length > QuestionTextLength);
            BrokenRules.Assert(string.Format("{0}PartialResponseTextLengthExceeded" , ID), string.Format(Strings.GetResourceString("SPartialResponseTextLengthExceeded"), QuestionTextLength), 
                "PartialResponseText", 
                !String.IsNullOrEmpty(mPartialResponseText) && mPartialResponseText.Length > QuestionTextLength);

			// This key puts the ID at the end rather than the start. The Score setter already
			// refuses negative values, so only a fetched or copied value can break this rule.
			BrokenRules.Assert( string.Format( "AvailableScoreMustBePositive{0}" , ID ) , Strings.GetResourceString("SAvailableScoreMustBePositive") , "Score" , (mScore < 0) );

			// The base rules run last, after this type's own rules.
			base.CheckSimpleRules();
		}

        #endregion

        #region Assign Server Defaults

        /// <summary>
        /// A creator that is already loaded is kept. Only a value still at its -1 default is
        /// replaced with the current user's ID.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();

            base.AssignServerDefaults();
        }
        #endregion

        #region GetParametersCollection

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if(updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			ArrayList parms = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
				parms.Add( ConnectionFactory.GetParameter("@ID", ID, -1 , "Sql") );

			// The text is trimmed before it is stored, so leading and trailing spaces are never
			// saved, which matches the trimmed length check.
			parms.Add( ConnectionFactory.GetParameter("@QuestionText", mQuestionText.Trim(), string.Empty, "Sql"));
			parms.Add( ConnectionFactory.GetParameter("ParentID", ParentID, -1, "Sql"));
			parms.Add( ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql"));
			
			if(updateType == BusinessBaseUpdateType.Insert )
				parms.Add( ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1 , "Sql") );

			parms.Add( ConnectionFactory.GetParameter("@Score",mScore , -1, "Sql"));
			parms.Add( ConnectionFactory.GetParameter( "@AreaOfStandardID" , mAreaOfStandardID , -1 , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@Guidance" , mGuidance , string.Empty , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@UsePredefinedResponse" , mUsePredefinedResponse , null , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@YesResponseText" , mYesResponseText , string.Empty , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@AllowEditYesResponseText" , mAllowEditYesResponseText , null , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@NoResponseText" , mNoResponseText , string.Empty , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@AllowEditNoResponseText" , mAllowEditNoResponseText , null , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@RaiseNCOnNoResponse" , mRaiseNcOnNoResponse , null , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@NoResponseNCSourceID" , mNoResponseNcSourceID , -1 , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@NoResponseNCSeverityID" , mNoResponseNcSeverityID , -1 , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@PartialResponseText" , mPartialResponseText , string.Empty , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@AllowEditPartialResponseText" , mAllowEditPartialResponseText , null , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@RaiseNCOnPartialResponse" , mRaiseNcOnPartialResponse , null , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@PartialResponseNCSourceID" , mPartialResponseNcSourceID , -1 , "Sql" ) );
			parms.Add( ConnectionFactory.GetParameter( "@PartialResponseNCSeverityID" , mPartialResponseNcSeverityID , -1 , "Sql" ) );

			parms.Add( ConnectionFactory.GetParameter( "@IsCategory" , mIsCategory , null , "Sql" ) );
			parms.Add(ConnectionFactory.GetParameter("@NoResponseNCRaiseAsOccInc", NoResponseNCRaiseAsOccInc, false, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@NoResponseNCAuditCategoryID", NoResponseNCAuditCategoryID, -1, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@NoResponseNCRiskAssessmentID", NoResponseNCRiskAssessmentID, -1, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCRaiseAsOccInc", PartialResponseNCRaiseAsOccInc, false, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCAuditCategoryID", PartialResponseNCAuditCategoryID, -1, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@PartialResponseNCRiskAssessmentID", PartialResponseNCRiskAssessmentID, -1, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@NoResponseSecondaryResponseRequired", NoResponseSecondaryResponseRequired, false, "Sql"));
			parms.Add(ConnectionFactory.GetParameter("@PartialResponseSecondaryResponseRequired", PartialResponseSecondaryResponseRequired, false, "Sql"));

			return (IDataParameter[]) parms.ToArray( typeof( IDataParameter ) );
		}

		#endregion

		private string mQuestionText = "";
		/// <summary>
		/// Remains -1 until it is fetched, copied or set.
		/// </summary>
		private int mSortOrder = -1;
		private int mCreatedByPersonID = -1;
		/// <summary>
		/// Chooses between deleting child questions and promoting them in DoDeleteUpdate. It starts
		/// as true.
		/// </summary>
		private Boolean mDeleteChildren = true;
		private int mScore;

		private int mAreaOfStandardID = -1;
		private string mAreaOfStandardName = String.Empty;
		private string mGuidance = String.Empty;
		private bool mUsePredefinedResponse;
		
		private string mYesResponseText = String.Empty;
		private bool mAllowEditYesResponseText;
		private string mNoResponseText = String.Empty;
		private bool mAllowEditNoResponseText;
		private bool mRaiseNcOnNoResponse;
		private int mNoResponseNcSourceID = -1;
		private string mNoResponseNcSourceDescription = String.Empty;
		private int mNoResponseNcSeverityID = -1;
		private string mNoResponseNcSeverityDescription = String.Empty;

		private string mPartialResponseText = String.Empty;
		private bool mAllowEditPartialResponseText;
		private bool mRaiseNcOnPartialResponse;
		private int mPartialResponseNcSourceID = -1;
		private string mPartialResponseNcSourceDescription = String.Empty;
		private int mPartialResponseNcSeverityID = -1;
		private string mPartialResponseNcSeverityDescription = String.Empty;

		/// <summary>
		/// The limit for the question text and for the no and partial response texts, checked in
		/// CheckSimpleRules.
		/// </summary>
		private const Int32 QuestionTextLength = 2000;

		#region Properties

		/// <summary>
		/// The qustion text used by the instance
		/// </summary>
		[Visibility( VisibilityTargets.All )]
		public string QuestionText
		{
			get
			{
				return mQuestionText;
			}
            set
            {
                // There is no trimming, length check or null check here. Bad values are caught
                // only when CheckSimpleRules runs.
                if (value != mQuestionText)
                {
                    mQuestionText = value;
                    MarkDirtyNotify("QuestionText" , mQuestionText);
                }
            }
		}

		/// <summary>
		/// The person ID of the person who created the instance
		/// </summary>
		[Visibility( VisibilityTargets.All )]
		public Int32 CreatedByPersonID
		{
			// Read-only. It is filled by a fetch or by AssignServerDefaults, and it is sent only
			// on insert.
			get
			{
				return mCreatedByPersonID;
			}
		}

		/// <summary>
		/// The SortOrder which determines the order of sibling questions
		/// </summary>
		[Visibility( VisibilityTargets.All , Internal = true , Category = "SortOrder")]
        public int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                // Unlike the other setters, MarkDirtyNotify is called here without a property name
                // or value.
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    MarkDirtyNotify( );
                }
            }
        }

		/// <summary>
		/// Only marks the object deleted, and leaves mDeleteChildren unchanged. After an earlier
		/// DeletePromoteChildren call, the children are therefore still promoted.
		/// </summary>
		public void DeleteWithChildren()
		{
			SetDeleted();
		}

		public void DeletePromoteChildren()
		{
			// Both steps must happen before the save, because DoDeleteUpdate reads mDeleteChildren
			// when it runs.
			SetDeleted();
			mDeleteChildren = false;
		}

		private  Boolean mHasChildren = false;
		/// <summary>
		/// Set from the child count at fetch or from CopyValuesTo. Setting it does not mark the
		/// object dirty, and the value is not saved.
		/// </summary>
		public Boolean HasChildren
		{
			get
			{
				return mHasChildren;
			}
			set
			{
				lock( this )
				{
					mHasChildren = value;
				}
			}
		}

		[Visibility( VisibilityTargets.All )]
		public Int32 Score
		{
			get
			{
				return mScore;
			}
		    set
		    {
		        // Negative values are ignored without any error. For example, setting -5 leaves
		        // the previous score in place.
		        if (value != mScore && value>-1)
		        {
		            mScore = value;
		            MarkDirtyNotify("Score", mScore);
		        }
		    }
		}
        
        [Visibility(VisibilityTargets.All)]
		public Int32 AreaOfStandardID
		{
			get
			{
				return mAreaOfStandardID;
			}
			set
			{
				// Notifies under the name "AreaOfStandard", not under the property's own name.
				if( value != mAreaOfStandardID )
				{
					mAreaOfStandardID = value;
					MarkDirtyNotify( "AreaOfStandard" , mAreaOfStandardID );
				}
			}
		}
		
		[Visibility(VisibilityTargets.All)]
		public string AreaOfStandardName
		{
			get
			{
				return mAreaOfStandardName;
			}
			set
			{
				// Marks the object dirty, but this value is not among the saved parameters.
				if( value != mAreaOfStandardName )
				{
					mAreaOfStandardName = value;
					MarkDirtyNotify( "AreaOfStandardName" , mAreaOfStandardName );
				}
			}
		}
		
		[Visibility( VisibilityTargets.All )]
		public string Guidance
		{
			get
			{
				return mGuidance;
			}
			set
			{
				if( value != mGuidance )
				{
					mGuidance = value;
					MarkDirtyNotify( "Guidance" , mGuidance );
				}
			}
		}
		
		[Visibility(VisibilityTargets.All)]
		public bool UsePredefinedResponse
		{
			get
			{
				return mUsePredefinedResponse;
			}
			set
			{
				// The blank response texts are filled every time this flag changes, including when
				// it is turned off, and before this change is notified.
				if( value != mUsePredefinedResponse )
				{
					mUsePredefinedResponse = value;
					AssignDefaultQuestionResponses();
					MarkDirtyNotify( "UsePredefinedResponse" , mUsePredefinedResponse );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public string YesResponseText
		{
			get
			{
				return mYesResponseText;
			}
			set
			{
				if( value != mYesResponseText )
				{
					mYesResponseText = value;
					MarkDirtyNotify( "YesResponseText" , mYesResponseText );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public bool AllowEditYesResponseText
		{
			get
			{
				return mAllowEditYesResponseText;
			}
			set
			{
				if( value != mAllowEditYesResponseText )
				{
					mAllowEditYesResponseText = value;
					MarkDirtyNotify( "AllowEditYesResponseText" , mAllowEditYesResponseText );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public string NoResponseText
		{
			get
			{
				return mNoResponseText;
			}
			set
			{
				if( value != mNoResponseText )
				{
					mNoResponseText = value;
					MarkDirtyNotify( "NoResponseText" , mNoResponseText );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public bool AllowEditNoResponseText
		{
			get
			{
				return mAllowEditNoResponseText;
			}
			set
			{
				if( value != mAllowEditNoResponseText )
				{
					mAllowEditNoResponseText = value;
					MarkDirtyNotify( "AllowEditNoResponseText" , mAllowEditNoResponseText );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public bool RaiseNcOnNoResponse
		{
			get
			{
				return mRaiseNcOnNoResponse;
			}
			set
			{
				if( value != mRaiseNcOnNoResponse )
				{
					mRaiseNcOnNoResponse = value;
					MarkDirtyNotify( "RaiseNcOnNoResponse" , mRaiseNcOnNoResponse );
				}
			}
		}

		/// <summary>
		/// -1 means no source is set. Validation requires a real value when a no response raises a
		/// non-conformity.
		/// </summary>
		public Int32 NoResponseNcSourceID
		{
			get
			{
				return mNoResponseNcSourceID;
			}
			set
			{
				if( value != mNoResponseNcSourceID )
				{
					mNoResponseNcSourceID = value;
					MarkDirtyNotify( "NoResponseNcSourceID" , mNoResponseNcSourceID );
				}
			}
		}

		/// <summary>
		/// Read-only and refreshed only by a fetch or CopyValuesTo. Changing NoResponseNcSourceID
		/// does not update this text until then.
		/// </summary>
		[Visibility(VisibilityTargets.All)]
        [SystemKeyField( "NoResponseNcSourceID" )]
		public string NoResponseNcSourceDescription
		{
			get
			{
				return mNoResponseNcSourceDescription;
			}
		}

		/// <summary>
		/// -1 means no severity is set. No validation rule requires this value.
		/// </summary>
		public Int32 NoResponseNcSeverityID
		{
			get
			{
				return mNoResponseNcSeverityID;
			}
			set
			{
				if( value != mNoResponseNcSeverityID )
				{
					mNoResponseNcSeverityID = value;
					MarkDirtyNotify( "NoResponseNcSeverityID" , mNoResponseNcSeverityID );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
        [SystemKeyField( "NoResponseNcSeverityID" )]
		public string NoResponseNcSeverityDescription
		{
			get
			{
				return mNoResponseNcSeverityDescription;
			}
		}

		[Visibility(VisibilityTargets.All)]
		public string PartialResponseText
		{
			get
			{
				return mPartialResponseText;
			}
			set
			{
				if( value != mPartialResponseText )
				{
					mPartialResponseText = value;
					MarkDirtyNotify( "PartialResponseText" , mPartialResponseText );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public bool AllowEditPartialResponseText
		{
			get
			{
				return mAllowEditPartialResponseText;
			}
			set
			{
				if( value != mAllowEditPartialResponseText )
				{
					mAllowEditPartialResponseText = value;
					MarkDirtyNotify( "AllowEditPartialResponseText" , mAllowEditPartialResponseText );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public bool RaiseNcOnPartialResponse
		{
			get
			{
				return mRaiseNcOnPartialResponse;
			}
			set
			{
				if( value != mRaiseNcOnPartialResponse )
				{
					mRaiseNcOnPartialResponse = value;
					MarkDirtyNotify( "RaiseNcOnPartialResponse" , mRaiseNcOnPartialResponse );
				}
			}
		}

		/// <summary>
		/// -1 means no source is set. Validation requires a real value when a partial response
		/// raises a non-conformity.
		/// </summary>
		public Int32 PartialResponseNcSourceID
		{
			get
			{
				return mPartialResponseNcSourceID;
			}
			set
			{
				if( value != mPartialResponseNcSourceID )
				{
					mPartialResponseNcSourceID = value;
					MarkDirtyNotify( "PartialResponseNcSourceID" , mPartialResponseNcSourceID );
				}
			}
		}

		/// <summary>
		/// Like the no-response description, this does not follow a change to
		/// PartialResponseNcSourceID until the next fetch or copy.
		/// </summary>
		[Visibility(VisibilityTargets.All)]
        [SystemKeyField( "PartialResponseNcSourceID" )]
		public string PartialResponseNcSourceDescription
		{
			get
			{
				return mPartialResponseNcSourceDescription;
			}
		}

		public Int32 PartialResponseNcSeverityID
		{
			get
			{
				return mPartialResponseNcSeverityID;
			}
			set
			{
				if( value != mPartialResponseNcSeverityID )
				{
					mPartialResponseNcSeverityID = value;
					MarkDirtyNotify( "PartialResponseNcSeverityID" , mPartialResponseNcSeverityID );
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
        [SystemKeyField( "PartialResponseNcSeverityID" )]
		public string PartialResponseNcSeverityDescription
		{
			get
			{
				return mPartialResponseNcSeverityDescription;
			}
		}

		//for categories
		private bool mIsCategory = false;
		/// <summary>
		/// When true, every response-text and NC-source rule in CheckSimpleRules is skipped.
		/// </summary>
		public bool IsCategory
		{
			get
			{
				return mIsCategory;
			}
			set
			{
				if( value != mIsCategory )
				{
					mIsCategory = value;
					MarkDirtyNotify( "IsCategory" , mIsCategory );
				}
			}
		}

		protected bool mNoResponseNCRaiseAsOccInc = false;
		/// <summary>
		/// This setter and the five after it return early when the value is unchanged. Their
		/// defaults, false and -1, are the same defaults passed for them in
		/// GetParametersCollection.
		/// </summary>
		public bool NoResponseNCRaiseAsOccInc
		{
			get
			{
				return mNoResponseNCRaiseAsOccInc;
			}
			set
			{
				if( value == mNoResponseNCRaiseAsOccInc )
					return;

				mNoResponseNCRaiseAsOccInc = value;
				MarkDirtyNotify( "NoResponseNCRaiseAsOccInc" , mNoResponseNCRaiseAsOccInc );
			}
		}

		protected Int32 mNoResponseNCAuditCategoryID = -1;
		public Int32 NoResponseNCAuditCategoryID
		{
			get
			{
				return mNoResponseNCAuditCategoryID;
			}
			set
			{
				if( value == mNoResponseNCAuditCategoryID )
				{
					return;
				}

				mNoResponseNCAuditCategoryID = value;
				MarkDirtyNotify( "NoResponseNCAuditCategoryID" , mNoResponseNCAuditCategoryID );
			}
		}

		protected Int32 mNoResponseNCRiskAssessmentID = -1;
		public Int32 NoResponseNCRiskAssessmentID
		{
			get
			{
				return mNoResponseNCRiskAssessmentID;
			}
			set
			{
				if( value == mNoResponseNCRiskAssessmentID )
				{
					return;
				}

				mNoResponseNCRiskAssessmentID = value;
				MarkDirtyNotify( "NoResponseNCRiskAssessmentID" , mNoResponseNCRiskAssessmentID );
			}
		}

		protected bool mPartialResponseNCRaiseAsOccInc = false;
		public bool PartialResponseNCRaiseAsOccInc
		{
			get
			{
				return mPartialResponseNCRaiseAsOccInc;
			}
			set
			{
				if( value == mPartialResponseNCRaiseAsOccInc )
					return;

				mPartialResponseNCRaiseAsOccInc = value;
				MarkDirtyNotify( "PartialResponseNCRaiseAsOccInc" , PartialResponseNCRaiseAsOccInc );
			}
		}

		protected Int32 mPartialResponseNCAuditCategoryID = -1;
		public Int32 PartialResponseNCAuditCategoryID
		{
			get
			{
				return mPartialResponseNCAuditCategoryID;
			}
			set
			{
				if( value == mPartialResponseNCAuditCategoryID )
				{
					return;
				}

				mPartialResponseNCAuditCategoryID = value;
				MarkDirtyNotify( "PartialResponseNCAuditCategoryID" , mPartialResponseNCAuditCategoryID );
			}
		}

		protected Int32 mPartialResponseNCRiskAssessmentID = -1;
		public Int32 PartialResponseNCRiskAssessmentID
		{
			get
			{
				return mPartialResponseNCRiskAssessmentID;
			}
			set
			{
				if( value == mPartialResponseNCRiskAssessmentID )
				{
					return;
				}

				mPartialResponseNCRiskAssessmentID = value;
				MarkDirtyNotify( "PartialResponseNCRiskAssessmentID" , mPartialResponseNCRiskAssessmentID );
			}
		}

		protected bool mNoResponseSecondaryResponseRequired;
		public bool NoResponseSecondaryResponseRequired
		{
			get
			{
				return mNoResponseSecondaryResponseRequired;
			}
			set
			{
				if( value == mNoResponseSecondaryResponseRequired )
				{
					return;
				}

				mNoResponseSecondaryResponseRequired = value;
				MarkDirtyNotify( "NoResponseSecondaryResponseRequired" , mNoResponseSecondaryResponseRequired );
			}
		}

		protected bool mPartialResponseSecondaryResponseRequired;
		public bool PartialResponseSecondaryResponseRequired
		{
			get
			{
				return mPartialResponseSecondaryResponseRequired;
			}
			set
			{
				if( value == mPartialResponseSecondaryResponseRequired )
				{
					return;
				}

				mPartialResponseSecondaryResponseRequired = value;
				MarkDirtyNotify( "PartialResponseSecondaryResponseRequired" , mPartialResponseSecondaryResponseRequired );
			}
		}


		/// <summary>
		/// New objects start with an empty new collection. FetchChildren and
		/// LoadAreaOfStandardsCollection replace it, or set it to null.
		/// </summary>
		[CSLA.AutoObserve, CSLA.AutoDispose]
		protected BankQuestionAreaOfStandardsCollection mAreaOfStandardsCollection = BankQuestionAreaOfStandardsCollection.NewBankQuestionAreaOfStandardsCollection();
		/// <summary>
		/// True only after the collection has been read from the database.
		/// </summary>
		protected bool mAreaOfStandardsLoaded = false;

		[Visibility(VisibilityTargets.All)]
		public BankQuestionAreaOfStandardsCollection AreaOfStandardsCollection
		{
			get
			{
				return mAreaOfStandardsCollection;
			}
		}

		public bool AreaOfStandardsCollectionLoaded
		{
			get
			{
				return mAreaOfStandardsLoaded;
			}
		}
		#endregion

		#region Child Properties

		/// <summary>
		/// Returns the same collection field as AreaOfStandardsCollection.
		/// </summary>
		[Visibility(VisibilityTargets.All)]
		public BankQuestionAreaOfStandardsCollection BankQuestionAreaOfStandardsCollection
		{
			get
			{
				return mAreaOfStandardsCollection;
			}
		}

		#endregion

		/// <summary>
		/// Does nothing for new objects. Otherwise it replaces the current collection, discarding
		/// unsaved edits to it, and registers the new one with this question.
		/// </summary>
		public void LoadAreaOfStandardsCollection()
        {
            if (!IsNew)
            {
	        	mAreaOfStandardsCollection = BankQuestionAreaOfStandardsCollection.GetBankQuestionAreaOfStandardsCollection( this );
                mAreaOfStandardsCollection.Register(this);
	           mAreaOfStandardsLoaded = true;
            }
        }

		#region FriendlyName

		/// <summary>
		/// The ID as text is used as the display name.
		/// </summary>
		public override string FriendlyName
		{
			get
			{
				return ID.ToString();
			}
		}
		#endregion


		protected override SecurableObjectType ObjectType
		{
			get
			{
				return SecurableObjectType.BankQuestion;
			}
		}

        protected override ModuleKey Module
        {
            get
            {
                return ModuleKey.Audits;
            }
        }

        #region Concurrency Support On Move

        /// <summary>
        /// Set by AddMoveConcurrency, and read and then cleared by CheckConcurrency during the next
        /// save.
        /// </summary>
        private MoveConcurrency mMoveConcurrency;

        /// <summary>
        /// Only the first call takes effect. Later calls are ignored until CheckConcurrency clears
        /// the recorded move.
        /// </summary>
        public void AddMoveConcurrency(int ID , long version)
        {
            if (mMoveConcurrency==null)
            {
                mMoveConcurrency = new MoveConcurrency(ID , version);
            }
        }

        /// <summary>
        /// Marked serializable because it is held in a field of this serializable object.
        /// </summary>
        [Serializable]
        private class MoveConcurrency
        {
            public int mAffectedID = -1;
            public long mAffectedVersion = -1;

            public MoveConcurrency(int affectedQuestionID , long version)
            {
                mAffectedID = affectedQuestionID;
                mAffectedVersion = version;
            }
        }

        #endregion

        protected override void ReFetch()
		{
			// Reloads this object by its current ID through the base Fetch overload.
			Fetch( ID );
		}
    }
}
