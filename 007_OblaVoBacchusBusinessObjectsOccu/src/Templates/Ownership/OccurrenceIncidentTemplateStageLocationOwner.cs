/*
 * Editable object, marked as a child, that assigns an owner person to one stage of an occurrence
 * incident template and carries the owners of that stage's actions. It is created new from stage
 * details or loaded from a reader by column name. Action owners are then appended one reader row
 * at a time through FetchAction. When saved, it sends its own parameters, and
 * DoUpdateChildCollections saves ActionOwners before the base child update. GetServerObject looks
 * up the matching stage by ID in the parent ownership's Stages.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership {
	/// <summary>
	/// Editable root object.
	/// </summary>
	[Serializable]
	public class OccurrenceIncidentTemplateStageLocationOwner : BacchusBusinessBase<OccurrenceIncidentTemplateStageLocationOwner>
    {
		#region Business Methods

	    /// <summary>
	    /// Starts as an empty list, so ActionOwners is never null. InitialiseActionOwners swaps in
	    /// a new one.
	    /// </summary>
	    private OccurrenceIncidentTemplateStageLocationActionOwnersCollection mActionOwners = OccurrenceIncidentTemplateStageLocationActionOwnersCollection.NewOccurrenceIncidentTemplateStageLocationActionOwnersCollection();
	    private int mStageID =-1;

        private string mStageName = string.Empty;

        private int mStageTypeID = -1;

        private int mOwnerPersonID = -1;

        /// <summary>
        /// Each instance is marked as a child and given a new ID before any fields are set.
        /// </summary>
        private OccurrenceIncidentTemplateStageLocationOwner()
        {
            MarkAsChild();
            SetID(NewID);
        }

        protected override void ReFetch()
        {
        }
        #region Properties

        public OccurrenceIncidentTemplateStageLocationActionOwnersCollection ActionOwners
        {
            get { return mActionOwners; }
        }

        /// <summary>
        /// The factory assigns StageID through this setter, so a new object with stage 5 raises a
        /// change for "StageID", while stage -1 raises nothing.
        /// </summary>
        public int StageID
        {
            get { return mStageID; }
            set
            {
                if (mStageID != value)
                {
                    mStageID = value;
                    PropertyHasChanged("StageID");
                }
            }
        }

        public int StageTypeID
        {
            get { return mStageTypeID; }
        }

        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set
            {
                if (mOwnerPersonID != value)
                {
                    mOwnerPersonID = value;
                    PropertyHasChanged("OwnerPersonID");
                }
            }
        }

        public string StageName
        {
            get { return mStageName; }
        }

        #endregion


        /// <summary>
        /// StageID goes through the property, but name and type are written straight to their
        /// fields without change notifications.
        /// </summary>
        public static OccurrenceIncidentTemplateStageLocationOwner NewOccurrenceIncidentTemplateStageLocationOwner(int stageID, int stageTypeID, string stageName)
        {
            var retval = new OccurrenceIncidentTemplateStageLocationOwner { StageID = stageID, mStageName = stageName, mStageTypeID = stageTypeID };


            return retval;
        }
        /// <summary>
        /// Delete uses the base parameters. Modify sends ID and PersonID. Insert sends
        /// TemplateOwnerID from the parent, StageID and PersonID. The owner is sent as "PersonID",
        /// not "OwnerPersonID".
        /// </summary>
        protected override Collection<System.Data.IDataParameter> GetParametersCollection(Core.BusinessBaseUpdateType updateType)
        {
            if (updateType == Core.BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                Collection<System.Data.IDataParameter> retval = new Collection<System.Data.IDataParameter>();
                if (updateType == Core.BusinessBaseUpdateType.Modify)
                {
                    retval.Add(ConnectionFactory.GetParameter("ID", ID, -1));
                } if (updateType == Core.BusinessBaseUpdateType.Insert)
                {
                    retval.Add(ConnectionFactory.GetParameter("TemplateOwnerID", ParentID, -1));
                    retval.Add(ConnectionFactory.GetParameter("StageID", mStageID, -1));

                }
                retval.Add(ConnectionFactory.GetParameter("PersonID", mOwnerPersonID, -1));

                return retval;
            }
        }

        /// <summary>
        /// The parent is cast directly: a null parent gives null, and a parent of another type
        /// throws InvalidCastException.
        /// </summary>
        protected override OccurrenceIncidentTemplateStageLocationOwner GetServerObject(Core.IBacchusGenericBusinessBase parentServerObject)
        {
            var parent = (OccurrenceIncidentTemplateOwnership)parentServerObject;
            if (parent != null)
                return parent.Stages.ItemByID(ID);
            
            return null;
        }
        #endregion

        #region Factory Methods

        

        private static OccurrenceIncidentTemplateStageLocationOwner NewOccurrenceIncidentTemplateStageLocationOwner()
        {
            OccurrenceIncidentTemplateStageLocationOwner retval = new OccurrenceIncidentTemplateStageLocationOwner();
            return retval;
        }


        internal static OccurrenceIncidentTemplateStageLocationOwner GetOccurrenceIncidentTemplateStageLocationOwner(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateStageLocationOwner obj = NewOccurrenceIncidentTemplateStageLocationOwner();
            obj.Fetch(reader, true);
            return obj;
        }

        /// <summary>
        /// The stage name comes from the "StageTypeName" column, and the owner from "PersonID".
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            mStageID = reader.GetInt32("StageID");
            mStageName= reader.GetString("StageTypeName");
            mStageTypeID = reader.GetInt32("StageTypeID");
            mOwnerPersonID = reader.GetInt32("PersonID");
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// MarkOld runs before the base hook, so a fetched stage is treated as existing rather than
        /// new when saved.
        /// </summary>
        protected override void AfterFetch()
        {
            mCanView = true;
            MarkOld();
            base.AfterFetch();
        }

        /// <summary>
        /// Action owners are saved first, as children of this stage, so their inserts can use this
        /// object's ID as TemplateStageOwnerID.
        /// </summary>
        protected override void DoUpdateChildCollections(Core.UpdateEventArgs args)
        {
            mActionOwners.Update(this, args);
            base.DoUpdateChildCollections(args);
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Drops every action owner already held, including ones added by FetchAction, then calls
        /// RegisterAndSubscribe.
        /// </summary>
        public void InitialiseActionOwners()
        {
            mActionOwners = OccurrenceIncidentTemplateStageLocationActionOwnersCollection.NewOccurrenceIncidentTemplateStageLocationActionOwnersCollection();
            RegisterAndSubscribe();
        }

        /// <summary>
        /// Turns the reader's current row into one action owner and appends it. The caller is
        /// responsible for advancing the reader.
        /// </summary>
        public void FetchAction(SafeDataReader reader)
        {
            mActionOwners.Add(OccurrenceIncidentTemplateStageLocationActionOwner.GetOccurrenceIncidentTemplateStageLocationActionOwner(reader));
        }

        #endregion
    }
}
