/*
 * Root-level list of escalations, loaded all at once or page by page through Session2 with an
 * optional search condition. The overrides here give the base class its select fields, its per-row
 * objects, new empty lists and a fetch context. Each of them delegates to Escalation or to this
 * class's own factory.
 */
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using System;
using OblaVo.Bacchus.DataAccess;
namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// Summary description for EscalationsList.
	/// </summary>
	[Serializable()]
	public class EscalationsList : BacchusRootCollectionBase2
	{
        #region Collection Accessors

        private EscalationsList() { }


        /// <summary>
        /// Typed indexer; an item of another type yields null.
        /// </summary>
        public new Escalation this[int index]
        {
            get
            {
                return List[index] as Escalation;
            }
        }

        public void Add(Escalation escalation)
        {
            base.Add(escalation);
        }

        public void Remove(Escalation escalation)
        {
            base.Remove(escalation);
        }

        public bool Contains(Escalation type)
        {
            return base.Contains(type);
        }
        #endregion

        #region Factory Methods

        public static EscalationsList NewEscalationsList()
        {
			EscalationsList list = new EscalationsList();
			return list;
        }

		/// <summary>
		/// Passing null requests the list with no search condition.
		/// </summary>
		public static EscalationsList GetEscalationsList()
        {
			return GetEscalationsList(null);
        }

        /// <summary>
        /// Returns null if the session returns a list of another type.
        /// </summary>
        public static EscalationsList GetEscalationsList(Condition searchCondition)
		{
            return  Session2.Instance().GetList(new DefaultCriteria(searchCondition,
                typeof(EscalationsList))) as EscalationsList;
		}
        
        /// <summary>
        /// Starts a paged load through Session2 using the same kind of criteria as
        /// GetEscalationsList. The returned IAsyncResult is passed to EndPageEscalationsList to
        /// complete the call.
        /// </summary>
        public static IAsyncResult BeginPageEscalationsList(Condition condition, ListPagedCallback listPaged,
            AsyncCallback completed, object state)
        {
            return Session2.Instance().BeginPageList(new DefaultCriteria(condition,
                typeof(EscalationsList)), listPaged, completed, state);
        }

        public static void EndPageEscalationsList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }
		
        #endregion

        #region BusinessBase overrides

        

        protected override FieldCollection GetSelectFields()
        {
            return Escalation.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
            return Escalation.GetEscalation(reader);
		}
		
        /// <summary>
        /// Lets the base create an empty list of this exact type.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewEscalationsList();
        }

        /// <summary>
        /// Context name that the base uses when fetching.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "Escalation";
        }

        #endregion


	}
}
