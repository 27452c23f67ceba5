using System;
using System.Data;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	///  Escalation point base object class
	/// </summary>
	[Serializable()]
	public abstract class EscalationPointBase : BacchusAuditableNonCacheableBase
    {
        #region Fields

        protected OblaVo.Filters.Conditions.Condition mCondition;  //  end of private field Condition
        /// <summary>
        /// -1 marks a value not yet set; new points keep it until assigned or fetched.
        /// </summary>
        protected int mLifeTime = -1;  //  end of private field LifeTime
        protected bool mLifeTimeActive;  //  end of private field LifeTimeActive
        /// <summary>
        /// -1 means no message has been linked; DoUpdateThis in EscalationPoint replaces it with
        /// the saved message's ID.
        /// </summary>
        protected int mMessageID = -1;  //  end of private field MessageID
        protected int mCountThreshold = -1;  //  end of private field CountThreshold

        #endregion  //  end of definition of private fields.

        #region Properties

        #region Condition

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.AuditLogCustomComparison(typeof(OblaVo.Bacchus.BusinessObjects.CommonTypes.ConditionComparer))]
		public virtual OblaVo.Filters.Conditions.Condition Condition
		{
			get
			{
                return mCondition;
			} //  end of method Get Condition
			set
			{
                // Compares by reference, so an equal condition given as another object still marks
                // the point dirty.
                if (value != mCondition)
                {
					mCondition = value;
					MarkDirtyNotify("Condition",mCondition);
				}
			} //  end of method Set Condition
		} //  end of property Condition

        #endregion

        #region LifeTime

		public virtual int LifeTime
		{
			get
			{
                return mLifeTime;
			} //  end of method Get LifeTime
			set
			{
                if (value != mLifeTime)
                {
					mLifeTime = value;
					MarkDirtyNotify("LifeTime",mLifeTime);
				}
			} //  end of method Set LifeTime
		} //  end of property LifeTime

        #endregion

        #region LifeTimeActive

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
		public virtual bool LifeTimeActive
		{
			get
			{
                return mLifeTimeActive;
			} //  end of method Get LifeTimeActive
			set
			{
                if (value != mLifeTimeActive)
                {
					mLifeTimeActive = value;
					MarkDirtyNotify("LifeTimeActive",mLifeTimeActive);
				}
			} //  end of method Set LifeTimeActive
		} //  end of property LifeTimeActive

        #endregion

        #region MessageID

		public virtual int MessageID
		{
			get
			{
                return mMessageID;
			} //  end of method Get MessageID
			set
			{
                if (value != mMessageID)
                {
					mMessageID = value;
					MarkDirtyNotify("MessageID",mMessageID);
				}
			} //  end of method Set MessageID
		} //  end of property MessageID

        #endregion

        #region CountThreshold

		public virtual int CountThreshold
		{
			get
			{
                return mCountThreshold;
			} //  end of method Get CountThreshold
			set
			{
                if (value != mCountThreshold)
                {
					mCountThreshold = value;
					MarkDirtyNotify("CountThreshold",mCountThreshold);
				}
			} //  end of method Set CountThreshold
		} //  end of property CountThreshold

        #endregion

        #endregion  //  end of definition of Properties

        #region DataAccess

        /// <summary>
        /// Always reads by column name; there is no positional read for points.
        /// </summary>
        protected virtual void Fetch(SafeDataReader reader)
        {
            FetchViaColumnNames(reader);
            AfterFetch();
        }

        protected virtual void FetchViaColumnNames( SafeDataReader reader )
        {
            SetID( reader.GetInt32( "ID" ) );
            // The parent link comes from the EscalationID column and is written back from ParentID
            // on save.
            SetParentID( reader.GetInt32("EscalationID") );
            mCondition = ConditionUtils.DeserializeCondition( reader.GetString( "Condition" ) );
            mLifeTime = reader.GetInt32( "LifeTime" );
            mLifeTimeActive = reader.GetBoolean( "LifeTimeActive" );
            mMessageID = reader.GetInt32( "MessageID" );
            mCountThreshold = reader.GetInt32( "CountThreshold" );
			// Copies 8 bytes of the row version into VersionString; the buffer must hold at least
			// 8 bytes.
			reader.GetBytes( "Version", 0, VersionString, 0, 8 );
        }

        /// <summary>
        /// Does nothing, so a point cannot reload itself; it is reloaded only through its parent
        /// rule.
        /// </summary>
        protected override void ReFetch()
        {
            //not used
        }

        #endregion  //  end of DataAccess region

        #region Update

        #region GetParameters stuff

        protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList @params = new ArrayList();

            // On insert the ID is sent as NothingOnInsert so the database assigns it.
            if (updateType == BusinessBaseUpdateType.Modify)
                @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@ID", ID ) );
			else // updateType == BusinessUpdateType.Insert
                @params.Add(  Bacchus.DataAccess.ConnectionFactory.GetParameter( "@ID", StoredProcedureSession.NothingOnInsert ) );
            
            // ParentID must already hold the saved rule's ID, so the rule has to be inserted
            // before its points.
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@EscalationID", ParentID ) );
            // Only the condition uses NothingOnDbUpdate; the numeric fields are always sent,
            // including -1.
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("@Condition", ConditionUtils.SerializeCondition(mCondition), StoredProcedureSession.NothingOnDbUpdate));
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@LifeTime", mLifeTime ) );
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@LifeTimeActive", mLifeTimeActive ) );
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@MessageID", mMessageID ) );
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@CountThreshold", mCountThreshold ) );
            return  (IDataParameter[])@params.ToArray(typeof(IDataParameter) );
        } 

		#endregion  //  end of GetParameters stuff

        /// <summary>
        /// Copy all fileds except Primary Key value from argument.
        /// </summary>
        /// <param name="dbObj">Source object to copy its fields from.</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies lifetime, message and threshold only; the condition is not copied, and a
            // source of another type changes nothing.
            EscalationPointBase source = dbObj as EscalationPointBase;

            if (source != null)
            {
                mLifeTime = source.LifeTime;
                mLifeTimeActive = source.LifeTimeActive;
                mMessageID = source.MessageID;
                mCountThreshold = source.CountThreshold;
            }
        }
        #endregion  //  end of Update region

    }  //  end of EscalationPointBase
}
