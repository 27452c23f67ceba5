/*
 * Holds the escalation points of one escalation as a child collection that allows sorting and
 * finding. It is loaded through Session2 with the parent escalation's ID. It names the procedure
 * used to fetch by escalation ID and turns each row into an EscalationPoint.
 */
using System;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// Summary description for EscalationPointsCollection.
	/// </summary>
	[Serializable()]
	public class EscalationPointsCollection : BacchusBusinessCollectionBase2
    {
        #region Collection Accessors

        /// <summary>
        /// MarkAsChild means the collection is saved as part of its parent rather than on its own.
        /// </summary>
        private EscalationPointsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        /// <summary>
        /// Typed indexer that hides the base one; an item of another type yields null.
        /// </summary>
        public new EscalationPoint this[int index]
        {
            get
            {
                return this.List[index] as EscalationPoint;
            }
        }

        public void Add(EscalationPoint item)
        {
            AddItem(item);
        }

        /// <summary>
        /// The new point is added to the list before it is returned.
        /// </summary>
        public EscalationPoint AddNewEscalationPoint()
        {
            EscalationPoint item = EscalationPoint.NewEscalationPoint();
            this.Add(item);

            return item;
        }

        public void Remove(EscalationPoint item)
        {
            RemoveItem(item);
        }

        #endregion

        #region Factory Methods

        internal static EscalationPointsCollection NewEscalationPointsCollection()
        {
            return new EscalationPointsCollection();
        }

        /// <summary>
        /// Returns null if the session hands back a list of another type.
        /// </summary>
        internal static EscalationPointsCollection GetEscalationPointsCollection(EscalationBase parent)
        {
			return Session2.Instance().GetList(new DefaultCriteria(parent.ID,
	            typeof(EscalationPointsCollection))) as EscalationPointsCollection;
        }

        #endregion
        
        #region BusinessBase overrides

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return  EscalationPoint.GetEscalationPoint(reader);
        }


        #endregion

        #region Common

        protected override string FetchSprocName
        {
            get
            {
                return "SelectEscalationPointsByEscalationIDOnEscalationID";
            }
        }

        #endregion
	}
}
