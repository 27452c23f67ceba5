// Stands in for CSLA .NET's Csla.Validation.BrokenRule and BrokenRulesCollection, written from the calls this product makes.
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Csla.Validation
{
    /// <summary>
    /// A rule that failed: its name, the property, the description and severity the rule gave.
    /// </summary>
    [Serializable]
    public class BrokenRule
    {
        protected string _ruleName;
        protected string _description;
        protected string _property;
        protected RuleSeverity _severity;

        public BrokenRule(IRuleMethod rule)
        {
            if (rule != null)
            {
                _ruleName = rule.RuleName;
                _description = rule.RuleArgs.Description;
                _property = rule.RuleArgs.PropertyName;
                _severity = rule.RuleArgs.Severity;
            }
        }

        public string RuleName
        {
            get { return _ruleName; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Property
        {
            get { return _property; }
        }

        public RuleSeverity Severity
        {
            get { return _severity; }
        }
    }

    /// <summary>
    /// The broken rules of an object (or gathered from several objects).
    /// </summary>
    [Serializable]
    public class BrokenRulesCollection : Collection<BrokenRule>
    {
        public int ErrorCount
        {
            get { return CountOf(RuleSeverity.Error); }
        }

        public int WarningCount
        {
            get { return CountOf(RuleSeverity.Warning); }
        }

        private int CountOf(RuleSeverity severity)
        {
            int count = 0;
            foreach (BrokenRule rule in this)
                if (rule.Severity == severity)
                    count++;
            return count;
        }

        /// <summary>
        /// The first error-severity broken rule of the property, or null.
        /// </summary>
        public BrokenRule GetFirstBrokenRule(string property)
        {
            foreach (BrokenRule rule in this)
                if (rule.Property == property && rule.Severity == RuleSeverity.Error)
                    return rule;
            return null;
        }

        public void RemoveRule(BrokenRule rule)
        {
            Remove(rule);
        }

        /// <summary>
        /// Records the rule as broken, replacing an earlier entry of the same rule.
        /// </summary>
        internal void Broken(IRuleMethod rule)
        {
            Passed(rule);
            Add(new BrokenRule(rule));
        }

        internal void Passed(IRuleMethod rule)
        {
            string name = rule.RuleName;
            for (int i = Count - 1; i >= 0; i--)
                if (this[i].RuleName == name)
                    RemoveAt(i);
        }

        /// <summary>
        /// The descriptions, one a line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            foreach (BrokenRule rule in this)
            {
                if (text.Length > 0)
                    text.Append(Environment.NewLine);
                text.Append(rule.Description);
            }
            return text.ToString();
        }
    }
}
