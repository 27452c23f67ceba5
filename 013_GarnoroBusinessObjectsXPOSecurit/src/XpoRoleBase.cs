/*
 * Base class for XPO security roles. A subclass supplies the base filter through GetCriteria, and
 * an optional conditional translator adds a condition that is joined to it. Criteria builds this
 * combined filter on first read and caches it. UpdateDataLayer stores the data layer, passes it on
 * to the translator, and then calls the OnDataLayerUpdated hook that subclasses can override.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;

namespace Garnoro.BusinessObjects.XPO.Security
{
	/// <summary>
	/// Defines base class for xpo security roles.
	/// </summary>
	public abstract class XpoRoleBase<T> : IRoleBase<T>, IDataLayerSupport where T : IConditionalTranslator
	{
		#region Fields

		private CriteriaOperator mCriteriaOperator;

		#endregion

		#region .ctor

		protected abstract CriteriaOperator GetCriteria();

		protected XpoRoleBase(T conditionalTranslator)
		{
			ConditionalTranslator = conditionalTranslator;
		}

		#endregion

		#region Private Methods

		private CriteriaOperator GetCriteriaInternal()
		{
			CriteriaOperator criteria = GetCriteria();
			// When there is no translator, or it has no StateDefinition, only the subclass filter
			// is used.
			if (!IsConditional) return criteria;

			CriteriaOperator conditCriteria = ConditionalTranslator.GetConditionalCriteira();
			// When both parts exist they are joined with And. When only one exists, that one
			// is returned.
			if (criteria != null && conditCriteria != null)
			{
				return new GroupOperator(GroupOperatorType.And, new[] {criteria, conditCriteria});
			}

			return conditCriteria ?? criteria;
		}

		#endregion

		#region IDataLayerSupport Members

		public void UpdateDataLayer(IDataLayer dataLayer)
		{
			DataLayer = dataLayer;

			UpdateConditonalTranslatorDataLayer(dataLayer);

			OnDataLayerUpdated();
		}

		public virtual void OnDataLayerUpdated()
		{
		}

		private void UpdateConditonalTranslatorDataLayer(IDataLayer dataLayer)
		{
			if (ConditionalTranslator != null) ConditionalTranslator.UpdateDataLayer(dataLayer);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Built on first read and then cached, so a later change to the translator or the data
		/// layer does not rebuild the filter.
		/// </summary>
		public CriteriaOperator Criteria { get { return mCriteriaOperator ?? (mCriteriaOperator = GetCriteriaInternal()); } }
		public bool IsConditional { get { return ConditionalTranslator != null && ConditionalTranslator.StateDefinition != null; } }
		public bool IsPermissionValid { get { return Permission != null; } }
		public IPermission Permission { get; protected set; }
		public IDataLayer DataLayer { get; private set; }
		public T ConditionalTranslator { get; protected set; }

		#endregion
	}
}
