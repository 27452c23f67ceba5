// Stands in for CSLA .NET's Csla.Validation.ValidationRules, written from the calls this product makes.
using System;
using System.Collections.Generic;
using Entry = System.Collections.Generic.KeyValuePair<string, Csla.Validation.IRuleMethod>;

namespace Csla.Validation
{
    /// <summary>
    /// The rules of one business object and the checking of them. Rules added by AddRule run on
    /// CheckRules (all, or those of one property); rules added by AddServerRule run on
    /// CheckServerRules, when the object is saved; CheckRule runs a single rule once. A rule that
    /// fails goes into the object's BrokenRulesCollection, one that passes leaves it. The same rule
    /// (same method and arguments) is only kept once.
    /// </summary>
    [Serializable]
    public class ValidationRules
    {
        [NonSerialized]
        private Core.BusinessBase mTarget;
        [NonSerialized]
        private List<Entry> mRules;
        [NonSerialized]
        private List<Entry> mServerRules;
        private List<Entry> mInstanceRules = new List<Entry>();

        internal ValidationRules(Core.BusinessBase target)
        {
            mTarget = target;
        }

        /// <summary>
        /// Null after deserialization, until the object sets itself again and re-adds its rules.
        /// </summary>
        internal Core.BusinessBase Target
        {
            get { return mTarget; }
            set { mTarget = value; }
        }

        private List<Entry> Rules
        {
            get { return mRules ?? (mRules = new List<Entry>()); }
        }

        private List<Entry> ServerRules
        {
            get { return mServerRules ?? (mServerRules = new List<Entry>()); }
        }

        /// <summary>
        /// Keeps the rule under the property it was added for, which is the one CheckRules(name) matches.
        /// </summary>
        private static void Add(List<Entry> list, IRuleMethod rule)
        {
            foreach (Entry existing in list)
                if (existing.Value.RuleName == rule.RuleName)
                    return;
            list.Add(new Entry(rule.RuleArgs.PropertyName, rule));
        }

        public void AddRule(RuleHandler handler, string propertyName)
        {
            Add(Rules, new RuleMethod(handler, new RuleArgs(propertyName)));
        }

        public void AddRule(RuleHandler handler, RuleArgs args)
        {
            Add(Rules, new RuleMethod(handler, args));
        }

        public void AddRule<T>(RuleHandler<T, RuleArgs> handler, string propertyName)
        {
            Add(Rules, new RuleMethod<T, RuleArgs>(handler, new RuleArgs(propertyName)));
        }

        public void AddRule<T, R>(RuleHandler<T, R> handler, R args) where R : RuleArgs
        {
            Add(Rules, new RuleMethod<T, R>(handler, args));
        }

        public void AddInstanceRule<T>(RuleHandler<T, RuleArgs> handler, string propertyName)
        {
            Add(mInstanceRules, new RuleMethod<T, RuleArgs>(handler, new RuleArgs(propertyName)));
        }

        public void AddServerRule(RuleHandler handler, string propertyName)
        {
            Add(ServerRules, new RuleMethod(handler, new RuleArgs(propertyName)));
        }

        public void AddServerRule(RuleHandler handler, RuleArgs args)
        {
            Add(ServerRules, new RuleMethod(handler, args));
        }

        public void CheckRules()
        {
            Check(Rules, null);
            Check(mInstanceRules, null);
        }

        public void CheckRules(string propertyName)
        {
            Check(Rules, propertyName);
            Check(mInstanceRules, propertyName);
        }

        public void CheckServerRules()
        {
            Check(ServerRules, null);
        }

        public void CheckRule(IRuleMethod rule)
        {
            Check(new List<Entry> { new Entry(null, rule) }, null);
        }

        private void Check(List<Entry> rules, string propertyName)
        {
            BrokenRulesCollection broken = mTarget.BrokenRules;
            foreach (Entry entry in rules.ToArray())
            {
                if (propertyName != null && entry.Key != propertyName)
                    continue;
                IRuleMethod rule = entry.Value;
                if (rule.Invoke(mTarget))
                    broken.Passed(rule);
                else
                    broken.Broken(rule);
            }
        }
    }
}
