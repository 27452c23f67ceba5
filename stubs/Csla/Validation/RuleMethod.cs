// Stands in for CSLA .NET's Csla.Validation.IRuleMethod and RuleMethod, written from the calls this product makes.
using System;

namespace Csla.Validation
{
    public interface IRuleMethod
    {
        string RuleName { get; }
        RuleArgs RuleArgs { get; }
        bool Invoke(object target);
    }

    /// <summary>
    /// A rule handler with its arguments. The rule name is "rule://method/arguments".
    /// </summary>
    [Serializable]
    public class RuleMethod : IRuleMethod
    {
        private RuleHandler mHandler;
        private RuleArgs mArgs;
        private string mRuleName;

        public RuleMethod(RuleHandler handler, RuleArgs args)
        {
            mHandler = handler;
            mArgs = args;
            mRuleName = "rule://" + handler.Method.Name + "/" + args;
        }

        /// <summary>
        /// Fixed when the rule is made, even if the rule later changes its arguments.
        /// </summary>
        public string RuleName
        {
            get { return mRuleName; }
        }

        public RuleArgs RuleArgs
        {
            get { return mArgs; }
        }

        public bool Invoke(object target)
        {
            return mHandler(target, mArgs);
        }
    }

    [Serializable]
    internal class RuleMethod<T, R> : IRuleMethod where R : RuleArgs
    {
        private RuleHandler<T, R> mHandler;
        private R mArgs;
        private string mRuleName;

        public RuleMethod(RuleHandler<T, R> handler, R args)
        {
            mHandler = handler;
            mArgs = args;
            mRuleName = "rule://" + handler.Method.Name + "/" + args;
        }

        public string RuleName
        {
            get { return mRuleName; }
        }

        public RuleArgs RuleArgs
        {
            get { return mArgs; }
        }

        public bool Invoke(object target)
        {
            return mHandler((T)target, mArgs);
        }
    }
}
