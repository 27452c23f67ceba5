/*
 * Base class for a message condition. It owns a MessageSettingCondition holding the name, priority
 * and condition tree, plus a recipient list that each subclass supplies. Instances are always
 * child objects. Fetch fills the condition data first, takes the ID from it and then reads the row
 * version. Saving passes the serialized condition, priority and name, and child updates save the
 * recipient list with this condition as its parent. Property setters write through to the
 * MessageSettingCondition and mark the object dirty only when the value changes.
 */
using System;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Messaging.Common;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// Summary description for MessageCondition.
	/// </summary>
	[Serializable()]
    public abstract class MessageConditionBase : BacchusBusinessBase2, ISupportRecipients ,ISupportRootCondition
	{
        #region Factory Methods

        /// <summary>
        /// Marks the object as a child, so it is saved through its owning collection.
        /// </summary>
        protected MessageConditionBase()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the child mark is set before the ID.
        /// </summary>
        protected MessageConditionBase(int id) : this ()
        {
            SetID(id);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Left empty, so refetching does nothing.
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// The ID comes from the loaded condition data, so mMessageCondition.Fetch must run before
        /// SetID. Eight bytes of the Version column are copied into VersionString, starting at
        /// offset 0.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            mMessageCondition.Fetch(reader);
            SetID(mMessageCondition.ID);
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            AfterFetch();
            RegisterToObjects();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {             
                ArrayList al = new ArrayList();
                if(updateType == BusinessBaseUpdateType.Modify)
                    al.Add(ConnectionFactory.GetParameter("@ID" , ID));

                al.Add(ConnectionFactory.GetParameter("@Condition" , ConditionUtils.SerializeCondition(mMessageCondition.RootCondition)));
                al.Add(ConnectionFactory.GetParameter("@Priority" , mMessageCondition.Priority));
                al.Add(ConnectionFactory.GetParameter("@Name" , mMessageCondition.Name));
               
                IDataParameter[] parameters = (IDataParameter[])al.ToArray(typeof(IDataParameter));
                return parameters;
            }
            return base.GetParametersCollection (updateType);
        }

        /// <summary>
        /// Finds this condition by ID among the parent's Conditions, reached through
        /// ISupportRecipientConditions; with no parent the result is null.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as ISupportRecipientConditions).Conditions.ItemByID(ID);
            }

            return null;
        }

        /// <summary>
        /// Saves the recipients with this condition passed as their parent, using the list that
        /// GetRecipientList returns.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            GetRecipientList().Update(this, args);
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Set by subclasses; EscalationPointCondition fills it during fetch or creates it on first
        /// access.
        /// </summary>
        protected RecipientBOList mRecipients;
        protected abstract RecipientBOList GetRecipientList();

        [VisibilityAttribute(VisibilityTargets.All), Traverse]
        public Conjunction RootCondition { get { return mMessageCondition.RootCondition; } }

        [OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.All)]
        public RecipientBOList Recipients
        {
            get { return GetRecipientList(); }
        }

        /// <summary>
        /// Explicit interface member that forwards to the public Recipients property.
        /// </summary>
        RecipientBOList ISupportRecipients.Recipients
        {
            get
            {
                return this.Recipients;
            }
        }

        /// <summary>
        /// Holds the name, priority, condition tree and ID loaded by Fetch. Priority, Name and
        /// RootCondition all read it directly.
        /// </summary>
        protected MessageSettingCondition mMessageCondition = new MessageSettingCondition();
        

        /// <summary>
        /// An equal value leaves the object clean; a change is written into mMessageCondition and
        /// reported with MarkDirtyNotify.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.All)]
        public int Priority
        {
            get { return mMessageCondition.Priority; }
            set
            {
                if (mMessageCondition.Priority != value)
                {
                    mMessageCondition.Priority = value;
                    MarkDirtyNotify("Priority", mMessageCondition.Priority);
                }
            }
        }

        /// <summary>
        /// Strings are compared by value, so assigning an equal string does not mark the object
        /// dirty.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.All)]
        public string Name
        {
            get { return mMessageCondition.Name; }
            set
            {
                if (mMessageCondition.Name != value)
                {
                    mMessageCondition.Name = value;
                    MarkDirtyNotify("Name", mMessageCondition.Name);
                }
            }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Data flows from dbObj into this object: this object's condition is replaced with a new
        /// MessageSettingCondition built from dbObj's. If dbObj is not a MessageConditionBase,
        /// nothing changes.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            MessageConditionBase mc = dbObj as MessageConditionBase;
            
            if(mc != null)
            {
                this.mMessageCondition = new MessageSettingCondition(mc.mMessageCondition);
            }
        }

        #endregion
    }
}
