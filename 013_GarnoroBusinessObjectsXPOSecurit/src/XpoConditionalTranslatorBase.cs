/*
 * Turns a permission's state definition into an XPO filter criterion for conditional security. The
 * constructor parses the definition text and keeps the lookup helper. GetConditionalCriteira hands
 * off to the derived class's GetCriteria only when at least one match condition exists, and
 * derived classes read condition values through GetMatchConditionID. UpdateDataLayer passes a new
 * data layer on to the lookup helper before the OnDataLayerUpdated hook runs.
 */
namespace Garnoro.BusinessObjects.XPO.Security
{
    using System.Linq;

    using DevExpress.Data.Filtering;
    using DevExpress.Xpo;

    using OblaVo.Bacchus.BusinessObjects.Security;

    public abstract class XpoConditionalTranslatorBase<T> : IConditionalTranslator, IDataLayerSupport
        where T : IConditionalLookup
    {
        private IDataLayer mDataLayer;

        protected abstract CriteriaOperator GetCriteria();

        protected XpoConditionalTranslatorBase(string stateDefinition, T conditionalLookupHelper)
        {
            this.LookupHelper = conditionalLookupHelper;
            this.TrySetStateDef(stateDefinition);
        }

        private void TrySetStateDef(string stateDefinition)
        {
            // An empty or unparsable definition leaves StateDefinition null, so
            // GetConditionalCriteira returns null and no condition is applied.
            if (string.IsNullOrEmpty(stateDefinition))
                return;
            try 
            {
                this.StateDefinition = new DynamicStateDefinition(stateDefinition);
            }
            catch {}
        }

        public void UpdateDataLayer(IDataLayer dataLayer)
        {
            this.mDataLayer = dataLayer;
            if (this.LookupHelper != null)
                this.LookupHelper.UpdateDataLayer(dataLayer);
            this.OnDataLayerUpdated();
        }

        public virtual void OnDataLayerUpdated() { }

        public CriteriaOperator GetConditionalCriteira()
        {
            return this.StateDefinition != null && this.StateDefinition.MatchConditions.Any()? this.GetCriteria(): null;
        }

        public DynamicStateDefinition StateDefinition { get; private set; }

        /// <summary>
        /// An always-false operand, for a rule that can match nothing, such as one on the user's
        /// department when that department is not in the lookup.
        /// </summary>
        protected static CriteriaOperator NothingMatches
        {
            // A new constant comparison of 1 with 0 is built on each read.
            get { return new BinaryOperator(new OperandValue(1), new OperandValue(0), BinaryOperatorType.Equal); }
        }

        /// <summary>
        /// Finds the first condition on the property and reads its value as an integer. For
        /// example, a value of "42" gives 42, while "abc", a missing property or no definition at
        /// all gives null.
        /// </summary>
        protected int? GetMatchConditionID(string propertyName)
        {
            if (this.StateDefinition == null)
                return null;

            var matchCondition = this.StateDefinition.MatchConditions.FirstOrDefault(c => c.PropertyName == propertyName);
            if (matchCondition == null)
                return null;

            int iMatchValue;
            if (int.TryParse(matchCondition.MatchValue, out iMatchValue))
                return iMatchValue;

            return null;
        }
        protected T LookupHelper { get; private set; }

        public IDataLayer DataLayer { get { return this.mDataLayer; } }
    }
}
