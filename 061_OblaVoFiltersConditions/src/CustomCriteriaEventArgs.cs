/*
 * Event data pairing a source condition, fixed at construction, with a criteria operator that
 * handlers may read or replace, and a flag for replacing the whole expression.
 */
using System;
using DevExpress.Data.Filtering;

namespace OblaVo.Filters.Conditions {
    public sealed class CustomCriteriaEventArgs : EventArgs {
        public CustomCriteriaEventArgs(Condition conditition) {
            SourceCondition = conditition;
        }

        public CustomCriteriaEventArgs(Condition conditition, CriteriaOperator criteria) {
            SourceCondition = conditition;
            Criteria = criteria;
        }

        public Condition SourceCondition { get; private set; }
        public CriteriaOperator Criteria { get; set; }
        public bool ReplaceWholeExpression { get; set; }
    }
}
