/*
 * Holds the conditions belonging to one escalation point. Loading goes through Session2 with the
 * escalation point's ID as criteria. The collection supplies the name of the fetch procedure and
 * builds each row's condition through PopulateChildObject, and that condition loads its own
 * recipients.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// Summary description for MessageConditionsCollection.
	/// </summary>
	[Serializable()]
	public class EscalationPointConditionsCollection : MessageConditionBaseCollection
    {
        #region Factory Methods

        private EscalationPointConditionsCollection() { }


        /// <summary>
        /// Backs the base class's indexer; an item that is not an EscalationPointCondition comes
        /// back as null.
        /// </summary>
        protected override MessageConditionBase GetMessageCondition(int index)
        {
            return this.List[index] as EscalationPointCondition;
        }

        public void Add(EscalationPointCondition item)
        {
            AddItem(item);
        }

        /// <summary>
        /// Creates the condition with a new Session2 ID and adds it before returning it, so the
        /// caller gets an item that is already in the list.
        /// </summary>
        public override MessageConditionBase AddNewMessageCondition()
        {
            EscalationPointCondition condition = EscalationPointCondition.NewEscalationPointMessageCondition();
            Add(condition);
            return condition;
        }

        public void Remove(EscalationPointCondition item)
        {
            RemoveItem(item);
        }


        internal static EscalationPointConditionsCollection NewEscalationPointConditionsCollection()
        {
            return new EscalationPointConditionsCollection();
        }

        /// <summary>
        /// The result is null if the session returns a list of another type.
        /// </summary>
        internal static EscalationPointConditionsCollection GetEscalationPointConditionsCollection(EscalationPoint parent)
        {
            return Session2.Instance().GetList(new DefaultCriteria(parent.ID,
               typeof(EscalationPointConditionsCollection))) as EscalationPointConditionsCollection;
        }

        #endregion

        #region BusinessBase overrides

        /// <summary>
        /// Each row becomes a condition, and its Fetch also loads that condition's recipients.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return EscalationPointCondition.GetEscalationPointMessageCondition(reader);
        }

        #endregion

        #region Common

        protected override string FetchSprocName
        {
            get
            {
                return "SelectEscalationPointConditionByEscalationPointID";
            }
        }

        #endregion
	}
}
