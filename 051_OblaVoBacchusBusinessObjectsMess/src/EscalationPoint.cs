/*
 * Escalation points are child records of an escalation: each is marked as a child when built,
 * reads its scalar columns through EscalationPointBase, then loads its own recipient conditions.
 * Its message loads lazily: a fetch clears mMessage so the Message getter later reads it by
 * mMessageID, while a new point starts with a new, unsaved message. On save the message is updated
 * first and its ID copied into mMessageID before the point's own values are written, and the
 * conditions collection is saved as the child collection.
 */
using System;
using System.Security.Cryptography;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	///  Escalation point business object ( no child class )
	/// </summary>
	[Serializable()]
	public class EscalationPoint : EscalationPointBase, ISupportRecipientConditions
    {
        #region Fields

        protected EscalationPointMessage mMessage = EscalationPointMessage.NewEscalationPointMessage();
        private EscalationPointConditionsCollection mConditions = EscalationPointConditionsCollection.NewEscalationPointConditionsCollection();

        #endregion
        #region Private constructors

        /// <summary>
        /// Private constructor prevents creation of new instances
        /// </summary>
        private EscalationPoint()
        {
            // Child marking, registration and client defaults run for every instance, whether
            // created new or built from a reader.
            MarkAsChild();    
            RegisterToObjects();
            AssignClientDefaults();
        }

        #endregion

        #region Properties

        public Escalation ParentEscalation
        {
            // Gives null when the owning collection's parent is not an Escalation.
            get { return ParentCollection.Parent as Escalation; }
        }
        
        #region Message

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
		public virtual EscalationPointMessage Message
		{
			get
			{
				// After a fetch mMessage is null, so the first read loads the message by
				// mMessageID and keeps it; later reads return that same object.
				if (mMessage == null)
				{
					mMessage = EscalationPointMessage.GetEscalationPointMessage(mMessageID);
				}

                return mMessage;
			} //  end of method Get Message
		} //  end of property Message

        #endregion
        #endregion  

        #region Security

        protected override void ApplySecurity()
        {
            base.ApplySecurity();
			mCanView = true;
        }

        #endregion  //  end of Security region

        #region DataAccess

        protected override void Fetch(SafeDataReader reader)
        {
            // The base reads the columns first, so the ID is set before the conditions collection
            // is fetched for this point.
            base.Fetch(reader);

            mConditions = EscalationPointConditionsCollection.GetEscalationPointConditionsCollection(this);
            //Fetch detail
            if (mCanView)
                FetchChildren();
        }

        protected void FetchChildren()
        {
            mMessage = null;
        }

        #endregion  //  end of DataAccess region

        #region Update

        protected override void DoUpdateThis(UpdateEventArgs args)
        {
            // Saving the message first lets the point row store the message's ID; if the message
            // was never loaded, mMessageID keeps its fetched value.
            if (mMessage != null)
            {
                mMessage.Update(this, args);
                mMessageID = mMessage.ID;
            }
            base.DoUpdateThis(args);
        }

        protected override void DoUpdateChildCollections( UpdateEventArgs args )
        {
			mConditions.Update( this, args );
        }
        
        #endregion //  end of Update region

        #region Abstract override

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds the point with the same ID in the given escalation's Points; any other parent
            // type gives null.
            if (parentServerObject is Escalation)
            {
                if (parentServerObject != null)
                {
                    return (parentServerObject as Escalation).Points.ItemByID(ID);
                }
                else
                    return null;
            }
            else
                return null;
        }

        #endregion

        #region Factory Methods

		static public EscalationPoint NewEscalationPoint()
		{
			return new EscalationPoint();
		} //  end of factory method NewEscalationPoint

		static public BacchusBusinessBase2 GetEscalationPoint( SafeDataReader reader )
		{
			EscalationPoint escalationPoint = new EscalationPoint( );

			escalationPoint.Fetch( reader );

			return escalationPoint;
		} //  end of factory method GetEscalationPoint

        #endregion  //  end of Factory Methods

        #region Common methods

        /// <summary>
        /// Copy all fileds except Primary Key value from argument.
        /// </summary>
        /// <param name="dbObj">Source object to copy its fields from.</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            EscalationPointBase source = dbObj as EscalationPointBase;

            if (source != null)
            {
                // Copies the same four values as the base; Condition and the ID are left as they
                // are.
                mLifeTime = source.LifeTime;
                mLifeTimeActive = source.LifeTimeActive;
                mMessageID = source.MessageID;
                mCountThreshold = source.CountThreshold;
            }
        }
        #endregion
        #region Properties
        public MessageConditionBaseCollection Conditions
        {
            get
            {
                return mConditions;
            }
        }

        public short AssocModule
        {
            get
            {
                // Reading this triggers the lazy Message load.
                return Message.AssocModule;
            }
        }

        /// <summary>
        /// Points are secured as a MessageSetting in the Admin module, not under the escalation's
        /// own module.
        /// </summary>
        protected override SecurableObjectType ObjectType { get { return SecurableObjectType.MessageSetting; } }
        protected override ModuleKey Module { get { return ModuleKey.Admin; } }
        #endregion
    }  //  end of EscalationPoint
}
